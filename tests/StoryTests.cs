// Story mode (../shared/JOBS.md J21), behind the edition gate: a story level built in the test on Beach, played from
// example's scenes; then the rules it rests on (objectives and story-complete, the challenge's accept, completion,
// failure and decline, the last life), and the ghost recorder on top of it.
using System.IO;
using UnityEngine;
using Xunit;
using static Session;

public class StoryTests
{
	// Play → normal → stick (Session.InGame) to that mode on Beach, whose level gets a star (x 10), a ticket (x 20), a
	// BMX Ninja asking for a 2x Back Flip (x 40), a barrier (x 70) and the exit (x 80), beside the health piece (x 30)
	// and checkpoint (x 60) of every level.
	static void Story(Session s, GAME_MODE mode = GAME_MODE.STORY)
	{
		s.InGame(mode, MAP_ID.BEACH);
		// The placeholders are added to the Beach level asset loaded from resources, so the level
		// built in the scene contains them.
		GameObject level = (GameObject)Resources.Load(Constants.GetMapFilename(MAP_ID.BEACH));
		Transform items = level.transform.Find("Items");
		Placeholder<CollectablePiecePH>(items.Find("StarPHs"), "StarPH", 10f).prefab = (StarPiece)Resources.Load("StarPiece");
		Placeholder<CollectablePiecePH>(items.Find("TicketPHs"), "TicketPH", 20f).prefab = (TicketPiece)Resources.Load("TicketPiece");
		ChallengePiecePH ninja = Placeholder<ChallengePiecePH>(items.Find("NormalChallengePHs"), "BackFlipChallenge", 40f);
		ninja.prefab = (ChallengePiece)Resources.Load("ChallengePiece");
		// The ninja's combo is one back flip with a parameter of 2, shown as "2x Back Flip".
		ninja.combo = new[] { BIKE_TRICK.BACKFLIP };
		ninja.comboParams = new[] { 2f };
		Placeholder<BarrierPH>(level.transform, "BarrierPH", 70f).prefab = (Barrier)Resources.Load("Barrier");
		GameObject exit = new GameObject("LevelExit");
		exit.transform.parent = level.transform;
		exit.transform.localPosition = new Vector3(80f, 0.5f, 0f);
		// The exit's collider is a trigger, so riding into it runs LevelExit.
		exit.AddComponent<BoxCollider>().isTrigger = true;
		exit.AddComponent<LevelExit>();
	}

	static T Placeholder<T>(Transform holder, string name, float x) where T : Component
	{
		GameObject ph = new GameObject(name);
		ph.transform.parent = holder;
		ph.transform.localPosition = new Vector3(x, 0.5f, 0f);
		ph.SetActive(false);
		return ph.AddComponent<T>();
	}

	// The story level started from its start screen.
	static void Play(Session s)
	{
		s.Run("wait 1.1", "tap startStoryButton", "wait 0.5");
	}

	static string RideTo(Session s, float x)
	{
		// Moves the bike straight to x and steps 0.1 seconds so that triggers at that spot fire.
		// Returns what the step printed.
		Find<Bicycle>().transform.position = new Vector3(x, 0f, 0f);
		return s.Run("wait 0.1");
	}

	/// <summary>
	/// Adds the given number of back flips to one combo and banks it. Two flips meet the ninja's
	/// challenge and one fails it.
	/// </summary>
	static void Flips(Session s, int flips)
	{
		BikeTrick tricks = Find<BikeTrick>();
		for (int i = 0; i < flips; i++)
			tricks.AddIncrementalTrickToCombo(BIKE_TRICK.BACKFLIP);
		tricks.AwardCombo(true);
		s.Run("wait 0.1");
	}

	[Fact]
	public void J21_StoryLevelFromItsObjectivesThroughEachPieceAndAChallengeToTheExitAndTheNextLevel()
	{
		using (Session s = new Session())
		{
			Story(s);
			string start = s.Run("wait 1.1");
			Assert.Contains("panels: startStoryPanel", start);
			Assert.Contains("startStoryTitleText: Beach", start);
			// The two counters are the finish objective and the star objective, each not yet done.
			Assert.Contains("startStoryObjectivesCountText: 0/1\\n0/1", start);
			Play(s);
			GameMaster gm = GameMasterX.Instance();
			// The star at x 10 is picked up and counted, and the ticket at x 20 is saved along
			// with it.
			Assert.Contains("tallyTextQueue: 1/1", RideTo(s, 10f));
			RideTo(s, 20f);
			Assert.Equal(1, GlobalGameOptions.GetNumCollectedStars(MAP_ID.BEACH));
			Assert.Equal(1, GlobalGameOptions.GetNumCollectedTicketTokens(MAP_ID.BEACH));

			string ninja = RideTo(s, 40f);
			Assert.Contains("panels: challengeStartPanel", ninja);
			Assert.Contains("challengeStartText: 2x Back Flip", ninja);
			// Show-me plays a demo ghost in the mini controls, and stopping it returns to the
			// challenge panel.
			Assert.Contains("panels: ghostRunMiniControlsPanel\ngeneralText: Demo", s.Run("tap challengeStartShowMeButton", "wait 1"));
			Assert.Contains("panels: challengeStartPanel", s.Run("tap ghostrunMiniStopButton"));
			s.Run("tap challengeStartAcceptButton");
			Assert.True(gm.IsChallengeOn());
			Flips(s, 2);
			Assert.False(gm.IsChallengeOn());
			Assert.Equal(1, GlobalGameOptions.GetNumCompletedChallenges(MAP_ID.BEACH));

			// Passing the checkpoint at 60 and then hitting the barrier at 70 kills the rider.
			// After 3.1 seconds the bike is back at the checkpoint.
			RideTo(s, 60f);
			RideTo(s, 70f);
			Assert.True(gm.deadPlayer.gameObject.activeSelf);
			s.Run("wait 3.1");
			Assert.Equal(60f, Find<Bicycle>().transform.position.x, 1);
			// A life was lost, so one can be added. The health piece at x 30 then refills it.
			Assert.True(gm.CanAddLife());
			RideTo(s, 30f);
			Assert.False(gm.CanAddLife());

			string end = RideTo(s, 80f) + s.Run("tap achievementListInGameContinueButton");
			Assert.Contains("panels: endStoryPanel", end);
			Assert.Contains("endStoryObjectivesCountText: 1/1\\n1/1", end);
			Assert.True(GlobalGameOptions.IsLevelStoryComplete(MAP_ID.BEACH));
			// Frame 0 of the restart-or-resume button is shown when every objective is done, and
			// frame 1 when stars are left.
			Assert.Contains("endStoryRestartOrResumeButton[0]", s.Run("show"));
			Assert.True(Find<GuiManager>().endStoryNextLevelButton.renderer.enabled);
			// The new scene is behind the gate again: it is given the map the button stored.
			s.Run("press endStoryNextLevelButton");
			GlobalGameOptions.dbgDoOverrideGameMode = GAME_MODE.STORY;
			GlobalGameOptions.dbgDoOverrideMap = (MAP_ID)MelraLia.HashPrefs.GetInt("Map-H");
			Assert.Contains("startStoryTitleText: Park", s.Run("wait 1.1"));
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void TheExitFinishesTheLevelAndMakesItStoryComplete_WithStarsLeftItResumes_WithAllOfThemEveryObjectiveIsDone()
	{
		using (Session s = new Session())
		{
			Story(s);
			Play(s);
			// Reaching the exit without the star completes only the finish objective, which is
			// enough to make the story complete.
			string end = RideTo(s, 80f);
			Assert.Contains("panels: endStoryPanel", end);
			Assert.Contains("endStoryObjectivesCountText: 1/1\\n0/1", end);
			Assert.True(GlobalGameOptions.IsObjectiveComplete(MAP_ID.BEACH, OBJECTIVE_TYPE.FINISH));
			Assert.True(GlobalGameOptions.IsLevelStoryComplete(MAP_ID.BEACH));
			Assert.False(GlobalGameOptions.IsObjectiveComplete(MAP_ID.BEACH, OBJECTIVE_TYPE.COLLECT_STAR));
			Assert.Contains("endStoryRestartOrResumeButton[1]", s.Run("show"));
			// Resume returns to riding, unpaused, in the same run.
			Assert.Contains("panels: buttonTiltControlsPanel", s.Run("tap endStoryRestartOrResumeButton"));
			Assert.False(GameMasterX.Instance().IsPaused());
			RideTo(s, 10f);
			RideTo(s, 60f);
			// Collecting the star, passing the checkpoint and exiting again completes both
			// objectives. The game then ends, and a restart keeps the star objective.
			Assert.Contains("endStoryObjectivesCountText: 1/1\\n1/1", RideTo(s, 80f));
			Assert.Contains("endStoryRestartOrResumeButton[0]", s.Run("show"));
			Assert.False(GameMasterX.Instance().IsGameOn());
			s.Start();
			Assert.True(GlobalGameOptions.IsObjectiveComplete(MAP_ID.BEACH, OBJECTIVE_TYPE.COLLECT_STAR));
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void AnAcceptedChallengeIsJudgedOnTheNextCombo_FailedItIsRetriedAtTheNinja_CompletedItIsSavedAndCounted()
	{
		using (Session s = new Session())
		{
			Story(s);
			Play(s);
			GameMaster gm = GameMasterX.Instance();
			RideTo(s, 40f);
			s.Run("tap challengeStartAcceptButton");
			Assert.True(gm.IsChallengeOn());
			// One flip fails the challenge and ends it.
			Flips(s, 1);
			Assert.False(gm.IsChallengeOn());
			RideTo(s, 50f);
			// Retrying brings the bike back to the ninja at x 40 and reopens the challenge panel.
			Assert.Contains("panels: challengeStartPanel", s.Run("tap retryChallengeButton"));
			Assert.Equal(40f, Find<Bicycle>().transform.position.x, 1);
			s.Run("tap challengeStartAcceptButton");
			Flips(s, 2);
			// The completion is logged with its attempt count, here 2.
			Assert.Contains("\"Challenge\":\"BackFlipChallenge\",\"Attempts\":\"2\"", s.Printed);
			Assert.Equal(1, GlobalGameOptions.GetNumCompletedChallenges(MAP_ID.BEACH));
			// Resetting restarts the level, and a completed challenge piece is not active again.
			s.Run("tap resetButton", "tap Not Yet", "wait 1.1");
			Assert.DoesNotContain(Host.AllLive<ChallengePiece>(), p => p.gameObject.activeSelf);
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void ADeclinedChallengeIsClosedUncountedAndTheNinjaDoesNotAskAgain()
	{
		using (Session s = new Session())
		{
			Story(s);
			Play(s);
			RideTo(s, 40f);
			Assert.Contains("panels: buttonTiltControlsPanel", s.Run("tap challengeStartDeclineButton"));
			Assert.False(GameMasterX.Instance().IsChallengeOn());
			// Riding away and back to the ninja does not reopen a declined challenge.
			RideTo(s, 30f);
			Assert.DoesNotContain("challengeStartPanel", RideTo(s, 40f));
			Assert.Equal(0, GlobalGameOptions.GetNumCompletedChallenges(MAP_ID.BEACH));
			Assert.Contains("Flurry: ChallengeDeclined", s.Printed);
		}
	}

	[Fact]
	public void ACrashFailsTheChallengeAndTheLastLifeEndsTheLevelWithoutResume()
	{
		using (Session s = new Session())
		{
			Story(s);
			Play(s);
			RideTo(s, 40f);
			s.Run("tap challengeStartAcceptButton");
			// A crash during the challenge fails it.
			Crash();
			Assert.False(GameMasterX.Instance().IsChallengeOn());
			s.Run("wait 3.1");
			Crash();
			s.Run("wait 3.1");
			Crash();
			// Three crashes end the level. The end panel offers only a restart (frame 0), and the
			// next-level button stays hidden.
			string end = s.Run("wait 3.1", "show");
			Assert.Contains("panels: endStoryPanel", end);
			Assert.Contains("endStoryRestartOrResumeButton[0]", end);
			Assert.False(Find<GuiManager>().endStoryNextLevelButton.renderer.enabled);
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void TheGhostRecorderOnAStoryLevelRecordsTheChallengeReferenceFromItsAcceptance()
	{
		using (Session s = new Session())
		{
			Story(s, GAME_MODE.GHOST_RECORDER);
			// In the ghost recorder on a story level, no start panel is shown and no star is
			// spawned, but the ninja still offers its challenge.
			string ninja = s.Run("wait 1.1") + RideTo(s, 40f);
			Assert.DoesNotContain("startStoryPanel", ninja);
			Assert.DoesNotContain("StarPiece", ninja);
			Assert.Contains("panels: challengeStartPanel", ninja);
			s.Run("tap challengeStartAcceptButton");
			Flips(s, 2);
			// Stop saves the recording as the challenge reference, including the combo that was
			// won.
			s.Run("tap Stop");
			Assert.Contains("lastComboStringWon 2x Back Flip", File.ReadAllText(Path.Combine(s.Dir, "GhostRuns", "ChallengeReference.txt")));
			Assert.Empty(Host.Exceptions);
		}
	}
}
