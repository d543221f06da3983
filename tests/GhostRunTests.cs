// The ghost-run jobs (../shared/JOBS.md J11, J18, J23; J22 and the rule of the kept run are in RunTests).
using System.IO;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>
/// Each test brings a Session to a point where a ghost run exists and checks its replay through the
/// printed panel and text lines, the GhostRun held by the GuiManager and the files under the
/// session's directory. The replays after a TimedRun must print its 3.0m Big Air combo again.
/// </summary>
public class GhostRunTests
{
	[Fact]
	public void J11_HighscoreReplayButtonIsOffUntilATimedRunIsSavedThenReplaysItAfterRestart()
	{
		using (Session s = new Session())
		{
			s.Start();
			Assert.Contains("LiteHighscoreReplayBtn (disabled)", s.Run("wait 2", "show"));
			// InGame and TimedRun finish one timed run; the second Start reopens the menu scene,
			// so the replay button's state is read again.
			s.InGame();
			s.TimedRun();
			s.Start();
			string menu = s.Run("wait 2", "show");
			Assert.Contains("LiteHighscoreReplayBtn", menu);
			Assert.DoesNotContain("LiteHighscoreReplayBtn (disabled)", menu);
			// The replay must play in PLAYBACK mode with the ghost controls panel and show the
			// saved combo.
			string replay = s.Run("tap LiteHighscoreReplayBtn", "wait 4");
			Assert.Equal(GAME_MODE.PLAYBACK, GameMasterX.Instance().GetGameMode());
			Assert.Contains("panels: ghostRunControlsPanel", replay);
			Assert.Contains("lastComboStringMessageText: 3.0m Big Air", replay);
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void J18_TheRunIsReplayedWithItsControls_ThenTheShippedDemosPlay()
	{
		using (Session s = new Session())
		{
			s.InGame();
			// The shipped demo must show the mini controls, the Demo label and a Table Top, which
			// the player's own replay below must not.
			string demo = s.Run("wait 1.1", "tap startTimedWatchDemoButton", "wait 5");
			Assert.Contains("panels: ghostRunMiniControlsPanel", demo);
			Assert.Contains("generalText: Demo", demo);
			Assert.Contains("Table Top", demo);
			Assert.Contains("panels: startTimedPanel", s.Run("tap ghostrunMiniStopButton"));
			// Stopping the demo must leave the score text empty.
			Assert.Equal("", Find<GuiManager>().scoreText.Text);

			s.TimedRun();
			string replay = s.Run("tap endTimedReplayButton", "wait 3");
			Assert.Contains("panels: ghostRunMiniControlsPanel", replay);
			Assert.Contains("lastComboStringMessageText: 3.0m Big Air", replay);
			Assert.DoesNotContain("Table Top", replay);
			GhostRun ghost = Find<GuiManager>().ghostRun;
			Vector3 at = ghost.ghost.transform.position;
			// Holding rewind for 0.5 s must move the ghost back along x while playback goes on.
			s.Run("press ghostrunMiniSpeedBackwardButton", "wait 0.5", "release");
			Assert.True(ghost.IsPlaying());
			Assert.True(ghost.ghost.transform.position.x < at.x);
			Assert.Contains("panels: endTimedPanel", s.Run("tap ghostrunMiniStopButton"));
			// Stopping returns to the end panel and hides the ghost object.
			Assert.False(ghost.ghost.activeSelf);
			// Restarting and declining the prompt lead to a new run, whose pause menu opens the
			// trick reference list.
			s.Run("tap endTimedRestartButton", "tap Not Yet");
			s.Run("tap startTimedLiteButton", "wait 4", "tap pauseButton", "tap pauseTrickRefButton");
			// The first list item plays its Back Flip reference ghost in the trick camera panel,
			// and after 8 s the list is shown again.
			string trick = s.Run("tap trickScrollList/ListItem(Clone)", "wait 2");
			Assert.Contains("panels: trickCameraPanel", trick);
			Assert.Contains("Back Flip", trick);
			Assert.True(Find<GuiManager>().trickReferenceGhost.IsPlaying());
			Assert.Contains("panels: trickListPanel", s.Run("wait 8"));
			Assert.Contains("trickCameraInstructionsText: [#ff4400ff]Barspin", s.Run("tap Barspin"));
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void J23_GhostRecorderRecordsStopsAndPlaysTheLatestBehindTheGate()
	{
		using (Session s = new Session())
		{
			s.InGame(GAME_MODE.GHOST_RECORDER);
			// In recorder mode, a Big Air of distance 3 is added and banked by hand between Record
			// and Stop, and Stop writes TrickReference.txt under GhostRuns.
			s.Run("wait 1.1", "tap Record Trick Ref", "wait 1");
			Find<BikeTrick>().AddDistanceTrickToCombo(BIKE_TRICK.BIGAIR, 3);
			Find<BikeTrick>().AwardCombo(true);
			s.Run("wait 1", "tap Stop", "wait 0.1");
			// Distance 3 is printed as 3.0m in the file's lastComboStringWon entry.
			Assert.Contains("lastComboStringWon 3.0m Big Air", File.ReadAllText(Path.Combine(s.Dir, "GhostRuns", "TrickReference.txt")));
			GhostRun ghost = Find<GuiManager>().ghostRun;
			// Play Latest replays it with the mini controls; 2 s later it has finished and no
			// panel is shown.
			Assert.Contains("panels: ghostRunMiniControlsPanel", s.Run("tap Play Latest", "wait 1"));
			Assert.True(ghost.IsPlaying());
			Assert.Contains("panels: none", s.Run("wait 2"));
			Assert.False(ghost.IsPlaying());
			Assert.Empty(Host.Exceptions);
		}
	}
}
