using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game master of story levels: objectives (finish, collect the stars), the collectables and the
/// BMX Ninja's challenges. A challenge asks for a combo; accepted, it is judged on the next combo that
/// ends, completed when that combo holds the asked tricks in order, each with at least its param.
/// </summary>
public class GameMasterChallenge : GameMaster
{
	private string challengeTopic = "Challenge";
	private string objectivesText = "Finish the level\nCollect the stars";
	private string stringFormatObjectiveCounts = "{0}/1\n{1}/{2}";
	private string stringFormatComboTrick = "{0} + {1}";
	
	private ChallengePiece challengePiece;
	private ChallengePiecePH challengePlaceholder;
	private bool isChallengeOn = false;
	private int challengeAttempts;
	
	// The tricks of the combo going on and their params, as OnTrickPerformed reports them.
	private List<BIKE_TRICK> comboTricks = new List<BIKE_TRICK>();
	private List<float> comboParams = new List<float>();
	
	private bool flurrySessionStarted = false;
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		challengePiece = null;
		challengePlaceholder = null;
		if (flurrySessionStarted)
		{
			Flurry.EndStorySession();
		}
	}
	
	public override bool IsCollectablePiecesEnabled(COLLECTABLE_PIECE type)
	{
		switch (type)
		{
		case COLLECTABLE_PIECE.EASY_CHALLENGE:
		case COLLECTABLE_PIECE.NORMAL_CHALLENGE:
			return type == GetChallengeType();
			
		default:
			return true;
		}
	}
	
	private COLLECTABLE_PIECE GetChallengeType()
	{
		return GetGameDifficulty() == GAME_DIFFICULTY.EASY ? COLLECTABLE_PIECE.EASY_CHALLENGE : COLLECTABLE_PIECE.NORMAL_CHALLENGE;
	}
	
	protected override void PrepareGame()
	{
		base.PrepareGame();
		
		if (!flurrySessionStarted)
		{
			flurrySessionStarted = true;
			Flurry.StartStorySession();
		}
		
		// Drops an End still pending from the previous game.
		CancelInvoke("End");
		isChallengeOn = false;
		challengePiece = null;
		challengePlaceholder = null;
		comboTricks.Clear();
		comboParams.Clear();
	}
	
	/// <summary>
	/// A story level opens on its objectives, with its cut scene behind them; the ghost recorder starts at once.
	/// </summary>
	protected override bool ShowStartLevelScreen()
	{
		if (GetGameMode() != GAME_MODE.STORY)
		{
			return base.ShowStartLevelScreen();
		}
		
		if (Constants.HasCutScene(GetGameMode(), GetMapId()) && !GlobalGameOptions.dbgSkipCutScenes)
		{
			cameraMan.EnableCutSceneCamera();
		}
		guiManager.ShowStartStoryLevelScreen(GetMapTitle(), objectivesText, GetObjectiveCountString());
		Announcer.instance.ClearAnnouncements();
		return true;
	}
	
	protected override void OnReadyToBegin()
	{
		base.OnReadyToBegin();
		EnablePlayerCamera();
		StartGame();
	}
	
	private string GetObjectiveCountString()
	{
		return string.Format(stringFormatObjectiveCounts, GlobalGameOptions.IsObjectiveComplete(GetMapId(), OBJECTIVE_TYPE.FINISH) ? 1 : 0, GlobalGameOptions.GetNumCollectedStars(GetMapId()), GetMapNumStars());
	}
	
	/// <summary>
	/// Reaching the exit finishes the level, which makes it story-complete. With stars left the level waits
	/// paused behind the end screen, which can resume it; with all of them the game is over.
	/// </summary>
	public override void OnLevelExit()
	{
		base.OnLevelExit();
		
		if (!IsGameOn() || GetGameMode() != GAME_MODE.STORY)
		{
			return;
		}
		
		MAP_ID mapId = GetMapId();
		GlobalGameOptions.SetObjectiveComplete(mapId, OBJECTIVE_TYPE.FINISH);
		GlobalGameOptions.SetLevelStoryComplete(mapId, true);
		if (!GlobalGameOptions.IsObjectiveComplete(mapId, OBJECTIVE_TYPE.COLLECT_STAR) && GlobalGameOptions.GetNumCollectedStars(mapId) >= GetMapNumStars())
		{
			GlobalGameOptions.SetObjectiveComplete(mapId, OBJECTIVE_TYPE.COLLECT_STAR);
			if (GlobalGameOptions.HasCollectedAllStars())
			{
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.STAR_COLLECTOR, true);
			}
		}
		GlobalGameOptions.Flush();
		soundFXManager.PlayCompletedObjectiveFX();
		
		if (GlobalGameOptions.IsObjectiveComplete(mapId, OBJECTIVE_TYPE.COLLECT_STAR))
		{
			Announcer.instance.ShowPopupTitleForAllObjectivesComplete();
			EndGame();
		}
		else
		{
			Announcer.instance.ShowPopupTitleForMainObjectivesComplete();
			SetPaused(true);
			guiManager.HideGameControls();
		}
		End();
	}
	
	/// <summary>
	/// A crash ends a challenge going on; the last life ends the game.
	/// </summary>
	public override void OnPlayerDie()
	{
		base.OnPlayerDie();
		
		if (IsChallengeOn())
		{
			FailChallenge();
		}
		if (numLives == 0)
		{
			EndGame();
			Announcer.instance.ShowPopupTitleForGameOver();
			
			// The 3 s delay leaves the game-over popup visible before the achievement and end screens.
			Invoke("End", 3);
		}
	}
	
	private void End()
	{
		guiManager.ShowNewAchievements(ShowEndLevelScreen, true);
	}
	
	/// <summary>
	/// Resume while the game is still on (paused at the exit), otherwise restart; next level once the level is
	/// story-complete.
	/// </summary>
	private void ShowEndLevelScreen()
	{
		guiManager.ShowEndStoryLevelScreen(objectivesText, GetObjectiveCountString(), IsGameOn(), GlobalGameOptions.IsLevelStoryComplete(GetMapId()));
	}
	
	//**********************************************************************
	// Challenges
	//**********************************************************************
	
	public override bool IsChallengeOn()
	{
		return isChallengeOn;
	}
	
	public override void OnChallengeTriggered(ChallengePiece piece, ChallengePiecePH placeholder)
	{
		base.OnChallengeTriggered(piece, placeholder);
		
		challengePiece = piece;
		challengePlaceholder = placeholder;
		challengeAttempts = 0;
		OfferChallenge();
	}
	
	private void OfferChallenge()
	{
		guiManager.ShowChallengeStartPanel(challengeTopic, GetChallengeText(), HasChallengeReference());
	}
	
	public override void OnChallengeAccepted()
	{
		base.OnChallengeAccepted();
		
		guiManager.HideChallengeStartPanel();
		guiManager.ShowGameControls();
		challengeAttempts++;
		Flurry.OnChallengeAccepted(GetChallengeId(), challengeAttempts);
		
		// A combo still waiting to be banked is not judged.
		bikeTrick.AwardCombo(true);
		isChallengeOn = true;
		Announcer.instance.AnnounceChallengeCombo(GetChallengeText());
	}
	
	/// <summary>
	/// The BMX Ninja does not ask again until the level is restarted.
	/// </summary>
	public override void OnChallengeDeclined()
	{
		base.OnChallengeDeclined();
		
		Flurry.OnChallengeDeclined(GetChallengeId());
		guiManager.HideChallengeStartPanel();
		guiManager.ShowGameControls();
		challengePiece = null;
		challengePlaceholder = null;
	}
	
	/// <summary>
	/// Played like the timed demo, on the reference ghost and the player camera; then the challenge is
	/// offered again.
	/// </summary>
	public override void OnChallengeShowMe()
	{
		base.OnChallengeShowMe();
		
		Flurry.OnChallengeShowMe(GetChallengeId());
		guiManager.HideChallengeStartPanel();
		cameraMan.EnableDemoReferenceCamera();
		GhostRun reference = guiManager.trickReferenceGhost;
		reference.SetCamera(guiManager.playerCamera);
		reference.SetCallbackOnStartDelegate(guiManager.OnDemoGhostRunPlaybackStarted);
		reference.SetCallbackOnFinishDelegate(OnChallengeShowMeFinished);
		reference.PlayTrickReferenceGhostRun(GetGameDifficulty(), GetChallengeReference());
	}
	
	private void OnChallengeShowMeFinished()
	{
		guiManager.HideGhostRunControls();
		cameraMan.EnablePlayerCamera();
		Announcer.instance.ClearGeneralText();
		OfferChallenge();
	}
	
	/// <summary>
	/// After a failed challenge: the rider back at the BMX Ninja, also straight after a crash, and the
	/// challenge offered again.
	/// </summary>
	public override void OnChallengeRetry()
	{
		base.OnChallengeRetry();
		
		CancelInvoke("RespawnPlayer");
		RespawnPlayerAt(challengePlaceholder.transform);
		OfferChallenge();
	}
	
	/// <summary>
	/// The pending trick is the combo's last: a longer one extends it, a new one follows it, and a new combo
	/// starts the list again.
	/// </summary>
	public override void OnTrickPerformed(BIKE_TRICK trick, BIKE_TRICK_FAMILY family, float param, int score, int comboLength)
	{
		base.OnTrickPerformed(trick, family, param, score, comboLength);
		
		if (comboTricks.Count >= comboLength)
		{
			comboTricks.RemoveRange(comboLength - 1, comboTricks.Count - comboLength + 1);
			comboParams.RemoveRange(comboLength - 1, comboParams.Count - comboLength + 1);
		}
		comboTricks.Add(trick);
		comboParams.Add(param);
	}
	
	public override void OnComboAwarded()
	{
		base.OnComboAwarded();
		
		if (IsChallengeOn())
		{
			if (IsChallengeComboDone())
			{
				CompleteChallenge();
			}
			else
			{
				FailChallenge();
			}
		}
		comboTricks.Clear();
		comboParams.Clear();
	}
	
	private bool IsChallengeComboDone()
	{
		BIKE_TRICK[] combo = challengePlaceholder.combo;
		int done = 0;
		for (int i = 0; i < comboTricks.Count && done < combo.Length; i++)
		{
			if (comboTricks[i] == combo[done] && comboParams[i] >= challengePlaceholder.comboParams[done])
			{
				done++;
			}
		}
		return done == combo.Length;
	}
	
	/// <summary>
	/// The piece is collected: saved in its visibility mask and counted, with the tally and the skill it gives.
	/// </summary>
	private void CompleteChallenge()
	{
		isChallengeOn = false;
		Announcer.instance.AnnounceChallengeCombo(emptyString);
		Announcer.instance.ShowPopupTitleForChallengeComplete();
		soundFXManager.PlayCollectedPieceFX(GetChallengeType());
		Flurry.OnChallengeCompleted(GetChallengeId(), challengeAttempts);
		challengePlaceholder.OnCollected();
		challengePiece.Release();
		challengePiece = null;
		challengePlaceholder = null;
	}
	
	private void FailChallenge()
	{
		isChallengeOn = false;
		Announcer.instance.AnnounceChallengeCombo(emptyString);
		Announcer.instance.ShowPopupTitleForChallengeFailed();
		guiManager.ShowRetryChallengeButton();
	}
	
	/// <summary>
	/// The level names its challenge placeholders; analytics add the map and difficulty.
	/// </summary>
	private string GetChallengeId()
	{
		return challengePlaceholder.name;
	}
	
	private string GetChallengeText()
	{
		string comboText = emptyString;
		for (int i = 0; i < challengePlaceholder.combo.Length; i++)
		{
			string trick = BikeTrick.GetTrickString(challengePlaceholder.combo[i], challengePlaceholder.comboParams[i], BIKE_TRICK_STRING_STYLE.CHALLENGE_DIALOGUE);
			comboText = (i == 0) ? trick : string.Format(stringFormatComboTrick, comboText, trick);
		}
		return comboText;
	}
	
	/// <summary>
	/// Show Me plays the reference run of the first trick asked for, the one the trick list shows.
	/// </summary>
	private string GetChallengeReference()
	{
		return BikeTrick.GetBikeTrickFamily(challengePlaceholder.combo[0]).ToString();
	}
	
	private bool HasChallengeReference()
	{
		return GhostRun.HasTrickReferenceGhostRun(GetChallengeReference());
	}
}
