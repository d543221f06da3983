// The rules the menu jobs rest on: saved data (HashPrefs, options, reset), level unlocks, the rating prompt.
using System;
using MelraLia;
using UnityEngine;
using Xunit;
using static Session;

public class RuleTests
{
	[Fact]
	public void HashPrefsReachPlayerPrefsOnFlushAndAreReadBackAfterRestart()
	{
		using (Session s = new Session())
		{
			s.Start();
			HashPrefs.SetInt("k", 5);
			Assert.Equal(5, HashPrefs.GetInt("k"));
			// Before Flush the value exists only in HashPrefs, so PlayerPrefs must not have the
			// key yet.
			Assert.False(PlayerPrefs.HasKey("k"));
			HashPrefs.Flush();
			Assert.Equal(5, PlayerPrefs.GetInt("k", 0));
			// Start quits the running program and resets every static but keeps the prefs file, so
			// the 5 read next can only come from the flushed file.
			s.Start();
			Assert.Equal(5, HashPrefs.GetInt("k"));
		}
	}

	[Fact]
	public void OptionsSurviveASceneReload()
	{
		using (Session s = new Session())
		{
			s.Start();
			GlobalGameOptions.SetSoundState(false);
			GlobalGameOptions.SetMenuMusicState(MUSIC_OPTION.OFF);
			// Reloading the menu scene rebuilds its objects. PlayerPrefs reads 0 for SFX where a
			// missing key would give the default 1, which shows the sound option was written
			// through.
			Host.LoadScene((int)SCENES.MAIN_MENU);
			Assert.Equal(0, PlayerPrefs.GetInt("SFX", 1));
			Assert.False(GlobalGameOptions.GetSoundState());
			// One second after the reload the menu music has to stay silent, because its option is
			// off.
			s.Run("wait 1");
			Assert.False(Find<MenuMusic>().audio.isPlaying);
		}
	}

	[Fact]
	public void ResetDataRelocksProgressAndForgetsChoices()
	{
		using (Session s = new Session())
		{
			s.Start();
			s.Run("wait 2");
			GlobalGameOptions.SetLevelStoryComplete(MAP_ID.BEACH, true);
			GlobalGameOptions.SetLevelCompetitionPlacing(MAP_ID.PARK, 2);
			GlobalGameOptions.SetPlayerControlsType(PLAYER_CONTROLS_TYPE.STICK);
			Scoreboard.instance.MarkAchievement(ACHIEVEMENT.POGO);
			Scoreboard.instance.UpdateTimedScores(GAME_MODE.TIMED, GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL, 500);
			// Reset is reached through the more menu and needs a confirm tap. Afterwards the
			// stored progress, choices and achievements are cleared and the main menu panel is the
			// only one open.
			s.Run("tap moreButton", "tap resetDataButton", "tap resetDataConfirmButton");
			// The scores stay with the saved run they replay.
			Assert.Equal(500, Scoreboard.instance.GetTimedScores(GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL)[0]);
			Assert.False(GlobalGameOptions.IsLevelStoryComplete(MAP_ID.BEACH));
			Assert.Equal(0, GlobalGameOptions.GetLevelCompetitionPlacing(GAME_DIFFICULTY.NORMAL, MAP_ID.PARK));
			Assert.Equal(PLAYER_CONTROLS_TYPE.NONE, GlobalGameOptions.GetPlayerControlsType());
			// Reset also leaves the difficulty unconfigured, so the player is asked again.
			Assert.False(GlobalGameOptions.HasConfiguredDifficulty());
			Assert.False(Scoreboard.instance.IsAchievementDone(ACHIEVEMENT.POGO));
			Assert.Equal(new[] { "mainMenuPanel" }, EZHost.Panels());
		}
	}

	[Fact]
	public void LevelsUnlockByStoryThenByCompetitionMedals()
	{
		using (Session s = new Session())
		{
			s.Start();
			GAME_DIFFICULTY n = GAME_DIFFICULTY.NORMAL;
			// On fresh data only the first story level is open, and timed mode on Beach stays
			// closed until Beach's story is done.
			Assert.True(GlobalGameOptions.IsLevelUnlocked(GAME_MODE.STORY, n, MAP_ID.BEACH));
			Assert.False(GlobalGameOptions.IsLevelUnlocked(GAME_MODE.STORY, n, MAP_ID.PARK));
			Assert.False(GlobalGameOptions.IsLevelUnlocked(GAME_MODE.TIMED, n, MAP_ID.BEACH));
			// Finishing Beach's story opens the next story level and free ride on Beach, but not
			// competition there.
			GlobalGameOptions.SetLevelStoryComplete(MAP_ID.BEACH, true);
			Assert.True(GlobalGameOptions.IsLevelUnlocked(GAME_MODE.STORY, n, MAP_ID.PARK));
			Assert.True(GlobalGameOptions.IsLevelUnlocked(GAME_MODE.FREERIDE, n, MAP_ID.BEACH));
			Assert.False(GlobalGameOptions.IsLevelUnlocked(GAME_MODE.COMPETITION, n, MAP_ID.BEACH));
			// Each pass checks that BEACH2 is still locked and only then gives one map a third
			// place, so BEACH2 opens only once every map from BEACH to BMXGAMES has a placing of
			// 3.
			for (MAP_ID m = MAP_ID.BEACH; m <= MAP_ID.BMXGAMES; m++)
			{
				Assert.False(GlobalGameOptions.IsLevelUnlocked(n, MAP_ID.BEACH2));
				GlobalGameOptions.SetLevelCompetitionPlacing(m, 3);
			}
			Assert.True(GlobalGameOptions.IsLevelUnlocked(n, MAP_ID.BEACH2));
			// Placings on the first set of maps open only BEACH2, and they count only for the
			// difficulty they were won on.
			Assert.False(GlobalGameOptions.IsLevelUnlocked(n, MAP_ID.BEACH3));
			Assert.False(GlobalGameOptions.IsLevelUnlocked(GAME_DIFFICULTY.EASY, MAP_ID.BEACH2));
		}
	}

	[Fact]
	public void RatePromptWaitsAfterRemindLaterAndNeverComesAfterDontAskAgain()
	{
		using (Session s = new Session())
		{
			// Three starts, each given two seconds, bring up the rating prompt, which the next tap
			// answers with remind-me-later.
			for (int i = 0; i < 3; i++)
			{
				s.Start();
				s.Run("wait 2");
			}
			s.Run("tap remindMeLaterBtn");
			s.Start();
			// Just after remind-later, a new start shows no prompt.
			Assert.DoesNotContain("askToRatePanel", s.Run("wait 1"));
			// Moving the last-asked date back three days makes the prompt due again, and this time
			// it is answered with don't-ask-again.
			AskedDaysAgo(3);
			s.Start();
			Assert.Contains("panels: askToRatePanel", s.Run("wait 2", "tap dontAskAgainBtn"));
			AskedDaysAgo(3);
			s.Start();
			// After don't-ask-again the prompt stays hidden, even though the date is moved back
			// again.
			Assert.DoesNotContain("askToRatePanel", s.Run("wait 1"));
		}
	}

	/// <summary>
	/// Stores the last-asked date as separate year, month and day ints and flushes them so the next
	/// Start reads them from the prefs file. AddDays rolls over months and years, so the three
	/// fields always form a real date.
	/// </summary>
	static void AskedDaysAgo(int days)
	{
		DateTime d = DateTime.Now.AddDays(-days);
		HashPrefs.SetInt("RTA_CVLastAskedYear", d.Year);
		HashPrefs.SetInt("RTA_CVLastAskedMonth", d.Month);
		HashPrefs.SetInt("RTA_CVLastAskedDay", d.Day);
		HashPrefs.Flush();
	}
}
