using UnityEngine;

public class VersionText : MonoBehaviour {
	public string versionFormatString = string.Empty;

	void Start () { // Called after Awake
		SpriteText st = GetComponent(typeof(SpriteText)) as SpriteText;
		if (st) {
			// {0} in the format string is replaced by the version number.
			st.Text = string.Format(versionFormatString, GlobalGameOptions.GetVersionNumber());
		}
	}
}
