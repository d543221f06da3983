using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of pieces that are reused instead of destroyed. Release tears a piece down, deactivates it
/// and keeps it on its prefab's stack for the next Spawn.
/// </summary>
public class PooledObject : MonoBehaviour
{
	private static Dictionary<PooledObject, Stack<PooledObject>> pools = new Dictionary<PooledObject, Stack<PooledObject>>();
	
	private PooledObject prefab;
	
	public virtual void Awake()
	{
	}
	
	public virtual void OnDestroy()
	{
		prefab = null;
	}
	
	public virtual void SetUp()
	{
	}
	
	public virtual void TearDown()
	{
	}
	
	/// <summary>
	/// Takes a pooled instance of the prefab, or makes a new one, placed at the given transform.
	/// The caller sets it up and activates it.
	/// </summary>
	public static PooledObject Spawn(PooledObject prefab, Transform at)
	{
		Stack<PooledObject> pool;
		if (!pools.TryGetValue(prefab, out pool))
		{
			pool = new Stack<PooledObject>();
			pools[prefab] = pool;
		}
		
		// Pieces pooled in an earlier scene were destroyed with it and are skipped.
		PooledObject piece = null;
		while (piece == null && pool.Count > 0)
		{
			piece = pool.Pop();
		}
		
		if (piece == null)
		{
			piece = (PooledObject)Instantiate(prefab);
			piece.prefab = prefab;
		}
		piece.transform.position = at.position;
		piece.transform.rotation = at.rotation;
		return piece;
	}
	
	public void Release()
	{
		if (!gameObject.activeSelf) return;
		
		TearDown();
		gameObject.SetActive(false);
		pools[prefab].Push(this);
	}
}
