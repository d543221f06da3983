using UnityEngine;

/// <summary>
/// Runs a level in one game mode; the subclasses specialise it. Reached through GameMasterX.Instance().
/// A level goes PrepareGame, PrepareRound, ShowStartLevelScreen (true waits for ContinueStartup),
/// ContinueStartup, OnReadyToBegin, StartGame and EndGame; Restart goes round that again.
/// </summary>
public class GameMaster : MonoBehaviour
{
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
	
	// The life bar shows up to three lives.
	private const int maxLives = 3;
	// The same 3 s the subclasses leave an end-of-run popup up: the crash body stays in view for it.
	private const float respawnDelay = 3;
	
	private GAME_MODE gameMode;
	private MAP_ID mapId;
	private LevelBounds levelBounds;
	private Transform playerSpawnPoint;
	private CheckPointPH[] checkPoints;
	private CheckPointPH currentCheckPoint;
	private bool isPaused = false;
	private bool isLoading = false;
	private bool isQuiting = false;
	private bool isPreparing = false;
	private float speed = Constants.NORMAL_TIME_SCALE;
	private int bestComboScore = 0;
	
	public virtual void Awake()
	{
		playerBMX = FindObjectOfType(typeof(Bicycle)) as Bicycle;
		bikeTrick = FindObjectOfType(typeof(BikeTrick)) as BikeTrick;
		guiManager = FindObjectOfType(typeof(GuiManager)) as GuiManager;
		deadPlayer = FindObjectOfType(typeof(DeadPlayer)) as DeadPlayer;
		cameraMan = FindObjectOfType(typeof(CameraMan)) as CameraMan;
		soundFXManager = FindObjectOfType(typeof(SoundFXManager)) as SoundFXManager;
		// The scene has a second GhostRun for the trick demos, so the level's own is the GUI's.
		ghostRun = guiManager.ghostRun;
		gameMode = GlobalGameOptions.GetSmartGameMode();
	}
	
	public virtual void OnDestroy()
	{
		playerBMX = null;
		bikeTrick = null;
		guiManager = null;
		ghostRun = null;
		deadPlayer = null;
		cameraMan = null;
		soundFXManager = null;
		map = null;
		levelAttributes = null;
		levelBounds = null;
		playerSpawnPoint = null;
		checkPoints = null;
		currentCheckPoint = null;
	}
	
	void Start()
	{
		BeginLevel();
	}
	
	private void BeginLevel()
	{
		PrepareGame();
		PrepareRound();
		if (!ShowStartLevelScreen())
		{
			ContinueStartup();
		}
	}
	
	/// <summary>
	/// Lives and rounds start again, the map is (re)loaded and its collectables and checkpoints spawned,
	/// and the camera, announcer and scoreboard restarted.
	/// </summary>
	protected virtual void PrepareGame()
	{
		CancelInvoke("RespawnPlayer");
		round = 1;
		numLives = maxLives;
		isGameOn = false;
		SetPaused(false);
		SetSpeedToNormal();
		Time.fixedDeltaTime = Constants.FIXED_DELTA_TIME;
		
		if (doMapLoading)
		{
			isPreparing = true;
			LoadMap(GlobalGameOptions.GetSelectedMapId());
			isPreparing = false;
		}
		levelAttributes = map.GetComponent<LevelAttributes>();
		levelBounds = map.GetComponent<LevelBounds>();
		playerSpawnPoint = map.transform.Find("PlayerSpawnPoint");
		mapId = levelAttributes.mapId;
		
		GlobalGameOptions.InitRealItemVisibilityMasks(mapId);
		foreach (COLLECTABLE_PIECE type in System.Enum.GetValues(typeof(COLLECTABLE_PIECE)))
		{
			RefreshVisibleCollectables(type, false);
		}
		checkPoints = map.GetComponentsInChildren<CheckPointPH>(true);
		foreach (CheckPointPH cp in checkPoints)
		{
			cp.Spawn();
		}
		foreach (BarrierPH barrier in map.GetComponentsInChildren<BarrierPH>(true))
		{
			barrier.Spawn();
		}
		
		cameraMan.Restart();
		Scoreboard.instance.Restart();
		Announcer.instance.Restart();
	}
	
	/// <summary>
	/// The rider back at the spawn point for a new run or round, with tricks, HUD and camera restarted.
	/// </summary>
	protected virtual void PrepareRound()
	{
		numCrashes = 0;
		bestComboScore = 0;
		currentCheckPoint = null;
		guiManager.Restart();
		bikeTrick.Restart();
		playerBMX.transform.position = playerSpawnPoint.position;
		playerBMX.Restart();
		cameraMan.SetTarget(playerBMX.transform, true);
	}
	
	/// <summary>
	/// True when a start screen is up and its button will call ContinueStartup.
	/// </summary>
	protected virtual bool ShowStartLevelScreen()
	{
		return false;
	}
	
	/// <summary>
	/// On the first start after the menu, with extra help on, the controls reference comes first and its last
	/// Continue comes back here. Then the controls for the player's scheme, and the level is ready.
	/// </summary>
	public void ContinueStartup()
	{
		if (CanAcceptPlayerInput() && GlobalGameOptions.GetShowExtraHelp() && !GlobalGameOptions.hasShownButtonRef)
		{
			GlobalGameOptions.hasShownButtonRef = true;
			guiManager.ShowControlsReference();
			return;
		}
		
		if (CanAcceptPlayerInput())
		{
			guiManager.ShowGameControls();
			guiManager.ShowNumLives(numLives);
		}
		else
		{
			guiManager.HidePanels();
		}
		OnReadyToBegin();
	}
	
	protected virtual void OnReadyToBegin()
	{
	}
	
	protected virtual void StartGame()
	{
		isGameOn = true;
	}
	
	/// <summary>
	/// A combo still waiting is banked first, so the score is what the run earned.
	/// </summary>
	protected virtual void EndGame()
	{
		bikeTrick.AwardCombo(true);
		isGameOn = false;
		CancelInvoke("RespawnPlayer");
		SetSpeedToNormal();
		guiManager.HideGameControls();
	}
	
	public bool IsGameOn()
	{
		return isGameOn;
	}
	
	public virtual bool CanAcceptPlayerInput()
	{
		return true;
	}
	
	public void Restart()
	{
		// A replay still running would go on into the new game.
		if (ghostRun.IsPlaying())
		{
			ghostRun.FinishGhostRun(false, 0);
		}
		BeginLevel();
	}
	
	public virtual void NextRound()
	{
		round++;
		PrepareRound();
		ContinueStartup();
	}
	
	/// <summary>
	/// Story's mid-level end screen: play carries on.
	/// </summary>
	public void Resume()
	{
		SetPaused(false);
		if (CanAcceptPlayerInput())
		{
			guiManager.ShowGameControls();
		}
	}
	
	public void QuitToMenu()
	{
		isQuiting = true;
		SetPaused(false);
		SetSpeedToNormal();
		GlobalGameOptions.Flush();
		Application.LoadLevel((int)SCENES.MAIN_MENU);
	}
	
	public bool IsQuiting()
	{
		return isQuiting;
	}
	
	public bool IsLoading()
	{
		return isLoading;
	}
	
	/// <summary>
	/// Loads the level of mapId from Resources for PrepareGame. Asked for by a menu instead, when another mode or
	/// map was chosen in game, the in-game scene is loaded again for it.
	/// </summary>
	public void LoadMap(MAP_ID mapId)
	{
		isLoading = true;
		guiManager.ShowLoadingPanel();
		if (!isPreparing)
		{
			Application.LoadLevel((int)SCENES.IN_GAME);
			return;
		}
		
		Flurry.OnLoadLevel();
		if (map)
		{
			foreach (CollectablePiecePH cp in map.GetComponentsInChildren<CollectablePiecePH>(true))
			{
				cp.Despawn();
			}
			foreach (CheckPointPH cp in map.GetComponentsInChildren<CheckPointPH>(true))
			{
				cp.Despawn();
			}
			foreach (BarrierPH barrier in map.GetComponentsInChildren<BarrierPH>(true))
			{
				barrier.Despawn();
			}
			// Switched off at once, so the rider does not find the old level's ground before it is destroyed.
			map.SetActiveRecursively(false);
			Destroy(map);
		}
		map = Instantiate(Resources.Load(Constants.GetMapFilename(mapId))) as GameObject;
		isLoading = false;
	}
	
	public GAME_MODE GetGameMode()
	{
		return gameMode;
	}
	
	protected GAME_DIFFICULTY GetGameDifficulty()
	{
		return GlobalGameOptions.GetGameDifficulty();
	}
	
	protected MAP_ID GetMapId()
	{
		return mapId;
	}
	
	public string GetMapTitle()
	{
		return Constants.GetMapTitle(GetMapId());
	}
	
	public LevelBounds GetLevelBounds()
	{
		return levelBounds;
	}
	
	public virtual float GetGameLength()
	{
		return 0;
	}
	
	//**********************************************************************
	// Pause and speeds
	//**********************************************************************
	
	/// <summary>
	/// Pausing stops game time; unpausing brings back the speed the game had.
	/// </summary>
	public void SetPaused(bool paused)
	{
		isPaused = paused;
		Time.timeScale = paused ? 0 : speed;
	}
	
	public bool IsPaused()
	{
		return isPaused;
	}
	
	public void SetSpeedToNormal()
	{
		SetSpeed(Constants.NORMAL_TIME_SCALE);
	}
	
	public void SetSpeedToSlow()
	{
		SetSpeed(Constants.SLOW_TIME_SCALE);
	}
	
	public void SetSpeedToFast()
	{
		SetSpeed(Constants.FAST_TIME_SCALE);
	}
	
	private void SetSpeed(float scale)
	{
		speed = scale;
		if (!isPaused)
		{
			Time.timeScale = speed;
		}
	}
	
	public bool IsNormalSpeed()
	{
		return speed == Constants.NORMAL_TIME_SCALE;
	}
	
	public bool IsSlowSpeed()
	{
		return speed == Constants.SLOW_TIME_SCALE;
	}
	
	//**********************************************************************
	// Player, lives and checkpoints
	//**********************************************************************
	
	/// <summary>
	/// Called by the bike after its crash. A life is lost with the combo's pending achievements; while lives are
	/// left the rider comes back at the current checkpoint.
	/// </summary>
	public virtual void OnPlayerDie()
	{
		numCrashes++;
		numLives = Mathf.Max(0, numLives - 1);
		guiManager.ShowNumLives(numLives);
		Scoreboard.instance.ClearPendingAchievements();
		if (numLives > 0)
		{
			Invoke("RespawnPlayer", respawnDelay);
		}
	}
	
	private void RespawnPlayer()
	{
		if (!IsGameOn())
		{
			return;
		}
		RespawnPlayerAt(currentCheckPoint ? currentCheckPoint.transform : playerSpawnPoint);
	}
	
	protected void RespawnPlayerAt(Transform at)
	{
		playerBMX.transform.position = at.position;
		playerBMX.Respawn();
		cameraMan.SetTarget(playerBMX.transform, true);
	}
	
	/// <summary>
	/// The kill button: the rider crashes with no life left.
	/// </summary>
	public void InstantDeath()
	{
		if (!IsGameOn())
		{
			return;
		}
		numLives = 1;
		playerBMX.Crash();
	}
	
	public bool CanAddLife()
	{
		return numLives < maxLives;
	}
	
	public void OnCollectedHealthPiece(HealthPiece piece)
	{
		numLives++;
		guiManager.ShowNumLives(numLives);
		soundFXManager.PlayCollectedPieceFX(COLLECTABLE_PIECE.HEALTH);
	}
	
	public Vector3 GetPlayerPosition()
	{
		return playerBMX.transform.position;
	}
	
	public bool IsCheckPointCurrent(CheckPointPH checkPoint)
	{
		return checkPoint == currentCheckPoint;
	}
	
	/// <summary>
	/// The checkpoint becomes the respawn point; its number among the level's checkpoints is announced.
	/// </summary>
	public void OnCheckPointReached(CheckPointPH checkPoint)
	{
		if (checkPoint == currentCheckPoint)
		{
			return;
		}
		currentCheckPoint = checkPoint;
		Announcer.instance.AnnounceCheckPointCollected(string.Format("{0}/{1}", System.Array.IndexOf(checkPoints, checkPoint) + 1, checkPoints.Length));
	}
	
	/// <summary>
	/// A barrier stops the rider: the bike crashes into it.
	/// </summary>
	public void OnBarrierReached(BarrierPH barrier)
	{
		playerBMX.Crash();
	}
	
	public virtual void OnLevelExit()
	{
	}
	
	//**********************************************************************
	// Collectables
	//**********************************************************************
	
	/// <summary>
	/// Only health is out in a mode without objectives; the story masters turn the others on.
	/// </summary>
	public virtual bool IsCollectablePiecesEnabled(COLLECTABLE_PIECE type)
	{
		return type == COLLECTABLE_PIECE.HEALTH;
	}
	
	/// <summary>
	/// Spawns or removes each placeholder's piece of that type as the visibility masks say (a ghost run's masks
	/// while one plays). With effects, the change is heard as a collected piece.
	/// </summary>
	public void RefreshVisibleCollectables(COLLECTABLE_PIECE type, bool withEffects)
	{
		Transform holder = map.transform.Find(GetCollectableHolderPath(type));
		if (holder == null)
		{
			return;
		}
		int i = 0;
		foreach (Transform child in holder)
		{
			CollectablePiecePH cp = child.GetComponent<CollectablePiecePH>();
			if (GlobalGameOptions.IsItemShowable(type, i))
			{
				cp.Spawn(type, i);
			}
			else
			{
				cp.Despawn();
			}
			i++;
		}
		if (withEffects)
		{
			soundFXManager.PlayCollectedPieceFX(type);
		}
	}
	
	private static string GetCollectableHolderPath(COLLECTABLE_PIECE type)
	{
		switch (type)
		{
		case COLLECTABLE_PIECE.HEALTH:
			return "Items/HealthPHs";
		case COLLECTABLE_PIECE.TICKET:
			return "Items/TicketPHs";
		case COLLECTABLE_PIECE.STAR:
			return "Items/StarPHs";
		case COLLECTABLE_PIECE.EASY_CHALLENGE:
			return "Items/EasyChallengePHs";
		default:
			return "Items/NormalChallengePHs";
		}
	}
	
	public void OnCollectedStarPiece(StarPiece piece)
	{
		soundFXManager.PlayCollectedPieceFX(COLLECTABLE_PIECE.STAR);
	}
	
	public void OnCollectedTicketPiece(TicketPiece piece)
	{
		soundFXManager.PlayCollectedPieceFX(COLLECTABLE_PIECE.TICKET);
	}
	
	public int GetMapNumTickets()
	{
		return levelAttributes.ObjectiveNumTickets();
	}
	
	public int GetMapNumStars()
	{
		return levelAttributes.ObjectiveNumStars();
	}
	
	public int GetMapNumChallenges()
	{
		if (GetGameDifficulty() == GAME_DIFFICULTY.EASY)
		{
			return levelAttributes.ObjectiveNumEasyChallenges();
		}
		return levelAttributes.ObjectiveNumNormalChallenges();
	}
	
	//**********************************************************************
	// Challenges: none in this mode; GameMasterChallenge runs them
	//**********************************************************************
	
	public virtual bool IsChallengeOn()
	{
		return false;
	}
	
	public virtual void OnChallengeTriggered(ChallengePiece piece, ChallengePiecePH placeholder)
	{
	}
	
	public virtual void OnChallengeAccepted()
	{
	}
	
	public virtual void OnChallengeDeclined()
	{
	}
	
	public virtual void OnChallengeShowMe()
	{
	}
	
	public virtual void OnChallengeRetry()
	{
	}
	
	//**********************************************************************
	// Tricks, achievements, HUD
	//**********************************************************************
	
	/// <summary>
	/// Easy difficulty balances the bike by itself, which rules out the balance tricks (the "Hard Only" ones).
	/// </summary>
	public bool GetUseAutoBalance()
	{
		return GetGameDifficulty() == GAME_DIFFICULTY.EASY;
	}
	
	/// <summary>
	/// The saved control type, simplified on easy difficulty.
	/// </summary>
	public PLAYER_CONTROLS_MODE GetPlayerControlsMode()
	{
		bool simplified = GetUseAutoBalance();
		switch (GlobalGameOptions.GetPlayerControlsType())
		{
		case PLAYER_CONTROLS_TYPE.SLIDING:
			return simplified ? PLAYER_CONTROLS_MODE.SIMPLIFIED_SLIDING : PLAYER_CONTROLS_MODE.STANDARD_SLIDING;
		case PLAYER_CONTROLS_TYPE.STICK:
			return simplified ? PLAYER_CONTROLS_MODE.SIMPLIFIED_STICK : PLAYER_CONTROLS_MODE.STANDARD_STICK;
		default:
			return simplified ? PLAYER_CONTROLS_MODE.SIMPLIFIED : PLAYER_CONTROLS_MODE.STANDARD;
		}
	}
	
	public virtual bool ShouldShowComboScore()
	{
		return false;
	}
	
	public virtual bool ShouldShowBestComboScore()
	{
		return false;
	}
	
	/// <summary>
	/// The lite edition carries the ads.
	/// </summary>
	public bool ShouldShowBanner()
	{
		return !GlobalGameOptions.IsFullVersion();
	}
	
	public virtual string GetPausedMenuText()
	{
		return emptyString;
	}
	
	/// <summary>
	/// Marks the trick achievements whose thresholds Constants.GetAchievementInstructions states; they are
	/// committed when the combo is banked and dropped on a crash.
	/// </summary>
	public virtual void OnTrickPerformed(BIKE_TRICK trick, BIKE_TRICK_FAMILY family, float param, int score, int comboLength)
	{
		Scoreboard scoreboard = Scoreboard.instance;
		if (trick == BIKE_TRICK.BIGAIR && param >= 20)
		{
			scoreboard.MarkPendingAchievement(ACHIEVEMENT.HIGH_JUMPER);
		}
		if (trick == BIKE_TRICK.LONGAIR && param >= 50)
		{
			scoreboard.MarkPendingAchievement(ACHIEVEMENT.LONG_JUMPER);
		}
		if (family == BIKE_TRICK_FAMILY.BACKFLIP && param >= 2)
		{
			scoreboard.MarkPendingAchievement(ACHIEVEMENT.DOUBLE_BACKFLIP);
		}
		if (family == BIKE_TRICK_FAMILY.FRONTFLIP && param >= 2)
		{
			scoreboard.MarkPendingAchievement(ACHIEVEMENT.DOUBLE_FRONTFLIP);
		}
		if (family == BIKE_TRICK_FAMILY.POGO && param >= 5)
		{
			scoreboard.MarkPendingAchievement(ACHIEVEMENT.POGO);
		}
		if (family == BIKE_TRICK_FAMILY.GRINDTRANSFER)
		{
			scoreboard.MarkPendingAchievement(ACHIEVEMENT.GRINDTRANSFER);
		}
		if (family == BIKE_TRICK_FAMILY.MANUAL && param >= 10)
		{
			scoreboard.MarkPendingAchievement(ACHIEVEMENT.LONG_MANUAL);
		}
		if (family == BIKE_TRICK_FAMILY.ENDO && param >= 10)
		{
			scoreboard.MarkPendingAchievement(ACHIEVEMENT.LONG_ENDO);
		}
		if (BikeTrick.GetTrickFamilyType(family) == BIKE_TRICK_TYPE.GRINDTRICK && family != BIKE_TRICK_FAMILY.GRINDTRANSFER && param >= 10)
		{
			scoreboard.MarkPendingAchievement(ACHIEVEMENT.LONG_GRIND);
		}
		if (family == BIKE_TRICK_FAMILY.THREESIXTY && param >= 4)
		{
			scoreboard.MarkPendingAchievement(ACHIEVEMENT.SPIN_DOCTOR);
		}
		if (comboLength >= 10)
		{
			scoreboard.MarkPendingAchievement(ACHIEVEMENT.BIG_COMBO_1);
		}
		if (comboLength >= 20)
		{
			scoreboard.MarkPendingAchievement(ACHIEVEMENT.BIG_COMBO_2);
		}
	}
	
	/// <summary>
	/// A banked combo earns its pending achievements and updates the score, or the best combo where that is shown.
	/// </summary>
	public virtual void OnComboAwarded()
	{
		Scoreboard.instance.CommitPendingAchievements();
		if (ShouldShowBestComboScore())
		{
			if (bikeTrick.GetFinalComboScore() > bestComboScore)
			{
				bestComboScore = bikeTrick.GetFinalComboScore();
				guiManager.ShowBestComboScore(bestComboScore, bikeTrick.GetComboLength());
			}
		}
		else
		{
			guiManager.ShowScore(bikeTrick.GetTotalScore());
		}
	}
	
	//**********************************************************************
	// Ghost runs and cameras
	//**********************************************************************
	
	public void ReplayGhostRun()
	{
		ghostRun.PlayLatestGhostRun();
	}
	
	public virtual void OnGhostRunPlaybackStarted()
	{
	}
	
	public virtual void OnGhostRunPlaybackFinished()
	{
	}
	
	protected void EnablePlayerCamera()
	{
		cameraMan.EnablePlayerCamera();
	}
	
	/// <summary>
	/// After the BMX Cup story finale: the ending is flagged to be shown and play goes back to the menu.
	/// </summary>
	public void ShowEndingSequence()
	{
		GlobalGameOptions.SetShowEndingSequence(true);
		QuitToMenu();
	}
}
