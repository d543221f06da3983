using UnityEngine;

public class TwitterEnabler : MonoBehaviour {
	
	void Start () {
		DoStuff ();
	}
	
	void OnEnable () { // In some situations, enables before start (levelSelect or i-OS Kamcord Social)
		DoStuff ();
	}

	/// <summary>
	/// Currently does nothing, even when the check passes.
	/// </summary>
	void DoStuff () {
		if (Constants.CanUseKamcord()) {
			
		}
	}
}
