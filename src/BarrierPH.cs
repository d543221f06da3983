/*
 * Holds one pooled Barrier: Spawn makes it only while no piece is held, and clearing the reference
 * in OnTearDown lets Spawn run again.
 */
using UnityEngine;

public class BarrierPH : MonoBehaviour
{
	public Barrier prefab;
	
	protected Barrier piece;
	
	public void Spawn()
	{
		if (piece) return;
		
		piece = (Barrier)PooledObject.Spawn(prefab, transform);
		piece.SetPlaceHolder(this);
		piece.SetUp();
		piece.gameObject.SetActive(true);
	}
	
	public void Despawn()
	{
		if (piece)
		{
			piece.Release();
		}
	}
	
	public void OnTearDown()
	{
		piece = null;
	}
}
