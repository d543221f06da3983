/*
 * Positions a balance indicator. SetValue slides the arrow between arrowMinX and arrowMaxX and
 * tints it red near either end. SetTargetPosition eases the whole bar sideways toward a world
 * point seen by the main camera. Awake records the arrow's offset from the bar, so the arrow keeps
 * following the bar's stored position.
 */
using UnityEngine;

public class BalanceBar : MonoBehaviour
{
	
	public Transform arrow;
	public PackedSprite arrowSprite;

	private float value;


	private Vector3 arrowX;
	
	
	private Renderer myRenderer;
	private Renderer arrowRenderer;
	private Transform myTransform;

	public float arrowMinX = -3.5f;
	public float arrowMaxX = 3.5f;
	
	Vector3 localPos = new Vector3();
	Vector3 arrowOffset = new Vector3();
	
	// Use this for initialization
	void Awake ()
	{
		this.myTransform = transform;
		arrowX = Vector3.zero;
		localPos = this.myTransform.localPosition;
		// The offset is taken once here. SetValue adds it to localPos, which SetTargetPosition
		// updates, so the arrow moves with the bar.
		arrowOffset = this.arrow.localPosition - localPos;
		
		this.myRenderer = renderer;
		this.arrowRenderer = this.arrow.renderer;
	}
	
	void OnDestroy()
	{
		arrowSprite = null;
	}

	public void SetValue(float val)
	{
		this.value = Mathf.Clamp01(val);
		
		// Mathf.Lerp clamps its factor to 0..1. With the default limits, 0.5 puts the arrow at 0
		// and 0.1 puts it at -2.8.
		this.arrowX.x = Mathf.Lerp(this.arrowMinX, this.arrowMaxX, val);

		arrow.localPosition = localPos + arrowOffset + arrowX;
		
		// Red marks the outer fifth at either end, so 0.1 is red and 0.5 is white.
		if(val < 0.2f || val > 0.8f)
		{	
			arrowSprite.SetColor(Color.red);
		}else
		{
			arrowSprite.SetColor(Color.white);
		}
		
	}
	
	public float GetValue()
	{
		return this.value;
	}
	
	public void SetVisible(bool visible)
	{	
		this.myRenderer.enabled = visible;
		this.arrowRenderer.enabled = visible;
	}
	
	public bool IsVisible()
	{
		return this.myRenderer.enabled;
	}
	
	public void SetTargetPosition(Vector3 pos)
	{
		if(Camera.main)
		{
			Vector3 viewPos = Camera.main.WorldToViewportPoint(pos);
			// Viewport x from 0 to 1 maps to -15 to 15. Averaging with the current x then moves
			// the bar halfway each call: from 0 toward viewport 0.75 (target 7.5) the bar moves to
			// 3.75.
			localPos.x = Mathf.Lerp(-15f, 15f, viewPos.x);
			localPos.x = (myTransform.localPosition.x + localPos.x) / 2f;
			myTransform.localPosition = localPos;
		}		
	}
}
