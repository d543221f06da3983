using UnityEngine;

/// <summary>
/// Change position based on version and easily available in the inspector.
/// </summary>
public class VersionSpecificPositioner : MonoBehaviour {
	public Vector3 positionInFull = Vector3.zero;
	public Vector3 positionInLite = Vector3.zero;

	/// <summary>
	/// Applied once at Start; later changes in the inspector have no effect until the next load.
	/// </summary>
	void Start () {
		if (GlobalGameOptions.IsFullVersion()) {
			transform.localPosition = positionInFull;
		} else {
			transform.localPosition = positionInLite;
		}
	}
}
