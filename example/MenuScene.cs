// The splash/menu scene (SCENES.MAIN_MENU): the game's components that the menu code finds and calls, the
// inspector values this scene sets, and the blank splash prefabs SplashLoader picks from by aspect ratio.
using UnityEngine;

public static class MenuScene
{
	public static void Register()
	{
		foreach (string size in new[] { "1024x768", "480x320", "960x640", "1136x640" })
			Host.RegisterAsset("Splash/SplashScreen-" + size, Host.NewPrefab("SplashScreen-" + size));
		Host.RegisterScene((int)SCENES.MAIN_MENU, Build);
	}

	static void Build()
	{
		SceneBuilder scene = new SceneBuilder();
		scene.Add(typeof(GlobalGameOptions), typeof(UIManager), typeof(UIManagerEnabler), typeof(SplashLoader),
			typeof(SoundFXManager), typeof(MenuMusic), typeof(MainMenu), typeof(OptionsMenu), typeof(LevelSelectMenu),
			typeof(RateThisApp), typeof(ScoreboardAuthenticate), typeof(Scoreboard), typeof(SocialNetworking),
			typeof(Advertise), typeof(Flurry), typeof(IAP), typeof(UniversalSpriteAtlasLoader), typeof(UniversalSpriteTextSizer),
			typeof(VersionText), typeof(LiteHighscoreReplayBtn), typeof(TwitterEnabler), typeof(OrientationAutoLandscape),
			typeof(UniversalPositioner), typeof(VersionSpecificEnabler), typeof(VersionSpecificPositioner), typeof(WindowAspectWatcher));
		scene.Get<GlobalGameOptions>().liteVersionNumber = "1.0";
		scene.Get<VersionText>().versionFormatString = "v{0}";
		scene.Get<VersionSpecificEnabler>().showInLite = true;
		AudioSource music = scene.Get<MenuMusic>().audio;
		music.clip = new AudioClip("MenuMusic", 60f);
		music.loop = true;
		// The rating prompt pops up over the menu with its own panel manager, after 3 launches
		// (nothing in this edition counts significant events).
		RateThisApp rate = scene.Get<RateThisApp>();
		rate.panelManager = scene.Named<UIPanelManager>("ratePanelManager");
		rate.minRequiredLaunches = 3;
		rate.minRequiredSigEvents = 0;
		// The highscore replay button is wired in the scene, through EZ GUI's method to invoke.
		UIButton replay = scene.Get<LiteHighscoreReplayBtn>().GetComponent<UIButton>();
		replay.scriptWithMethodToInvoke = scene.Get<LevelSelectMenu>();
		replay.methodToInvoke = "PlayLiteHighscoreReplay";
		scene.Fill();
		// The main menu's own buttons and texts are in its panel; credits and reset data in the More panel.
		MainMenu menu = scene.Get<MainMenu>();
		Nest(menu.mainMenuPanel, menu.gamecenterButton, menu.leaderboardButton, menu.localscoresButton, menu.buyNowButton,
			menu.shopButton, menu.facebookNameText, menu.twitterNameText, menu.facebookButton, menu.twitterButton,
			menu.playButton, menu.optionsButton, menu.moreButton, replay);
		Nest(menu.morePanel, menu.creditsButton, menu.resetDataButton);
		Nest(menu.resetDataConfirmationPanel, menu.resetDataBackButton, menu.resetDataConfirmButton);
	}

	static void Nest(UIPanel panel, params Component[] parts)
	{
		foreach (Component c in parts)
			c.transform.parent = panel.transform;
	}
}
