using UnityEngine;
using System.Collections;

/// <summary>
/// A run against the clock, the lite edition's game: the score is the trick total when time is up, kept in the
/// top five timed scores of the level and difficulty.
/// </summary>
public class GameMasterTimed : GameMaster
{
	// The same defaults as the competition run.
	public float gameLength = 60;
	public float countdownLength = 3;
	
	private float gameTime;
	private float countdownTime;
	private int score;
	
	private bool flurrySessionStarted = false;
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		if (flurrySessionStarted)
		{
			Flurry.EndTimedSession();
		}
	}
	
	protected override void PrepareGame()
	{
		base.PrepareGame();
		
		if (!flurrySessionStarted)
		{
			flurrySessionStarted = true;
			Flurry.StartTimedSession();
		}
		
		// Drops an End still pending from the previous run.
		CancelInvoke("End");
		countdownTime = 0;
	}
	
	protected override bool ShowStartLevelScreen()
	{
		base.ShowStartLevelScreen();
		guiManager.ShowStartTimedScreen(GetMapTitle());
		Announcer.instance.ClearAnnouncements();
		return true;
	}
	
	protected override void OnReadyToBegin()
	{
		base.OnReadyToBegin();
		gameTime = GetGameLength();
		countdownTime = countdownLength;
	}
	
	protected override void StartGame()
	{
		base.StartGame();
		
		ghostRun.StartGhostRun();
		soundFXManager.PlayTimeStartFX();
	}
	
	public void Update()
	{
		if (IsPaused() || IsQuiting() || IsLoading())
		{
			return;
		}
		
		if (!IsGameOn())
		{
			if (countdownTime > 0)
			{
				countdownTime -= Time.deltaTime;
				if (countdownTime <= 0)
				{
					Announcer.instance.ClearAnnouncements();
					Announcer.instance.ShowPopupTitleForGo();
					StartGame();
				}
				else
				{
					Announcer.instance.AnnounceCountDown(Mathf.CeilToInt(countdownTime));
				}
			}
			return;
		}
		
		gameTime -= Time.deltaTime;
		Announcer.instance.AnnounceTimeRemaining(gameTime);
		
		if (gameTime <= 0)
		{
			EndGame();
		}
	}
	
	/// <summary>
	/// Order of precedence: the debug length, then the level's override, then the inspector value.
	/// </summary>
	public override float GetGameLength()
	{
		if (GlobalGameOptions.dbgGameLength != 0)
		{
			return GlobalGameOptions.dbgGameLength;
		}
		if (levelAttributes != null && levelAttributes.competitionLengthOverride != 0)
		{
			return levelAttributes.competitionLengthOverride;
		}
		return gameLength;
	}
	
	public override bool ShouldShowComboScore()
	{
		return true;
	}
	
	/// <summary>
	/// With the last life gone the run is over before the time.
	/// </summary>
	public override void OnPlayerDie()
	{
		base.OnPlayerDie();
		if (numLives == 0)
		{
			EndGame();
		}
	}
	
	/// <summary>
	/// Runs once per run.
	/// </summary>
	protected override void EndGame()
	{
		if (IsGameOn())
		{
			base.EndGame();
			
			Announcer.instance.ClearTimeRemaining();
			if (numLives == 0)
			{
				Announcer.instance.ShowPopupTitleForGameOver();
			}
			else
			{
				Announcer.instance.ShowPopupTitleForTimeUp();
			}
			
			score = bikeTrick.GetTotalScore();
			Scoreboard.instance.UpdateTimedScores(GetGameMode(), GetGameDifficulty(), GetMapId(), score);
			MarkBigScoreAchievements(score);
			Flurry.OnEndTimedRun(playerBMX, bikeTrick);
			
			// The 3 s delay leaves the time-up popup visible before ghost saving and the achievement screens.
			Invoke("End", 3);
		}
	}
	
	/// <summary>
	/// The thresholds of Constants.GetAchievementInstructions: 100k, 300k and 1 million points.
	/// </summary>
	private static void MarkBigScoreAchievements(int score)
	{
		if (score >= 100000)
		{
			Scoreboard.instance.MarkAchievement(ACHIEVEMENT.TIMED_BIG_SCORE_1, true);
		}
		if (score >= 300000)
		{
			Scoreboard.instance.MarkAchievement(ACHIEVEMENT.TIMED_BIG_SCORE_2, true);
		}
		if (score >= 1000000)
		{
			Scoreboard.instance.MarkAchievement(ACHIEVEMENT.TIMED_BIG_SCORE_3, true);
		}
	}
	
	private void End()
	{
		// The run is kept as the level's ghost only when it beats the one saved.
		if (!GhostRun.HasExistingGhostRunForLevel(GetGameMode(), GetGameDifficulty(), GetMapId(), score))
		{
			ghostRun.FinishGhostRun(true, score);
		}
		else
		{
			ghostRun.FinishGhostRun(false, 0);
		}
		
		guiManager.ShowNewAchievements(ShowEndLevelScreen, true);
	}
	
	private void ShowEndLevelScreen()
	{
		ArrayList scores = Scoreboard.instance.GetTimedScores(GetGameDifficulty(), GetMapId());
		guiManager.ShowEndTimedLevelScreen(scores, score, ShouldShowBanner());
		Announcer.instance.ClearAnnouncements();
	}
	
	/// <summary>
	/// A replay from the end screen brings the end screen back.
	/// </summary>
	public override void OnGhostRunPlaybackFinished()
	{
		base.OnGhostRunPlaybackFinished();
		
		if (!IsGameOn())
		{
			ShowEndLevelScreen();
		}
	}
}
