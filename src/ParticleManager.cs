/*
 * Plays named effects through a scene singleton that is found lazily. Each effect method passes a
 * name, and sometimes a position, to the inherited Show. Show turns on the child with that name
 * and keeps it on until 0.25 seconds pass without another call.
 */
using UnityEngine;

/// <summary>
/// Scene singleton for the game's particle effects, reached through ParticleManager.instance. Each
/// effect is a child object named like its method, shown at the given place.
/// </summary>
public class ParticleManager : TimedEffects
{
	static ParticleManager s_Instance = null;
	
	public static ParticleManager instance
	{
		get
		{
			// Exists fills the cache on first use, so this returns null when the scene has no
			// ParticleManager.
			Exists();
			return s_Instance;
		}
	}
	
	public static bool Exists()
	{
		if (s_Instance == null)
		{
			// While nothing is cached, every access searches the scene again.
			s_Instance = FindObjectOfType(typeof(ParticleManager)) as ParticleManager;
		}
		return s_Instance != null;
	}
	
	void OnDestroy()
	{
		// Clearing the cache makes the next access look up the instance in the newly loaded scene
		// instead of keeping a destroyed one.
		s_Instance = null;
	}
	
	public bool IsFocusFX()
	{
		// This stays true until Update removes the entry, which happens 0.25 seconds after the
		// last FocusFX call.
		return IsShown("FocusFX");
	}
	
	public bool IsAdrenalineFX()
	{
		return IsShown("AdrenalineFX");
	}
	
	public void FocusFX(Transform t)
	{
		Show("FocusFX", t.position);
	}
	
	public void AdrenalineFX(Transform t)
	{
		Show("AdrenalineFX", t.position);
	}
	
	public void MinorBloodFX(Transform t)
	{
		Show("MinorBloodFX", t.position);
	}
	
	public void MajorBloodFX(Transform t)
	{
		Show("MajorBloodFX", t.position);
	}
	
	public void CrashDustFX(Transform t)
	{
		Show("CrashDustFX", t.position);
	}
	
	public void RailGrindFFX(Transform t)
	{
		Show("RailGrindFFX", t.position);
	}
	
	public void RailGrindRFX(Transform t)
	{
		Show("RailGrindRFX", t.position);
	}
	
	public void TyreTouchFFX(Vector3 pos)
	{
		// If no child has this name, Show returns without doing anything.
		Show("TyreTouchFFX", pos);
	}
	
	public void TyreTouchRFX(Vector3 pos)
	{
		Show("TyreTouchRFX", pos);
	}
	
	public void TyreLandFFX(Vector3 pos)
	{
		Show("TyreLandFFX", pos);
	}
	
	public void TyreLandRFX(Vector3 pos)
	{
		Show("TyreLandRFX", pos);
	}
	
	public void TyreSkidFFX(Vector3 pos)
	{
		Show("TyreSkidFFX", pos);
	}
	
	public void TyreSkidRFX(Vector3 pos)
	{
		Show("TyreSkidRFX", pos);
	}
	
	public void TyreBurnFFX(Vector3 pos)
	{
		Show("TyreBurnFFX", pos);
	}
	
	public void TyreBurnRFX(Vector3 pos)
	{
		Show("TyreBurnRFX", pos);
	}
	
	public void CurrentCheckPointFX(Vector3 pos)
	{
		Show("CurrentCheckPointFX", pos);
	}
	
	public void CollectableFX(Vector3 pos)
	{
		Show("CollectableFX", pos);
	}
	
	public void FireworksFX()
	{
		// No position is set, so the effect appears wherever its child object already is.
		Show("FireworksFX");
	}
	
	public void ConfettiFX()
	{
		Show("ConfettiFX");
	}
}
