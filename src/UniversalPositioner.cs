using UnityEngine;

public class UniversalPositioner : MonoBehaviour {
	// Landscape Position values for aspect ratios 1.333 (4:3) and 1.777 (16:9) only
	public float position_1_33; // aspect ratio of 4:3 on some mobile platforms
	/// <summary>
	/// Both values at zero turns repositioning off, so zero cannot be used as a real position for
	/// both.
	/// </summary>
	public float position_1_77; // aspect ratio of 16:9 in same category.  Will still be used for other values greater than 1.33

	private Vector3 newPosition = Vector3.zero;
	
	void Awake() {
		DoReposition ();
	}
	
	public void DoReposition() {
		
		if ( !this.enabled ) return;

		// Only use this when position_1_33 and position_1_77 are set differently
		if ( position_1_33 != 0.0f || position_1_77 != 0.0f ) {
			newPosition = this.transform.localPosition;
			// Example: at aspect ratio 1.5, t = (1.5 - 1.3333) / 0.4444 = 0.375. Ratios outside
			// 4:3 to 16:9 clamp to the nearest end.
			float aspectRatio = Mathf.Clamp(Constants.GetLandscapeAspectRatio(), 1.3333334f, 1.7777778f);
			newPosition.x = Mathf.Lerp(position_1_33, position_1_77, (aspectRatio-1.3333334f) / 0.44444442f);
			this.transform.localPosition = newPosition;
			return; // Don't need to do lines below
		}
	}
}
