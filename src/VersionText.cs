/*
 * Sets the attached SpriteText to versionFormatString, with the game's version number filled in as
 * argument {0}.
 */
using UnityEngine;

public class VersionText : MonoBehaviour {
	public string versionFormatString = string.Empty;

	void Start () { // Called after Awake
		SpriteText spriteText = GetComponent(typeof(SpriteText)) as SpriteText;
		if (spriteText) {
			spriteText.Text = string.Format(versionFormatString, GlobalGameOptions.GetVersionNumber());
		}
	}
}
