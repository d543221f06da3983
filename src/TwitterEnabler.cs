using UnityEngine;

public class TwitterEnabler : MonoBehaviour {
	
	void Start () {
		CheckKamcord ();
	}
	
	void OnEnable () { // In some situations, enables before start (levelSelect or i-OS Kamcord Social)
		CheckKamcord ();
	}

	/// <summary>
	/// Currently does nothing, even when the check passes.
	/// </summary>
	void CheckKamcord () {
		if (Constants.CanUseKamcord()) {
			
		}
	}
}
