/*
 * Picks a splash screen prefab from Resources by landscape aspect ratio and instantiates it at the
 * origin when the object wakes.
 */
using UnityEngine;

public class SplashLoader : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		GameObject prefab = null;
		
		// The thresholds are upper bounds checked in order. For example, 960x640 gives 1.5, skips
		// the 4:3 branch and, being wider than 480, loads the 960x640 prefab.
		if ( Constants.GetLandscapeAspectRatio() <= 1.34f )
		{
			// 4:3
			prefab = Resources.Load("Splash/SplashScreen-1024x768") as GameObject;
		}
		else if ( Constants.GetLandscapeAspectRatio() <= 1.5f )
		{
			// 3:2
			if ( Constants.GetLandscapeScreenWidth() <= 480f )
			{
				prefab = Resources.Load("Splash/SplashScreen-480x320") as GameObject;
			}
			else
			{
				prefab = Resources.Load("Splash/SplashScreen-960x640") as GameObject;
			}
		}
		else if ( Constants.GetLandscapeAspectRatio() <= 1.775f )
		{
			prefab = Resources.Load("Splash/SplashScreen-1136x640") as GameObject;
		}
		else
		{
			prefab = Resources.Load("Splash/SplashScreen-1136x640") as GameObject;
		}
		
		Instantiate(prefab, Vector3.zero, Quaternion.identity);
	}
}
