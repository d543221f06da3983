/*
 * Collected only while another life can be added; otherwise contact does nothing.
 */
using UnityEngine;

public class HealthPiece : CollectablePiece
{
	public override void OnTriggerEnter()
	{
		if (!gameObject.active) return;
		
		if (GameMasterX.Instance().CanAddLife())
		{
			base.OnTriggerEnter();
			GameMasterX.Instance().OnCollectedHealthPiece(this);
			Release();
		}
	}
}
