using UnityEngine;

public class CollectablePiece : PooledObject
{
	// A placeholder is a GameObject that is inactive in the scene
	// and can be spawned as many times as we want.
	protected CollectablePiecePH placeholder;
	protected Transform myTransform;
	
	public bool collectOnContact = true;
	
	public override void Awake()
	{
		base.Awake();
		myTransform = transform;
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		placeholder = null;
	}
	
	public void SetPlaceHolder(CollectablePiecePH p)
	{
		placeholder = p;
	}

	/// <summary>
	/// Subclasses call this then report and release themselves.
	/// </summary>
	public virtual void OnTriggerEnter()
	{
		if (!gameObject.active) return;
		
		if (collectOnContact)
		{
			DoCollect();
		}
	}
	
	public void DoCollect()
	{
		if (placeholder)
		{
			placeholder.OnCollected();
		}
	}
	
	public override void TearDown()
	{
		base.TearDown();
		
		if (placeholder)
		{
			placeholder.OnTearDown();
		}
		placeholder = null;
	}
}
