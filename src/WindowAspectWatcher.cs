/*
 * Works in the editor only: while not playing, it repositions every UniversalPositioner before
 * each render, so layouts follow the window's aspect ratio. It disables itself in play mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WindowAspectWatcher : MonoBehaviour {
	void Start () {
		if (Application.isPlaying) {
			this.enabled = false;
			return;
		}
	}

	void OnPreRender () {
		if (Application.isPlaying) {
			return;
		}
		UniversalPositioner[] positioners = FindObjectsOfType(typeof(UniversalPositioner)) as UniversalPositioner[];
		foreach (UniversalPositioner positioner in positioners) {
			positioner.DoReposition();
		}	
	}
}
