using UnityEngine;

public class VersionSpecificEnabler : MonoBehaviour {
	public bool showInFull;
	public bool showInLite;

	void Start () {
		ApplyVersionVisibility ();
	}

	/// <summary>
	/// Runs again on each enable, because objects can be switched on before Start.
	/// </summary>
	void OnEnable () { // In some situations, enables before start (levelSelect or i-OS Kamcord Social)
		ApplyVersionVisibility ();
	}

	void ApplyVersionVisibility () {
		if (GlobalGameOptions.IsFullVersion()) {
			// Turns off this object itself, so the object needs enabling from outside to be
			// re-checked.
			this.gameObject.SetActiveRecursively(showInFull);
		} else {
			this.gameObject.SetActiveRecursively(showInLite);
		}
	}
}
