/*
 * Holds one pooled CheckPoint: GameMaster calls Spawn on these in PrepareGame and Despawn before
 * replacing a map, and a held piece blocks a second Spawn.
 */
using UnityEngine;

public class CheckPointPH : MonoBehaviour
{
	public CheckPoint prefab;
	
	protected CheckPoint piece;
	
	public void Spawn()
	{
		if (piece) return;
		
		piece = (CheckPoint)PooledObject.Spawn(prefab, transform);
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
