/*
 * Waits one second after Start, then adds the UI manager's ray camera for input and removes camera
 * index 1.
 */
using UnityEngine;

public class UIManagerEnabler : MonoBehaviour {
	
	void Start() {
		Invoke("AcceptInput", 1.0f);
	}
	
	void AcceptInput() {
		UIManager uiMgr = FindObjectOfType(typeof(UIManager)) as UIManager;
		uiMgr.AddCamera(uiMgr.rayCamera, uiMgr.rayMask, Mathf.Infinity, 0);
		uiMgr.RemoveCamera(1);
	}
}
