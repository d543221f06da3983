// The ghost-run jobs (../shared/JOBS.md J11, J18, J23; J22 is in RunTests), then the rules of the saved runs.
using System.IO;
using UnityEngine;
using Xunit;

public class GhostRunTests
{
	static T Find<T>() where T : Object
	{
		return (T)Object.FindObjectOfType(typeof(T));
	}

	// The program started, Play → normal → stick, in the in-game scene with that mode and 2 s runs.
	static void InGame(Session s, GAME_MODE mode = GAME_MODE.NULL)
	{
		s.Start();
		s.Run("wait 2", "tap playButton", "tap chooseNormalDifficultyButton", "tap controlsMenuStickControlsButton");
		GlobalGameOptions.dbgDoOverrideGameMode = mode;
		GlobalGameOptions.dbgGameLength = 2;
		GlobalGameOptions.hasShownButtonRef = true;
	}

	static void Combo()
	{
		Find<BikeTrick>().AddDistanceTrickToCombo(BIKE_TRICK.BIGAIR, 3);
		Find<BikeTrick>().AwardCombo(true);
	}

	// A timed run pedalling on the stick, with a big air, from its start screen to its end screen.
	static void TimedRun(Session s)
	{
		s.Run("wait 1.1", "tap startTimedLiteButton", "wait 3.2", "touch 100 300", "drag 300 300", "wait 1");
		Combo();
		s.Run("lift", "wait 4", "tap achievementListInGameContinueButton");
	}

	[Fact]
	public void J11_HighscoreReplayButtonIsOffUntilATimedRunIsSavedThenReplaysItAfterRestart()
	{
		using (Session s = new Session())
		{
			s.Start();
			Assert.Contains("LiteHighscoreReplayBtn (disabled)", s.Run("wait 2", "show"));
			InGame(s);
			TimedRun(s);
			s.Start();
			string menu = s.Run("wait 2", "show");
			Assert.Contains("LiteHighscoreReplayBtn", menu);
			Assert.DoesNotContain("LiteHighscoreReplayBtn (disabled)", menu);
			string replay = s.Run("tap LiteHighscoreReplayBtn", "wait 4");
			Assert.Equal(GAME_MODE.PLAYBACK, GameMasterX.Instance().GetGameMode());
			Assert.Contains("panels: ghostRunControlsPanel", replay);
			Assert.Contains("lastComboStringMessageText: 3.0m Big Air", replay);
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void J18_ReplayLatestShowsTheRunAgainAndItsControlsRewindAndStop()
	{
		using (Session s = new Session())
		{
			InGame(s);
			TimedRun(s);
			string replay = s.Run("tap endTimedReplayButton", "wait 3");
			Assert.Contains("panels: ghostRunMiniControlsPanel", replay);
			Assert.Contains("lastComboStringMessageText: 3.0m Big Air", replay);
			GhostRun ghost = Find<GuiManager>().ghostRun;
			Vector3 at = ghost.ghost.transform.position;
			s.Run("press ghostrunMiniSpeedBackwardButton", "wait 0.5", "release");
			Assert.True(ghost.IsPlaying());
			Assert.True(ghost.ghost.transform.position.x < at.x);
			Assert.Contains("panels: endTimedPanel", s.Run("tap ghostrunMiniStopButton"));
			Assert.False(ghost.ghost.activeSelf);
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void J18_WatchDemoAndATrickListEntryPlayTheShippedRuns()
	{
		using (Session s = new Session())
		{
			InGame(s);
			string demo = s.Run("wait 1.1", "tap startTimedWatchDemoButton", "wait 3");
			Assert.Contains("panels: ghostRunMiniControlsPanel", demo);
			Assert.Contains("generalText: Demo", demo);
			Assert.Contains("Table Top", demo);
			Assert.Contains("panels: startTimedPanel", s.Run("tap ghostrunMiniStopButton"));
			s.Run("tap startTimedLiteButton", "wait 4", "tap pauseButton", "tap pauseTrickRefButton");
			string trick = s.Run("tap trickScrollList/ListItem(Clone)", "wait 2");
			Assert.Contains("panels: trickCameraPanel", trick);
			Assert.Contains("Back Flip", trick);
			Assert.True(Find<GuiManager>().trickReferenceGhost.IsPlaying());
			Assert.Contains("panels: trickListPanel", s.Run("wait 8"));
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void J23_GhostRecorderRecordsStopsAndPlaysTheLatestBehindTheGate()
	{
		using (Session s = new Session())
		{
			InGame(s, GAME_MODE.GHOST_RECORDER);
			s.Run("wait 1.1", "tap Record Trick Ref", "wait 1");
			Combo();
			s.Run("wait 1", "tap Stop", "wait 0.1");
			Assert.Contains("lastComboStringWon 3.0m Big Air", File.ReadAllText(Path.Combine(s.Dir, "GhostRuns", "TrickReference.txt")));
			GhostRun ghost = Find<GuiManager>().ghostRun;
			Assert.Contains("panels: ghostRunMiniControlsPanel", s.Run("tap Play Latest", "wait 1"));
			Assert.True(ghost.IsPlaying());
			Assert.Contains("panels: none", s.Run("wait 2"));
			Assert.False(ghost.IsPlaying());
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void ARunIsKeptForItsModeDifficultyAndMapWithItsScore()
	{
		using (Session s = new Session())
		{
			InGame(s);
			TimedRun(s);
			int score = Find<BikeTrick>().GetTotalScore();
			Assert.True(GhostRun.HasExistingGhostRunForLevel(GAME_MODE.TIMED, GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL, -1));
			Assert.True(GhostRun.HasExistingGhostRunForLevel(GAME_MODE.TIMED, GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL, score));
			Assert.False(GhostRun.HasExistingGhostRunForLevel(GAME_MODE.TIMED, GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL, score + 1));
			Assert.False(GhostRun.HasExistingGhostRunForLevel(GAME_MODE.TIMED, GAME_DIFFICULTY.EASY, MAP_ID.SCHOOL, -1));
			Assert.False(GhostRun.HasExistingGhostRunForLevel(GAME_MODE.COMPETITION, GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL, -1));
			Assert.False(GhostRun.HasExistingGhostRunForLevel(GAME_MODE.TIMED, GAME_DIFFICULTY.NORMAL, MAP_ID.BEACH, -1));
			Assert.Contains("3.0m Big Air", File.ReadAllText(Path.Combine(s.Dir, "GhostRuns", "TIMED_NORMAL_SCHOOL.txt")));
		}
	}
}
