using UnityEngine;

/// <summary>
/// Inactive scene object that spawns its collectable from the pool at its own place. The game master
/// gives the piece type and the index that the visibility masks use.
/// </summary>
public class CollectablePiecePH : MonoBehaviour
{
	public CollectablePiece prefab;
	
	protected CollectablePiece piece;
	protected COLLECTABLE_PIECE type;
	protected int id;
	
	public void Spawn(COLLECTABLE_PIECE pieceType, int pieceId)
	{
		if (piece) return;
		
		type = pieceType;
		id = pieceId;
		piece = (CollectablePiece)PooledObject.Spawn(prefab, transform);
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
	
	/// <summary>
	/// Marks this item collected in the visibility masks.
	/// </summary>
	public void OnCollected()
	{
		GlobalGameOptions.CollectCollectable(type, id);
	}
	
	public void OnTearDown()
	{
		piece = null;
	}
}
