/*
 * On Awake, locks the screen to whichever landscape side the device is held in, defaulting to
 * LandscapeLeft otherwise.
 */
using UnityEngine;

public class OrientationForceLandscape : MonoBehaviour
{
	private void Awake()
	{
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
		else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
		{
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}
		else
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
	}
}
