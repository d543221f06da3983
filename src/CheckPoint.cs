using UnityEngine;

public class CheckPoint : PooledObject
{
	// A placeholder is a GameObject that is inactive in the scene
	// and can be spawned as many times as we want.
	protected CheckPointPH placeholder;
	protected Transform myTransform;
	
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
	
	void Update()
	{
		if (!gameObject.active) return;

		// Current checkpoint plays its effect every frame.
		if (GameMasterX.Instance().IsCheckPointCurrent(placeholder))
		{
			ParticleManager.instance.CurrentCheckPointFX(myTransform.position);
		}
	}
	
	void OnTriggerEnter(Collider c)
	{
		if (!gameObject.active) return;
		
		if (placeholder)
		{
			GameMasterX.Instance().OnCheckPointReached(placeholder);
		}
	}
	
	public void SetPlaceHolder(CheckPointPH p)
	{
		placeholder = p;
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
