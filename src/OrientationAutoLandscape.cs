/*
 * On Awake, lets the screen auto-rotate between the two landscape orientations only.
 */
using UnityEngine;

public class OrientationAutoLandscape : MonoBehaviour
{
	private void Awake()
	{
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
}
