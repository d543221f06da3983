/*
 * Shows a collectable effect each active frame; contact reports the ticket, then calls Release.
 */
using UnityEngine;

public class TicketPiece : CollectablePiece
{
	void Update()
	{
		if (gameObject.active)
		{
			ParticleManager.instance.CollectableFX(myTransform.position);
		}
	}
	
	public override void OnTriggerEnter()
	{
		if (!gameObject.active) return;
		
		base.OnTriggerEnter();
		GameMasterX.Instance().OnCollectedTicketPiece(this);
		Release();
	}
}
