using UnityEngine;

/// <summary>
/// Pooled barrier that reports contact through its scene placeholder.
/// </summary>
public class Barrier : PooledObject
{
	// A placeholder is a GameObject that is inactive in the scene
	// and can be spawned as many times as we want.
	protected BarrierPH placeholder;
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		placeholder = null;
	}
	
	void OnCollisionEnter()
	{
		// Pooled objects can still receive callbacks while inactive, so those are ignored.
		if (!gameObject.active) return;
		
		if (placeholder)
		{
			GameMasterX.Instance().OnBarrierReached(placeholder);
		}
	}
	
	public void SetPlaceHolder(BarrierPH p)
	{
		placeholder = p;
	}
	
	public override void TearDown()
	{
		base.TearDown();
		
		// Placeholder is told before the link is cleared, so it can be spawned again.
		if (placeholder)
		{
			placeholder.OnTearDown();
		}
		placeholder = null;
	}
}
