/*
 * On contact, runs base collection, reports the star, then calls Release.
 */
using UnityEngine;

public class StarPiece : CollectablePiece
{
	public override void OnTriggerEnter()
	{
		if (!gameObject.active) return;
		
		base.OnTriggerEnter();
		GameMasterX.Instance().OnCollectedStarPiece(this);
		Release();
	}
}
