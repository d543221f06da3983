using UnityEngine;

/// <summary>
/// Fades an EZ GUI SpriteText after a live period. Timing uses Time.realtimeSinceStartup, so
/// messages still fade while Time.timeScale is zero.
/// </summary>
public class TimedFadeText : MonoBehaviour {
	public float liveTime = 5.0f; // How long the message will remain visible.  Can be set to zero to leave message up indefinitely.
	public float fadeTime = 2.0f; // How long it takes for the message to fade
	private float startAlpha = 1.0f; // The alpha that the text displays at before fading begins.  Will be used for staying alpha and as the starting point for fading
	public float endAlpha = 0.0f; // The alpha that the text will fade in to and stay at after fade ends.
	private Color myColor; // Used to keep track of last set text color
	private float time; // How long this message has been visible
	private bool isFading; // Used to track whether we are moving from start alpha to end alpha
	private SpriteText myText; // Local cache of the attached SpriteText object
	private float useLiveTime; // Copy of the liveTime variable.  Must be non-zero because zero is default for SpriteText Tools SetMessage function.
	private string myString; // Local cache of attached SpriteText's internal string

	private float realDeltaTime;
	private float lastRealtimeSinceStartup;

	void Awake() {
		// Cache the text component and set to initial value
		myText = GetComponent(typeof(SpriteText)) as SpriteText;
		myString = emptyString;
		myText.Text = myString;
		myColor = myText.color; // Need to save this because clearMessage has not been called yet.
		startAlpha = myText.color.a; // Be sure to set this later if our message changes much.
		useLiveTime = liveTime;
		// Stays disabled until SetMessage, so Update costs nothing while no message is shown.
		this.enabled = false;
	}

	void OnDestroy() {
		// Release the reference
		myText = null;
	}

	static private string emptyString = string.Empty; // For clearing the text
	
	public void ClearMessage() {
		if (!myText) return;
		this.enabled = false;
		myString = emptyString;
		myText.Text = myString;
	}
	
	public void SetColor (Color c) {
		if (!myText) return;
		myColor = c;
		myText.SetColor(myColor);
	}

	public void SetMessage(string msg) {
		if (!myText) return;
		
		// With a zero live time the component is never enabled, so the message stays up at full
		// alpha until ClearMessage.
		if (useLiveTime != 0.0f) {
			this.enabled = true;
		}

		if (myString != msg) {
			myString = msg;
			myText.Text = myString;
		}
		time = 0.0f;
		
		// Resets the real-time baseline; without it the first delta would include all the time
		// since the last message.
		lastRealtimeSinceStartup = Time.realtimeSinceStartup;

		isFading = false;
		// Restores full alpha in case a previous message was part way through its fade.
		if (myColor.a != startAlpha) {
			myColor.a = startAlpha;
			myText.SetColor(myColor);
		}
	}

	public string GetMessage() {
		return myText.Text;
	}
	
	public void Update() {
		if (useLiveTime == 0.0f) {
			this.enabled = false;
			return;
		}
		
		realDeltaTime = Time.realtimeSinceStartup - lastRealtimeSinceStartup;	
		lastRealtimeSinceStartup = Time.realtimeSinceStartup;

		time += realDeltaTime;
		if (isFading) {
			// Set the new alpha
			myColor.a = CalculateAlpha();
			myText.SetColor(myColor);
			// Check if we have finished fading
			if (time >= fadeTime) {
				// The text is cleared only when fading to exactly zero; a non-zero endAlpha leaves
				// the message visible at that alpha.
				if (myColor.a == 0.0f) { // Only because texts match exactly at zero, when clearing only.
					ClearMessage ();
				}
				// Update keeps running after the fade ends, re-applying the final alpha each
				// frame.
				return;
			}
		} else if (time >= useLiveTime) {
			// Start fading
			isFading = true;
			// Time is reset so the fade is measured from its own start.
			time = 0.0f;
		}
	}
	
	private float CalculateAlpha() {
		// Calculate percent done fading
		float t = Mathf.Clamp01( (fadeTime - time) / fadeTime );
		return Mathf.SmoothStep( endAlpha, startAlpha, t );
	}
}
