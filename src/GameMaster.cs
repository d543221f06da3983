using UnityEngine;

/// <summary>
/// Runs a level in one game mode; the subclasses specialise it. Reached through GameMasterX.Instance().
/// </summary>
public class GameMaster : MonoBehaviour
{
	private const string notYet = "issue 7: GameMaster, GameMasterX and the in-game scene";
	
	public Bicycle playerBMX;
	public BikeTrick bikeTrick;
	public GuiManager guiManager;
	public GhostRun ghostRun;
	public DeadPlayer deadPlayer;
	public CameraMan cameraMan;
	public SoundFXManager soundFXManager;
	public GameObject map;
	public bool doMapLoading = true;
	
	protected LevelAttributes levelAttributes;
	protected int numLives;
	protected int numCrashes;
	protected int round;
	protected bool isGameOn = false;
	protected string emptyString = string.Empty;
	
	public virtual void Awake()
	{
	}
	
	public virtual void OnDestroy()
	{
	}
	
	public bool IsGameOn()
	{
		return isGameOn;
	}
	
	public bool IsPaused()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void SetPaused(bool paused)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public bool IsLoading()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public bool IsQuiting()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public bool IsChallengeOn()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void OnChallengeTriggered(ChallengePiece piece, ChallengePiecePH placeholder)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public virtual void OnChallengeAccepted()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void OnChallengeDeclined()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void OnChallengeShowMe()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void OnChallengeRetry()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public virtual bool CanAcceptPlayerInput()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public virtual string GetPausedMenuText()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public PLAYER_CONTROLS_MODE GetPlayerControlsMode()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public Vector3 GetPlayerPosition()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void ContinueStartup()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void InstantDeath()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void QuitToMenu()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void Restart()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public virtual void NextRound()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void ReplayGhostRun()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void ShowEndingSequence()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void Resume()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public bool ShouldShowBanner()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public string GetMapTitle()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public virtual bool ShouldShowComboScore()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public virtual bool ShouldShowBestComboScore()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public bool GetUseAutoBalance()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void OnTrickPerformed(BIKE_TRICK trick, BIKE_TRICK_FAMILY family, float param, int score, int comboLength)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void OnComboAwarded()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public GAME_MODE GetGameMode()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public LevelBounds GetLevelBounds()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public bool IsNormalSpeed()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public bool IsSlowSpeed()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public bool IsCheckPointCurrent(CheckPointPH checkPoint)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void OnCheckPointReached(CheckPointPH checkPoint)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void OnBarrierReached(BarrierPH barrier)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void OnCollectedStarPiece(StarPiece piece)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void OnCollectedTicketPiece(TicketPiece piece)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public bool CanAddLife()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void OnCollectedHealthPiece(HealthPiece piece)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public virtual void OnLevelExit()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public virtual void OnPlayerDie()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public virtual void OnGhostRunPlaybackFinished()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public virtual float GetGameLength()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public virtual bool IsCollectablePiecesEnabled(COLLECTABLE_PIECE type)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void RefreshVisibleCollectables(COLLECTABLE_PIECE type, bool withEffects)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public int GetMapNumTickets()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public int GetMapNumStars()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public int GetMapNumChallenges()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void LoadMap(MAP_ID mapId)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	protected MAP_ID GetMapId()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	protected GAME_DIFFICULTY GetGameDifficulty()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	protected void EnablePlayerCamera()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	protected void SetSpeedToNormal()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	protected virtual void PrepareGame()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	protected virtual void PrepareRound()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	protected virtual bool ShowStartLevelScreen()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	protected virtual void OnReadyToBegin()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	protected virtual void StartGame()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	protected virtual void EndGame()
	{
		throw new System.NotImplementedException(notYet);
	}
}
