// One test a job of the in-game scene (../shared/JOBS.md J13, J17, J19, J20, J22, J24-J27), then the rules the runs
// rest on. Full-edition modes start behind the edition gate (Session.InGame).
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

public class RunTests
{
	[Fact]
	public void J13_TimedRunEndsWithTheNewScoreAmongTheTopFiveKeptAfterRestart()
	{
		using (Session s = new Session())
		{
			// Asking for the controls reference makes its two panels appear after the start tap,
			// and both must be tapped through.
			s.InGame(controlsReference: true);
			// The start screen is printed about a second after the scene starts.
			string start = s.Run("wait 1.1");
			Assert.Contains("panels: startTimedPanel\nstartTimedTitleText: School", start);
			Assert.Contains("startTimedPanel: startTimedLiteButton, startTimedWatchDemoButton", s.Run("show"));
			s.Run("tap startTimedLiteButton", "tap controlsReferenceStandardStickContinueButton");
			string go = s.Run("tap controlsReferenceDetailsContinueButton", "wait 3.5");
			// After the controls reference, 3.5 seconds covers the "Go in 3" countdown, and the
			// timer then starts printing.
			Assert.Contains("panels: buttonTiltControlsPanel\ngeneralText: Go in 3", go);
			Assert.Contains("timeMessageText: 00:0", go);
			// A big air of 3 added to the combo and awarded by hand gives the run a nonzero score,
			// kept as first.
			Find<BikeTrick>().AddDistanceTrickToCombo(BIKE_TRICK.BIGAIR, 3);
			Find<BikeTrick>().AwardCombo(true);
			int first = Find<BikeTrick>().GetTotalScore();
			// With the two-second run length set by InGame, five more seconds reach the end
			// screen.
			string end = s.Run("wait 5");
			Assert.Contains("panels: endTimedPanel", end);
			// Panel texts are printed with escaped tabs and newlines, hence the doubled
			// backslashes. Scores use N0 grouping, and empty slots show 0.
			Assert.Contains(string.Format("endTimedScoreTopListText: \\t1.\\t{0:N0}\\n\\t2.\\t0\\n", first), end);
			Assert.Contains(string.Format("endTimedScoreTopListNewScoreText: \\t1.\\t{0:N0}\\n", first), end);
			Assert.Equal(first, PlayGameServices.Scores["CgkIpp_Z0v8dEAIQDw"]);

			// Restarting shows the house interstitial, which Not Yet dismisses before the next
			// run.
			s.Run("tap endTimedRestartButton", "tap Not Yet");
			// A big air of 6 gives a higher score than the first run's 3, so the new run takes
			// first place and pushes the old score to second.
			end = s.TimedRun(6);
			int second = Find<BikeTrick>().GetTotalScore();
			Assert.True(second > first);
			Assert.Contains(string.Format("endTimedScoreTopListText: \\t1.\\t{0:N0}\\n\\t2.\\t{1:N0}\\n\\t3.\\t0", second, first), end);

			Assert.Empty(Host.Exceptions);
			s.Start();
			// After a restart the top five is read back from saved data: both runs, highest first,
			// then three empty slots.
			Assert.Equal(new object[] { second, first, 0, 0, 0 }, Scoreboard.instance.GetTimedScores(GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL).ToArray());
		}
	}

	[Fact]
	public void J17_PauseMenuStopsTheRunAndOffersItsMenusThenQuitsToTheMainMenu()
	{
		using (Session s = new Session())
		{
			// A 30-second run cannot time out while the pause menus are visited.
			s.InGame(runLength: 30);
			s.Run("wait 1.1", "tap startTimedLiteButton", "wait 4");
			string pause = s.Run("tap pauseButton");
			Assert.Contains("panels: pausePanel", pause);
			// Time.time is captured while paused. Two seconds of waiting must leave it unchanged
			// and print no timer text.
			float time = Time.time;
			Assert.DoesNotContain("timeMessageText", s.Run("wait 2"));
			Assert.Equal(time, Time.time);
			Assert.Contains("panels: trickListPanel", s.Run("tap pauseTrickRefButton"));
			Assert.Contains("panels: pausePanel", s.Run("tap trickListBackButton"));
			Assert.Contains("achievementListPausedTallyText: [#ff0044ff]14 Achievements Remaining", s.Run("tap pauseAchievementsRefButton"));
			Assert.Contains("panels: pausePanel", s.Run("tap achievementListPausedBackButton"));
			// The controls reference shows two panels in turn, and leaving the second one returns
			// to the pause panel.
			Assert.Contains("panels: controlsReferenceStandardStickPanel", s.Run("tap pauseControlsRefButton"));
			s.Run("tap controlsReferenceStandardStickContinueButton");
			Assert.Contains("panels: pausePanel", s.Run("tap controlsReferenceDetailsContinueButton"));
			Assert.Contains("panels: minimapPanel", s.Run("tap pauseMiniMapButton"));
			Assert.Contains("panels: pausePanel", s.Run("tap minimapBackButton"));
			Assert.Contains("panels: optionMenuPanel", s.Run("tap pauseOptionsButton"));
			s.Run("tap optionMenuBackButton");
			Assert.Contains("panels: buttonTiltControlsPanel", s.Run("tap pauseResumeButton"));
			// Resuming restores the normal time scale of 1.
			Assert.Equal(1f, Time.timeScale);
			// The end-game button ends the run, and four seconds later the end screen is up.
			// Quitting from there goes through the interstitial before the main menu scene loads.
			s.Run("tap endGameButton", "wait 4");
			Assert.Contains("scene: MAIN_MENU", s.Run("tap endTimedQuitButton", "tap Not Yet", "wait 2"));
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void J19_CompetitionRunIsJudgedAndTheScoreboardRevealed()
	{
		using (Session s = new Session())
		{
			// The competition mode and Beach map reach the scene through the debug overrides that
			// InGame sets.
			s.InGame(GAME_MODE.COMPETITION, MAP_ID.BEACH);
			Assert.Contains("startCompetitionTitleText: Beach Competition", s.Run("wait 1.1"));
			string run = s.Run("tap startCompetitionRunButton", "wait 4");
			Find<BikeTrick>().AddDistanceTrickToCombo(BIKE_TRICK.BIGAIR, 3f);
			run += s.Run("wait 5");
			// The combo still open when the time runs out is in the score shown, revealed and saved.
			string judged = run.Split('\n').Last(l => l.StartsWith("competitionScoreFinalMessageText")).Split(' ')[1];
			Assert.NotEqual("0.00", judged);
			Assert.Contains("lastTrickStringMessageText: Score: " + judged, run);
			Assert.True(GhostRun.HasExistingGhostRunForLevel(GAME_MODE.COMPETITION, GAME_DIFFICULTY.NORMAL, MAP_ID.BEACH, float.Parse(judged)));
			Assert.Contains("generalText: [#44ff88ff]Run 1\\n[#ffffffff]Go in 3", run);
			Assert.Contains("panels: endCompetitionRunPanel\ncompetitionRunMessageText: Run 1 Scores", run);
			// Two continue taps go from the run's scores to the scoreboard, where the player's
			// score appears in the highlight colour followed by an escaped newline.
			string board = s.Run("tap endCompetitionRunContinueButton", "tap endCompetitionRunContinueButton");
			Assert.Contains("[#ff4400ff]" + judged + "\\n", board);
			Assert.Contains("competitorNamesMessageText: ", board);
			// Splitting the names text on its literal "\n" sequences, with empty entries dropped,
			// gives five competitor names.
			Assert.Equal(5, board.Split('\n').Last(l => l.StartsWith("competitorNamesMessageText")).Split(new[] { "\\n" }, System.StringSplitOptions.RemoveEmptyEntries).Length);
			// A third continue starts the second run with its own countdown.
			Assert.Contains("generalText: [#44ff88ff]Run 2", s.Run("tap endCompetitionRunContinueButton"));
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void J20_FreeRideHasNoTimerAndACrashEndsTheRunWithItsStatistics()
	{
		using (Session s = new Session())
		{
			s.InGame(GAME_MODE.FREERIDE, MAP_ID.BEACH);
			Assert.Contains("startFreerideTitleText: Beach - Free Ride", s.Run("wait 1.1"));
			string ride = s.Run("tap startFreerideButton", "wait 5");
			// Five seconds into a free ride no timer text has been printed and the game is still
			// on.
			Assert.DoesNotContain("timeMessageText", ride);
			Assert.True(GameMasterX.Instance().IsGameOn());
			// No tricks were done, so the pause and end statistics both show a total of 0.
			Assert.Contains("pauseInformationText: \\nTotal Tricks: 0", s.Run("tap pauseButton"));
			s.Run("tap pauseResumeButton");
			string end = s.Run("tap endGameButton", "wait 4");
			Assert.Contains("panels: endFreeridePanel\nendFreerideText: \\nTotal Tricks: 0", end);
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void J22_HighscoreReplayPlaysTheSavedTimedRunThenTheEndPlaybackScreen()
	{
		using (Session s = new Session())
		{
			s.InGame();
			// A finished timed run saves its ghost for timed, normal and School.
			s.TimedRun();
			Assert.True(GhostRun.HasExistingGhostRunForLevel(GAME_MODE.TIMED, GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL, -1));
			// The replay button switches the game master to playback mode with the ghost controls
			// panel.
			string replay = s.Run("tap endTimedPlayLiteHighscoreReplay", "wait 1");
			Assert.Equal(GAME_MODE.PLAYBACK, GameMasterX.Instance().GetGameMode());
			Assert.Contains("panels: ghostRunControlsPanel", replay);
			Assert.Contains("Facebook: POST me/photos", s.Run("wait 1", "tap ghostrunScreenShotButton", "wait 0.1", "tap screenshotShowFacebookComposerButton", "tap screenshotSendToFacebookButton", "tap screenshotCancelScreenshotButton"));
			// Waiting twelve seconds lets the replay play out to its end panel.
			Assert.Contains("panels: endPlaybackPanel", s.Run("wait 12"));
			Assert.Contains("scene: MAIN_MENU", s.Run("tap endPlaybackQuitButton", "tap Not Yet", "wait 1"));
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void J24_NoneModeShowsTheLevelButNeverStartsNorTakesInput()
	{
		using (Session s = new Session())
		{
			s.InGame();
			// Nothing reaches GAME_MODE.NULL through the options, so the test puts the master in the scene.
			new GameObject("GameMaster").AddComponent<GameMasterNone>();
			// After five seconds the level has been built, but no panel has opened and the game
			// neither starts nor accepts input.
			string shown = s.Run("wait 5");
			Assert.Contains("shown: School(Clone)", shown);
			Assert.Empty(EZHost.Panels());
			Assert.False(GameMasterX.Instance().IsGameOn());
			Assert.False(GameMasterX.Instance().CanAcceptPlayerInput());
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void J25_BannerOnTheEndScreenAndTheHouseInterstitialOnRestart()
	{
		using (Session s = new Session())
		{
			s.InGame();
			string end = s.TimedRun();
			// The end screen of a timed run prints the banner request.
			Assert.Contains("MoPub: banner", end);
			// Restarting opens the interstitial with its two buttons and pauses the game until it
			// is answered.
			Assert.Contains("interstitialAdPanel: Buy Now, Not Yet", s.Run("tap endTimedRestartButton", "show"));
			Assert.True(GameMasterX.Instance().IsPaused());
			// Buy Now opens the full-version URL and continues to the timed start panel, unpaused.
			string buy = s.Run("tap Buy Now");
			Assert.Contains("OpenURL: " + Constants.GetBuyFullVersionURL(), buy);
			Assert.Contains("panels: startTimedPanel", buy);
			Assert.False(GameMasterX.Instance().IsPaused());
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void J26_TheRunIsLoggedToAnalytics()
	{
		using (Session s = new Session())
		{
			s.InGame();
			// One timed run logs the level load, the opening of the timed session and the run's
			// end. Quitting logs the session's close.
			string run = s.TimedRun();
			Assert.Contains("Flurry: LoadLevel", run);
			Assert.Contains("Flurry: TimedSession", run);
			Assert.Contains("Flurry: EndTimedRun", run);
			Assert.Contains("Flurry: end TimedSession", s.Run("tap endTimedQuitButton", "tap Not Yet", "wait 1"));
		}
	}

	[Fact]
	public void J27_AchievementEarnedInPlayIsShownAtTheEndSavedListedAndSent()
	{
		using (Session s = new Session())
		{
			s.InGame();
			// A big air of 21 earns HIGH_JUMPER, which is shown in the in-game achievement list
			// before the end panel and sent under that key.
			string end = s.TimedRun(21);
			Assert.Contains("panels: achievementListInGamePanel", end);
			Assert.Contains("achievementListInGameTallyText: [#44ff00ff]Achievement Earned!", end);
			Assert.Contains("panels: endTimedPanel", end);
			Assert.Contains("CgkIpp_Z0v8dEAIQAQ", PlayGameServices.Achievements);
			// A tally message with a null first argument still prints its text.
			Find<Announcer>().tallyTextQueue.AddMessage(null, "Text only", 1000);
			Assert.Contains("Text only", s.Run("wait 0.1"));
			Assert.Empty(Host.Exceptions);
			// After a restart the achievement is read back from saved data.
			s.Start();
			Assert.True(Scoreboard.instance.IsAchievementDone(ACHIEVEMENT.HIGH_JUMPER));
		}
	}

	[Fact]
	public void TheLastLifeLostEndsTheTimedRunBeforeItsTime()
	{
		using (Session s = new Session())
		{
			// A 60-second run cannot time out, so only the crashes can end it.
			s.InGame(runLength: 60);
			s.Run("wait 1.1", "tap startTimedLiteButton", "wait 4");
			Crash();
			// The 3.1-second wait after each crash gives the bike time to come back before the
			// next crash.
			s.Run("wait 3.1");
			Crash();
			s.Run("wait 3.1");
			Crash();
			// The third crash ends the game at once.
			Assert.False(GameMasterX.Instance().IsGameOn());
			// The achievement list comes first, and its continue button leads to the end panel.
			Assert.Contains("panels: endTimedPanel", s.Run("wait 4", "tap achievementListInGameContinueButton"));
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void CompetitionRoundsGoOneTwoThreeThenThePodium()
	{
		using (Session s = new Session())
		{
			// Each run lasts one second, so eight seconds covers the countdown, the run and the
			// judging.
			s.InGame(GAME_MODE.COMPETITION, MAP_ID.BEACH, 1);
			s.Run("wait 1.1", "tap startCompetitionRunButton", "wait 8");
			string rounds = "";
			for (int i = 0; i < 3; i++)
				rounds += s.Run("tap endCompetitionRunContinueButton", "tap endCompetitionRunContinueButton", "tap endCompetitionRunContinueButton", "wait 8");
			Assert.Contains("Run 2\\n[#ffffffff]Go in 3", rounds);
			Assert.Contains("competitionRunMessageText: Run 3 Scores", rounds);
			Assert.Contains("panels: endCompetitionPodiumPanel", rounds);
			Assert.Contains("shown: endCompetitionPodiumNoMedal", rounds);
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void TrickAchievementsNeedTheirThresholdAndABankedCombo()
	{
		using (Session s = new Session())
		{
			s.InGame(runLength: 60);
			s.Run("wait 1.1", "tap startTimedLiteButton", "wait 4");
			GameMaster gm = GameMasterX.Instance();
			// A big air of 19.9 stays below HIGH_JUMPER's threshold, and the checks that follow
			// show it is not earned.
			gm.OnTrickPerformed(BIKE_TRICK.BIGAIR, BIKE_TRICK_FAMILY.AMPLITUDE, 19.9f, 100, 1);
			// Trick counts are given as the last argument. LONG_MANUAL is still unearned before
			// the combo is banked, so the combo achievements are decided only when OnComboAwarded
			// runs.
			gm.OnTrickPerformed(BIKE_TRICK.FAKIEMANUAL, BIKE_TRICK_FAMILY.MANUAL, 10f, 100, 9);
			gm.OnTrickPerformed(BIKE_TRICK.FEEBLEGRIND, BIKE_TRICK_FAMILY.FEEBLEGRIND, 10f, 100, 10);
			gm.OnTrickPerformed(BIKE_TRICK.BACKFLIP, BIKE_TRICK_FAMILY.BACKFLIP, 2f, 100, 20);
			Assert.False(Scoreboard.instance.IsAchievementDone(ACHIEVEMENT.LONG_MANUAL));
			gm.OnComboAwarded();
			Assert.False(Scoreboard.instance.IsAchievementDone(ACHIEVEMENT.HIGH_JUMPER));
			foreach (ACHIEVEMENT a in new[] { ACHIEVEMENT.LONG_MANUAL, ACHIEVEMENT.LONG_GRIND, ACHIEVEMENT.DOUBLE_BACKFLIP, ACHIEVEMENT.BIG_COMBO_1, ACHIEVEMENT.BIG_COMBO_2 })
				Assert.True(Scoreboard.instance.IsAchievementDone(a));
			// The pogo is followed by a crash before the combo is awarded, so the later award does
			// not earn POGO.
			gm.OnTrickPerformed(BIKE_TRICK.POGO, BIKE_TRICK_FAMILY.POGO, 5f, 100, 1);
			Crash();
			gm.OnComboAwarded();
			Assert.False(Scoreboard.instance.IsAchievementDone(ACHIEVEMENT.POGO));
		}
	}

	[Fact]
	public void TheNewScoreIsPlacedAmongTheTopFiveAndTheLowestDrops()
	{
		using (Session s = new Session())
		{
			s.InGame();
			// Five saved scores fill the top list before the run.
			foreach (int score in new[] { 500, 400, 200, 100, 50 })
				Scoreboard.instance.UpdateTimedScores(GAME_MODE.TIMED, GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL, score);
			// The default big air of 3 scores 300 (100 per metre, as 2999 giving 299900 shows).
			// That places it third, pushes 200 and 100 down, and drops 50.
			string end = s.TimedRun();
			Assert.Contains("endTimedScoreTopListText: \\t1.\\t500\\n\\t2.\\t400\\n\\t3.\\t300\\n\\t4.\\t200\\n\\t5.\\t100\\n", end);
			// The new-score text keeps blank lines for the places above it, so 300 lines up with
			// third place.
			Assert.Contains("endTimedScoreTopListNewScoreText: \\n\\n\\t3.\\t300\\n", end);
		}
	}

	[Fact]
	public void BigScoreAchievementsAt100kAnd300k_TheRunIsKeptForItsModeDifficultyAndMapUntilBeaten()
	{
		using (Session s = new Session())
		{
			s.InGame();
			// A big air of 2999 scores 299900, which passes 100k but not 300k.
			s.TimedRun(2999);
			Assert.True(Scoreboard.instance.IsAchievementDone(ACHIEVEMENT.TIMED_BIG_SCORE_1));
			Assert.False(Scoreboard.instance.IsAchievementDone(ACHIEVEMENT.TIMED_BIG_SCORE_2));
			// The ghost check passes for 299900 and fails for 299901, one point above the saved
			// score.
			Assert.True(GhostRun.HasExistingGhostRunForLevel(GAME_MODE.TIMED, GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL, 299900));
			Assert.False(GhostRun.HasExistingGhostRunForLevel(GAME_MODE.TIMED, GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL, 299901));
			// The saved ghost belongs to timed, normal and School only. Another difficulty, mode
			// or map finds none.
			Assert.False(GhostRun.HasExistingGhostRunForLevel(GAME_MODE.TIMED, GAME_DIFFICULTY.EASY, MAP_ID.SCHOOL, -1));
			Assert.False(GhostRun.HasExistingGhostRunForLevel(GAME_MODE.COMPETITION, GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL, -1));
			Assert.False(GhostRun.HasExistingGhostRunForLevel(GAME_MODE.TIMED, GAME_DIFFICULTY.NORMAL, MAP_ID.BEACH, -1));
			// The ghost file is named after mode, difficulty and map and records the trick with
			// its distance.
			Assert.Contains("2999.0m Big Air", File.ReadAllText(Path.Combine(s.Dir, "GhostRuns", "TIMED_NORMAL_SCHOOL.txt")));
			s.Run("tap endTimedRestartButton", "tap Not Yet");
			// A big air of 3000 scores exactly 300000, which earns the second big-score
			// achievement and replaces the kept ghost.
			s.TimedRun(3000);
			Assert.True(Scoreboard.instance.IsAchievementDone(ACHIEVEMENT.TIMED_BIG_SCORE_2));
			Assert.False(Scoreboard.instance.IsAchievementDone(ACHIEVEMENT.TIMED_BIG_SCORE_3));
			Assert.True(GhostRun.HasExistingGhostRunForLevel(GAME_MODE.TIMED, GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL, 300000));
			s.Run("tap endTimedRestartButton");
			// A one-metre run scores 100, so the 300000 ghost stays in place.
			s.TimedRun(1);
			Assert.True(GhostRun.HasExistingGhostRunForLevel(GAME_MODE.TIMED, GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL, 300000));
		}
	}
}
