using UnityEngine;
using System.Collections;

/// <summary>
/// Shows one sprite and text message at a time, keyed by an integer type. Other types wait in a
/// FIFO queue that holds at most one entry per type.
/// </summary>
public class TimedTextQueue : MonoBehaviour {
	public float liveTime = 2.0f; // How long the message will remain visible without fade. A message must be visible this long to be displayed after a live message of another type. Can be set to zero to leave message up indefinitely, causing all other messages to be queued until a Clear() call.
	public float fadeTime = 2.0f; // How long it takes for the message to fade
	public float endAlpha = 0.0f; // The alpha that the text will fade in to and stay at after fade ends.

	private float time; // How long this message has been visible
	private bool isFading; // Used to track whether we are moving from start alpha to end alpha
	private SpriteText myText; // Local cache of the attached SpriteText object
	private Color myTextColor; // To keep track of attached SpriteText color
	private int myType = -1; // -1 if empty, positive value otherwise
	private AutoSpriteBase activeSprite;
	private Color activeSpriteColor;

	/// <summary>
	/// Same-type messages replace the current or pending one in place, so a burst of updates never
	/// grows the queue.
	/// </summary>
	public void AddMessage(AutoSpriteBase sprite, string text, int type) {
		this.enabled = true; // This class is only enabled when there is a message to fade or queue
		
		if (myType == -1) { // Nothing displaying and nothing queued
			SetMessage(sprite, text, type);
		} else if (myType == type) { // Current entry type is the same
			// Overwrite current message
			SetMessage(sprite, text, type);
		} else { // Current entry type is different.  Need to queue message.
			// New message of the same type always overwrites previous message, but does not change position in queue
			Entry newEntry = new Entry();
			newEntry.sprite = sprite;
			newEntry.text = text;
			newEntry.type = type;

			// Try to put into queue
			for (int i=0; i<queue.Count; i++) {
				if (((Entry)queue[i]).type == type) { // Overwrite pending entry
					queue[i] = newEntry;
					return;
				}
			}
			// None of the pending entries were overwritten.  Add to end of queue.
			queue.Add (newEntry);
		}
	}

	private void SetMessage(AutoSpriteBase sprite, string msg, int type) {
		time = 0.0f;
		lastRealtimeSinceStartup = Time.realtimeSinceStartup;
		isFading = false;
		myType = type;
		myTextColor.a = 1.0f;
		myText.Text = msg;
		myText.SetColor(myTextColor);
		
		activeSprite = sprite;
		if (activeSprite != null) {
			activeSpriteColor = sprite.color;
			activeSpriteColor.a = 1.0f;
			activeSprite.gameObject.active = true;
			activeSprite.SetColor(activeSpriteColor);
		}
		
		this.enabled = true;
	}
	
	static private string emptyString = string.Empty; // For clearing the text
	public void Clear() {
		queue.Clear(); // Kill any pending messages
		myText.Text = emptyString;
		myType = -1;
		if (activeSprite != null) {
			activeSprite.gameObject.active = false;
		}
		this.enabled = false; // Nothing to do.
	}

	private void ClearCurrent() {
		myText.Text = emptyString;
		if (activeSprite != null) {
			activeSprite.gameObject.active = false;
		}
		activeSprite = null;
		myType = -1;
	}
	
	struct Entry {
		public AutoSpriteBase sprite;
		public string text;
		public int type;
	}
	ArrayList queue;
	
	void Awake() {
		queue = new ArrayList();
		
		// Cache the text component and set to initial value
		myText = GetComponent(typeof(SpriteText)) as SpriteText;
		myTextColor = myText.color;
		// Clear hides any sprite, empties the text and disables the component until the first
		// AddMessage.
		Clear();
	}
	
	void OnDestroy() {
		// Release the references
		myText = null;
		activeSprite = null;
		queue = null;
	}

	private float realDeltaTime;
	private float lastRealtimeSinceStartup;
	void Update() {
		realDeltaTime = Time.realtimeSinceStartup - lastRealtimeSinceStartup;	
		lastRealtimeSinceStartup = Time.realtimeSinceStartup;
		
		time += realDeltaTime;
		// A queued message waits only until the current one has been live for liveTime; it then
		// replaces the current one as soon as the fade begins.
		if (isFading) {
			// Pop in next queued message, if applicable
			if (queue.Count > 0) {
				// The current sprite is hidden first so the next entry's sprite alone stays
				// active.
				ClearCurrent (); // Makes room in queue
				Entry nextMessage = (Entry)queue[0];
				queue.RemoveAt(0);
				SetMessage(nextMessage.sprite, nextMessage.text, nextMessage.type);
			} else { // Otherwise, carry on with the fade
				// Set the new alpha
				myTextColor.a = CalculateAlpha();
				myText.SetColor(myTextColor);
				if (activeSprite != null) {
					activeSpriteColor.a = myTextColor.a;
					activeSprite.SetColor(activeSpriteColor);
				}
				// Check if we have finished fading
				if (time >= fadeTime) {
					// The sprite is hidden only when the fade reaches exactly zero alpha;
					// otherwise it stays at endAlpha.
					if (myTextColor.a == 0.0f) { // Only because texts match exactly at zero, when clearing only.
						ClearCurrent ();
					}
					// Disable until another message is queued
					this.enabled = false;
				}
			}
		} else if (time >= liveTime) {
			// Start fading
			isFading = true;
			time = 0.0f;
		}
	}
	
	private float CalculateAlpha() {
		// Calculate percent done fading
		float t = Mathf.Clamp01( (fadeTime - time) / fadeTime );
		// The fade always starts from alpha 1, matching the alpha SetMessage sets.
		return Mathf.SmoothStep( endAlpha, 1.0f, t );
	}
}
