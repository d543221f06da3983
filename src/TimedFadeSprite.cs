/*
 * Shows a sprite for liveTime seconds of real time, unaffected by Time.timeScale. It then eases
 * the alpha from the starting alpha to endAlpha over fadeTime, and deactivates the object if that
 * alpha reaches zero. Show resets the cycle, and ShowRecursively calls Show on every
 * TimedFadeSprite under this object, including inactive ones and itself.
 */
using UnityEngine;

public class TimedFadeSprite : MonoBehaviour
{
	public	float 			liveTime = 5f;
	public	float 			fadeTime = 2f;
	public	float			endAlpha;
	
	private Color			myColor;
	private	float 			time;
	private	bool			isFading;
	private	float			startAlpha = 1f;
	private	AutoSpriteBase	mySprite;
	private float			useLiveTime;
	
	private	string			myString;
	
	private	TimedFadeSprite[]	myChildren;
	
	void Awake()
	{
		mySprite = GetComponent(typeof(AutoSpriteBase)) as AutoSpriteBase;
		myChildren = gameObject.GetComponentsInChildren<TimedFadeSprite>(true);
		myColor = mySprite.color;
		startAlpha = mySprite.color.a;
		useLiveTime = liveTime;
	}
	
	void OnDestroy()
	{
		mySprite = null;
		myChildren = null;
	}

	public void Clear()
	{
		gameObject.active = false;
	}
	
	public void Show()
	{
		gameObject.active = true;
		time = 0f;
		// Resetting the real-time mark keeps the time spent hidden out of the first frame's delta.
		lastRealtimeSinceStartup = Time.realtimeSinceStartup;       		
		isFading = false;
		
		// restore color if needed
		if ( myColor.a != startAlpha )
		{
			myColor.a = startAlpha;
			mySprite.SetColor(myColor);
		}
	}
	
	public void ShowRecursively()
	{
		foreach( TimedFadeSprite tfs in myChildren )
		{
			tfs.Show();
		}
	}
	
	float CalculateAlpha()
	{
		// The ratio runs from 1 to 0 as time goes from 0 to fadeTime. With fadeTime 2 and time 1,
		// the ratio is 0.5, which gives the point halfway between the two alphas.
		float ratio = Mathf.Clamp01((fadeTime-time)/fadeTime);
		return Mathf.SmoothStep(endAlpha, startAlpha, ratio);
	}
	
	private float realDeltaTime = 0.0f;
	private float lastRealtimeSinceStartup = 0.0f;
	
	// Update is called once per frame
	void Update ()
	{
		// Optimization
		if ( useLiveTime == 0 )
		{
			// A zero liveTime, copied in Awake, means the sprite never counts down or fades.
			return;
		}
		
		realDeltaTime = Time.realtimeSinceStartup - lastRealtimeSinceStartup;
        lastRealtimeSinceStartup = Time.realtimeSinceStartup;       
       
		time += realDeltaTime;
				
		if ( isFading )
		{
			myColor.a = CalculateAlpha();
			
			mySprite.SetColor(myColor);
			
			if ( time >= fadeTime )
			{
				if ( myColor.a == 0f )
				{
					Clear();
				}
				
				return;
			}
			
		}
		else
		{
			if ( time >= useLiveTime )
			{
				isFading = true;
				time = 0f;
			}
		}
	}
}
