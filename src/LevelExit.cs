/*
 * Tells the game master the level is finished whenever any collider enters this trigger.
 */
using UnityEngine;

public class LevelExit : MonoBehaviour {
	void Start() {
	}
	// COLLIDER INTERACTIONS //
	void OnTriggerEnter() {
		GameMasterX.Instance().OnLevelExit();
	}
}
