using UnityEngine;

/// <summary>
/// Records a run and plays it back as a ghost.
/// </summary>
public class GhostRun : MonoBehaviour
{
	private const string notYet = "issue 10: GhostRun";
	
	public delegate void GhostRunDelegate();
	
	/// <summary>
	/// Effect flags and texts of the current frame, written by the game and recorded with the run.
	/// </summary>
	public static GhostRunData dataHolder = new GhostRunData();
	
	public static bool HasExistingGhostRunForLevel(GAME_MODE mode, GAME_DIFFICULTY difficulty, MAP_ID mapId, float score)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public bool IsPlaying()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void SetCamera(Camera2D cam)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void SetCallbackOnStartDelegate(GhostRunDelegate callback)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void SetCallbackOnFinishDelegate(GhostRunDelegate callback)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void PlayDemoForLevel(GAME_MODE mode, GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void PlayGhostRunForLevel(GAME_MODE mode, GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void PlayTrickReferenceGhostRun(GAME_DIFFICULTY difficulty, string trickFamily)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void PlayLatestReferenceGhostRun()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void JumpForward()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void JumpBackward()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void SpeedForward(bool on)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void SpeedBackward(bool on)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void FinishGhostRun(bool save, float score)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void StartGhostRun()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void SaveChallengeReferenceGhostRun()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void SaveTrickReferenceGhostRun()
	{
		throw new System.NotImplementedException(notYet);
	}
}
