// One test a job of the menu scene (../shared/JOBS.md J1-J12; J11 is in GhostRunTests), through example's scenes and the game's own code.
using System.Linq;
using MelraLia;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>
/// Each test starts a fresh Session, reaches the main menu by Start and a short wait, then taps
/// buttons by object name through Run and checks the printed panel and text lines, values read back
/// through GlobalGameOptions and HashPrefs, and the addresses in Host.OpenedUrls. Calling Start
/// again within one session reopens the menu scene, which the tests use to check that saved
/// settings and launch counts outlast a restart.
/// </summary>
public class MenuTests
{
	/// <summary>
	/// The first live object with exactly this name; First throws when none matches.
	/// </summary>
	static GameObject Named(string name)
	{
		return Host.AllLive<GameObject>().First(g => g.name == name);
	}

	[Fact]
	public void J1_StartShowsSplashThenMainMenuWithMusicAndVersion()
	{
		using (Session s = new Session())
		{
			// A malformed size after --screen must make the program's entry point return 2.
			Assert.Equal(2, typeof(Player).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "--screen", "10xab" } }));
			// A 960x640 screen must pick the splash prefab named for that size.
			s.Start(960, 640);
			s.Run("wait 2");
			Assert.Contains("shown: SplashScreen-960x640(Clone)\n", s.Printed);
			Assert.Contains("panels: mainMenuPanel\nVersionText: v1.0", s.Printed);
			Assert.True(Find<MenuMusic>().audio.isPlaying);
			// The first launch counts as 1 over all versions.
			Assert.Equal(1, RateThisApp.GetAllVersionsNumLaunches());
			// A text of another font at the scene's root is reported and the sizing goes on.
			new GameObject("rootText").AddComponent<SpriteText>().font = new TextAsset("") { name = "Other_txt" };
			UniversalSpriteTextSizer.instance.SizeSpriteTexts();
		}
	}

	[Fact]
	public void J2_PlayAsksDifficultyAndControlsThenLoadsTimedRunOnSchool()
	{
		using (Session s = new Session())
		{
			s.Start();
			Assert.Contains("panels: chooseDifficultyPanel", s.Run("wait 2", "tap playButton"));
			Assert.Contains("panels: controlsPanel", s.Run("tap chooseNormalDifficultyButton"));
			// Choosing stick controls loads the in-game scene at once, set up as a timed School
			// run at normal difficulty.
			Assert.Contains("scene: IN_GAME", s.Run("tap controlsMenuStickControlsButton"));
			Assert.Equal(GAME_MODE.TIMED, GlobalGameOptions.GetGameMode());
			Assert.Equal(MAP_ID.SCHOOL, GlobalGameOptions.GetSelectedMapId());
			Assert.Equal(GAME_DIFFICULTY.NORMAL, GlobalGameOptions.GetGameDifficulty());
			Assert.Equal(PLAYER_CONTROLS_TYPE.STICK, GlobalGameOptions.GetPlayerControlsType());
		}
	}

	[Fact]
	public void J3_OptionsAndTiltCalibrationAreSavedAndReadBackAfterRestart()
	{
		using (Session s = new Session())
		{
			s.Start();
			// Switches SFX, music, blood and extra help once each, then picks slide controls,
			// which leads into tilt calibration.
			s.Run("wait 2", "tap optionsButton", "tap optionMenuSfxButton", "tap optionMenuMusicButton",
				"tap optionMenuBloodButton", "tap optionMenuShowExtraHelpButton", "tap optionMenuControlsButton",
				"tap controlsMenuSlideControlsButton", "tap controlsTiltOrientationContinueButton");
			// Calibration holds level, then each side, for 1.5 s each before reporting that it is
			// done.
			string calibration = s.Run("tilt 0", "wait 1.5", "tilt -0.5", "wait 1.5", "tilt 0.5", "wait 1.5");
			Assert.Contains("Tilt detection completed.", calibration);
			Assert.Contains("panels: optionMenuPanel", s.Run("tap controlsTiltOrientationAcceptButton"));
			Assert.False(Find<MenuMusic>().audio.isPlaying);
			// After the restart each switched option shows [1], music stays silent, controls are
			// sliding and the calibrated axis is X.
			s.Start();
			string options = s.Run("wait 2", "tap optionsButton", "show");
			Assert.Contains("optionMenuMusicButton[1], optionMenuSfxButton[1], optionMenuShowExtraHelpButton[1], optionMenuBloodButton[1]", options);
			Assert.False(Find<MenuMusic>().audio.isPlaying);
			Assert.Equal(PLAYER_CONTROLS_TYPE.SLIDING, GlobalGameOptions.GetPlayerControlsType());
			Assert.Equal(ACCELEROMETER_AXIS.X, GlobalGameOptions.GetAccelerometerAxis());
			// Picking hardware controls must mark only that button with x.
			Assert.Contains("controlsMenuSlideControlsButton[ ], controlsMenuStickControlsButton[ ], controlsMenuHardwareControlsButton[x]", s.Run("tap optionMenuControlsButton", "tap controlsMenuHardwareControlsButton", "show"));
		}
	}

	[Fact]
	public void J4_LocalScoresShowTheTopTimedScoresAndSignInWhileSignedOut()
	{
		using (Session s = new Session())
		{
			s.Start();
			// Signed out, the local scores panel must offer the sign-in button.
			GlobalGameOptions.SetGooglePlayLoginSetting(GOOGLE_PLAY_LOGIN.FALSE);
			// Scores of 300 and 700 are listed highest first, with the empty third place at 0; the
			// escaped \t and \n are how tabs and newlines appear in the printed text.
			Scoreboard.instance.UpdateTimedScores(GAME_MODE.TIMED, GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL, 300);
			Scoreboard.instance.UpdateTimedScores(GAME_MODE.TIMED, GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL, 700);
			string shown = s.Run("wait 2", "tap localscoresButton", "show");
			Assert.Contains("localscoresLiteText: \\t1.\\t700\\n\\t2.\\t300\\n\\t3.\\t0\\n", shown);
			Assert.Contains("localscoresPanel: localscoresBackButton, localscoresGoogleSignInButton", shown);
			Assert.Contains("statusText: Successful login to Google+", s.Run("tap localscoresGoogleSignInButton", "wait 1"));
			Assert.True(PlayGameServices.isSignedIn());
		}
	}

	[Fact]
	public void J5_OnlineScoresShowAchievementsLeaderboardsAndSignOut()
	{
		using (Session s = new Session())
		{
			s.Start();
			Assert.Contains("panels: onlinescoresPanel", s.Run("wait 2", "tap leaderboardButton"));
			// Signing out must switch the Google Play setting off and return to the main menu,
			// where localscoresButton can be tapped again.
			string shown = s.Run("tap onlinescoresShowAchievementsButton", "tap onlinescoresShowLeaderboardsButton",
				"tap onlinescoresResyncButton", "tap onlinescoresGoogleSignOutButton", "wait 1");
			Assert.Contains("Play Games: achievements", shown);
			Assert.Contains("Play Games: leaderboards", shown);
			Assert.Contains("panels: mainMenuPanel", shown);
			Assert.Contains("statusText: Signed out from Google+", shown);
			Assert.Equal(GOOGLE_PLAY_LOGIN.FALSE, GlobalGameOptions.GetGooglePlayLoginSetting());
			Assert.True(EZHost.Tap("localscoresButton"));
		}
	}

	[Fact]
	public void J6_FacebookLogInWelcomesTheUserAndLogOutAsksAgain()
	{
		using (Session s = new Session())
		{
			// The first tap logs in and welcomes back the given name; the second logs out and
			// shows the prompt again.
			s.Start(user: "Alice");
			Assert.Contains("facebookNameText: Welcome Back\\nAlice", s.Run("wait 2", "tap facebookButton", "wait 1"));
			Assert.Contains("facebookNameText: Log in to save\\nFB Achievements", s.Run("tap facebookButton", "wait 1"));
		}
	}

	[Fact]
	public void J7_TwitterLogInShowsTheNameAndLogOutClearsIt()
	{
		using (Session s = new Session())
		{
			s.Start(user: "Alice");
			Assert.Contains("twitterNameText: Alice", s.Run("wait 2", "tap twitterButton", "wait 1"));
			s.Run("tap twitterButton", "wait 1");
			// After log-out no twitterNameText entry is left among the texts.
			Assert.DoesNotContain(EZHost.Texts(), t => t.Key == "twitterNameText");
		}
	}

	[Fact]
	public void J8_MoreOpensWebsiteRatingAndSocialPagesAndCredits()
	{
		using (Session s = new Session())
		{
			s.Start();
			s.Run("wait 2", "tap moreButton", "tap moreWebsiteButton", "tap moreRateUsButton", "tap moreFacebookButton", "tap moreTwitterButton");
			// Four taps open four addresses in tap order: website, rating page, Facebook and
			// Twitter.
			Assert.Equal(4, Host.OpenedUrls.Count);
			Assert.StartsWith("http://www.", Host.OpenedUrls[0]);
			Assert.Equal(Constants.GetRateAppStoreURL(), Host.OpenedUrls[1]);
			Assert.StartsWith("http://facebook.com/", Host.OpenedUrls[2]);
			Assert.StartsWith("http://twitter.com/", Host.OpenedUrls[3]);
			Assert.Contains("panels: creditsPanel", s.Run("tap creditsButton"));
			Assert.Contains("panels: morePanel", s.Run("tap creditsBackButton"));
		}
	}

	[Fact]
	public void J9_BuyNowOpensTheFullVersionPage()
	{
		using (Session s = new Session())
		{
			s.Start();
			// Buy Now only opens the full-version address, and the game stays the lite version.
			Assert.Contains("OpenURL: " + Constants.GetBuyFullVersionURL(), s.Run("wait 2", "tap buyNowButton"));
			Assert.False(GlobalGameOptions.IsFullVersion());
		}
	}

	[Fact]
	public void J10_RatePromptOnTheThirdLaunchAndRateNowOpensTheStore()
	{
		using (Session s = new Session())
		{
			s.Start();
			// Three Starts make three launches; the rate prompt must not show on the first and
			// must show over the main menu on the third.
			Assert.DoesNotContain("askToRatePanel", s.Run("wait 1"));
			s.Start();
			s.Run("wait 1");
			s.Start();
			Assert.Contains("panels: askToRatePanel, mainMenuPanel", s.Run("wait 2"));
			// Rate Now opens the store page and closes the prompt.
			Assert.Contains("OpenURL: " + Constants.GetRateAppStoreURL() + "\npanels: mainMenuPanel", s.Run("tap rateNowBtn"));
			// Two leave and return pairs add two sessions to the three launches, giving 5 sessions
			// and 3 launches.
			s.Run("leave", "return", "leave", "return");
			Assert.Equal(5, Find<RateThisApp>().GetAllVersionsNumSessions());
			Assert.Equal(3, Find<RateThisApp>().GetCurrentVersionNumLaunches());
			// The first version seen is kept as 1.0 in HashPrefs.
			Assert.Equal("1.0", HashPrefs.GetString("RTA_FirstVersion"));
		}
	}

	[Fact]
	public void J12_LevelSelectBehindTheGateShowsLocksAndLoadsAStory()
	{
		using (Session s = new Session())
		{
			s.Start();
			s.Run("wait 2");
			// Shown directly rather than by a tap, with selectLevelPanel then the only panel.
			Find<LevelSelectMenu>().Show(true);
			Assert.Equal(new[] { "selectLevelPanel" }, EZHost.Panels());
			Assert.DoesNotContain("selectLevelBeach2List", s.Run("show"));
			Assert.Equal(EZHost.NothingLayer, Named("selectLevelParkListButton").layer);
			s.Run("tap selectLevelDifficultyButton", "tap bonusLevelsButton");
			Assert.True(Named("bonusLevelScrollList").activeInHierarchy);
			// The park entry is reached through a cloned locked-level button, whose tap must bring
			// up the purchase button.
			s.Run("tap mainLevelsButton", "tap selectLevelParkListContainer/lockedLevelListButton(Clone)");
			Assert.True(Named("purchaseLevelsButton").activeInHierarchy);
			s.Run("tap selectLevelBeachListButton");
			Assert.True(Named("levelDetailBeachTitle").activeInHierarchy);
			// Story mode from the beach detail loads the game, stores STORY as an int under GMode
			// and leaves the difficulty at easy.
			Assert.Contains("scene: IN_GAME", s.Run("tap levelDetailPlayStoryButton"));
			Assert.Equal((int)GAME_MODE.STORY, HashPrefs.GetInt("GMode"));
			Assert.Equal(GAME_DIFFICULTY.EASY, GlobalGameOptions.GetGameDifficulty());
		}
	}
}
