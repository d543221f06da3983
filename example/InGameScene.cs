// The in-game scene (SCENES.IN_GAME): the game's components that the in-game code finds and calls, filled the way the
// scene would be (SceneBuilder), plus what a scene file would set by hand: the rider "Rider" with its box and
// wheels, a ghost rider for each of the two GhostRuns, the controls of each scheme inside its own panel, the GUI's
// "...GO" objects being those of its sprites and panels, the house interstitial with "Buy Now" / "Not Yet", the
// list-row prefab, the particle effects as ParticleManager children, the popup titles as sprites, the full edition's
// buttons switched off in lite (VersionSpecificEnabler), the end timed screen's lasting top five, the post fields'
// lengths, and the trick values (100 points a flip, second or metre). Each map's level is a blank placeholder prefab at Resources path Constants.GetMapFilename(map):
// LevelAttributes, LevelBounds (floor y = 0, x from -10 to 1000), PlayerSpawnPoint at the origin, the Items holders
// with one health piece (x = 30) and a checkpoint (x = 60). The pieces a story level's placeholders spawn (star, ticket,
// the BMX Ninja of a challenge) are assets named after their class.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class InGameScene
{
	// The layer of level colliders (CameraMan.levelColliderLayers).
	public const int LevelLayer = 8;

	static GameObject listItem;

	public static void Register()
	{
		SceneBuilder.Companions[typeof(Camera2D)] = new[] { typeof(Camera) };
		SceneBuilder.Companions[typeof(TimedTextQueue)] = new[] { typeof(SpriteText) };
		SceneBuilder.Companions[typeof(TimedFadeSprite)] = new[] { typeof(PackedSprite) };
		foreach (Type t in new[] { typeof(AudioBike), typeof(AudioPeg), typeof(AudioSprocket), typeof(AudioTyres) })
			SceneBuilder.Companions[t] = new[] { typeof(AudioSource) };
		listItem = Host.NewPrefab("ListItem");
		listItem.AddComponent<UIListItemContainer>();
		GameObject label = Child(listItem, "ListItemButton", 0f, 0f);
		label.AddComponent<UIButton>();
		label.AddComponent<SpriteText>();
		SceneBuilder.SetFont(label);
		HealthPiece health = Piece<HealthPiece>("HealthPiece");
		CheckPoint checkPoint = Piece<CheckPoint>("CheckPoint");
		for (MAP_ID m = MAP_ID.BEACH; m < MAP_ID.COUNT; m++)
			Host.RegisterAsset(Constants.GetMapFilename(m), Level(m, health, checkPoint));
		StoryPieces();
		Host.RegisterScene((int)SCENES.IN_GAME, Build);
	}

	static void Build()
	{
		SceneBuilder scene = new SceneBuilder();
		// Made first, so it is awake when the Announcer's Awake clears it.
		scene.Named<TimedTextQueue>("tallyTextQueue");
		scene.Add(typeof(GlobalGameOptions), typeof(UIManager), typeof(UIManagerEnabler), typeof(GuiManager), typeof(Announcer),
			typeof(Scoreboard), typeof(SoundFXManager), typeof(ParticleManager), typeof(SpecialFX), typeof(CameraMan),
			typeof(BikeTrick), typeof(Bicycle), typeof(DeadPlayer), typeof(GhostRun), typeof(BalanceBar),
			typeof(PlayerInputStandard), typeof(PlayerInputSimplified), typeof(PlayerInputStandardSliding),
			typeof(PlayerInputSimplifiedSliding), typeof(PlayerInputStick), typeof(LevelSelectMenu), typeof(OptionsMenu),
			typeof(TrickListMenu), typeof(AchievementListMenu), typeof(UniversalSpriteTextSizer));
		scene.Get<GlobalGameOptions>().liteVersionNumber = "1.0";
		scene.Get<GlobalGameOptions>().haveKillSelfButton = true;
		GuiManager gui = scene.Get<GuiManager>();

		Bicycle bike = scene.Get<Bicycle>();
		bike.gameObject.name = "Rider";
		BoxCollider box = bike.gameObject.AddComponent<BoxCollider>();
		box.size = new Vector3(1.6f, 1.6f, 1f);
		box.center = new Vector3(0f, 0.8f, 0f);
		bike.gameObject.AddComponent<Rigidbody>();
		bike.rearWheel = Child(bike.gameObject, "rearWheel", -0.5f, 0.3f).transform;
		bike.frontWheel = Child(bike.gameObject, "frontWheel", 0.5f, 0.3f).transform;
		BikeTrick bikeTrick = scene.Get<BikeTrick>();
		bikeTrick.playerTransform = bike.transform;
		foreach (FieldInfo f in typeof(BikeTrick).GetFields().Where(f => f.FieldType == typeof(int) && f.Name.EndsWith("Value")))
			f.SetValue(bikeTrick, 100);

		GhostRun demo = new GameObject("TrickReferenceGhost").AddComponent<GhostRun>();
		demo.guiManager = gui;
		demo.specialFX = scene.Get<SpecialFX>();
		GhostRider(demo);
		GhostRider(scene.Get<GhostRun>());
		gui.trickReferenceGhost = demo;
		scene.Get<TrickListMenu>().trickReferenceGhost = demo;

		Camera2D camera = scene.Named<Camera2D>("camera2D");
		camera.gameObject.tag = "MainCamera";
		gui.playerCamera = camera;
		scene.Named<Camera2D>("minimap2D").target = scene.Named<Transform>("minimapTarget");
		scene.Get<CameraMan>().levelColliderLayers = 1 << LevelLayer;

		Controls(scene.Get<PlayerInputStandard>(), scene.Named<UIPanel>("standardControlsPanel"));
		Controls(scene.Get<PlayerInputSimplified>(), scene.Named<UIPanel>("simplifiedControlsPanel"));
		Controls(scene.Get<PlayerInputStandardSliding>(), scene.Named<UIPanel>("standardSlidingControlsPanel"));
		Controls(scene.Get<PlayerInputSimplifiedSliding>(), scene.Named<UIPanel>("simplifiedSlidingControlsPanel"));
		Controls(scene.Get<PlayerInputStick>(), scene.Named<UIPanel>("buttonTiltControlsPanel"));

		// xGO is the object of the sprite, panel or control x.
		MethodInfo named = typeof(SceneBuilder).GetMethod("Named");
		foreach (FieldInfo f in typeof(GuiManager).GetFields().Where(f => f.FieldType == typeof(GameObject) && f.Name.EndsWith("GO")))
		{
			FieldInfo of = typeof(GuiManager).GetField(f.Name.Substring(0, f.Name.Length - 2));
			f.SetValue(gui, ((Component)named.MakeGenericMethod(of.FieldType).Invoke(scene, new object[] { of.Name })).gameObject);
		}
		gui.deviceBalanceIndicatorTransform = gui.deviceBalanceIndicatorGO.transform;

		UIPanel ad = scene.Named<UIPanel>("interstitialAdPanel");
		Child(ad.gameObject, "Buy Now", 0f, 0f).AddComponent<UIButton>();
		Child(ad.gameObject, "Not Yet", 0f, 0f).AddComponent<UIButton>();
		gui.interstitialAdPanels = new[] { ad };

		UIPanel pausePanel = scene.Named<UIPanel>("pausePanel");
		scene.Get<TrickListMenu>().menuPanel = pausePanel;
		scene.Get<AchievementListMenu>().menuPanel = pausePanel;
		scene.Named<Transform>("endCompetitionPodiumGold").gameObject.AddComponent<Celebrations>();

		BalanceBar bar = scene.Get<BalanceBar>();
		bar.gameObject.AddComponent<MeshRenderer>();
		bar.arrowSprite = Child(bar.gameObject, "arrow", 0f, 0f).AddComponent<PackedSprite>();
		bar.arrowSprite.gameObject.AddComponent<MeshRenderer>();
		bar.arrow = bar.arrowSprite.transform;

		ParticleManager particles = scene.Get<ParticleManager>();
		foreach (MethodInfo m in typeof(ParticleManager).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(m => m.ReturnType == typeof(void)))
			Child(particles.gameObject, m.Name, 0f, 0f).SetActive(false);

		// The list-row prefab is an asset, not an object of the scene.
		gui.achievementListInGameItemPrefab = listItem;
		scene.Fill();

		// A GUI panel holds the controls and texts declared after it, as the scene nests them (a composer's
		// screenshotSendToFacebookButton is in screenshotFacebookComposerPanel, not in screenshotPanel).
		Transform panel = null;
		foreach (FieldInfo f in typeof(GuiManager).GetFields())
		{
			Component c = f.GetValue(gui) as Component;
			if (c is UIPanel) panel = c.transform;
			else if (panel != null && (c is SpriteBase || c is SpriteText || c is TimedFadeText))
				c.transform.parent = panel;
		}

		// The announcer's texts and icons are on screen; only the popup titles, each a sprite, are in its popup panel.
		Announcer announcer = scene.Get<Announcer>();
		foreach (FieldInfo f in typeof(Announcer).GetFields())
		{
			object v = f.GetValue(announcer);
			Transform t = v is GameObject ? ((GameObject)v).transform : v is Component ? ((Component)v).transform : null;
			if (t == null || t.parent != announcer.popupSpritesPanel.transform || t == announcer.popupSpritesSubGO.transform) continue;
			t.parent = f.Name.StartsWith("popupSprite") ? announcer.popupSpritesSubGO.transform : null;
			if (t.parent != null) t.gameObject.AddComponent<PackedSprite>();
		}

		// The end timed screen's top five stay up (a zero live time); the post fields hold Facebook's 420 characters
		// (GuiManager's length counter) and Twitter's 140.
		gui.endTimedScoreTopListText.liveTime = gui.endTimedScoreTopListNewScoreText.liveTime = 0f;
		gui.screenshotFacebookPostText.maxLength = gui.achievementListInGameFacebookPostText.maxLength = gui.scoreFacebookPostText.maxLength = 420;
		gui.screenshotTwitterPostText.maxLength = 140;

		scene.Named<UIButton>("startTimedLiteButton").gameObject.AddComponent<VersionSpecificEnabler>().showInLite = true;
		foreach (string full in new[] { "startTimedFullButton", "pauseSelectLevelButton", "endTimedSelectLevelButton", "endPlaybackSelectLevelButton" })
			scene.Named<UIButton>(full).gameObject.AddComponent<VersionSpecificEnabler>().showInFull = true;
		scene.Named<UIButton>("endTimedPlayLiteHighscoreReplay").gameObject.AddComponent<LiteHighscoreReplayBtn>();
		scene.Named<UIButton>("pausePlayLiteHighscoreReplay").gameObject.AddComponent<LiteHighscoreReplayBtn>();

		// The minimap camera is awake at the start; CameraMan switches it off.
		scene.Named<Camera2D>("minimap2D").transform.parent = null;

		// Sprites the GUI shows and hides through their GameObject draw through a renderer.
		foreach (FieldInfo f in typeof(GuiManager).GetFields().Where(f => f.FieldType == typeof(GameObject)))
		{
			GameObject go = (GameObject)f.GetValue(gui);
			if (go != listItem && go.GetComponent<Renderer>() == null) go.AddComponent<MeshRenderer>();
		}
		scene.Get<TrickListMenu>().listItemPrefab = listItem;
		scene.Get<AchievementListMenu>().achievementListPausedItemPrefab = listItem;
	}

	// The ghost rider a GhostRun moves, with its wheels.
	static void GhostRider(GhostRun run)
	{
		run.ghost = new GameObject(run.gameObject.name + "Rider");
		run.ghostRearWheel = Child(run.ghost, "rearWheel", -0.5f, 0.3f).transform;
		run.ghostFrontWheel = Child(run.ghost, "frontWheel", 0.5f, 0.3f).transform;
	}

	// Each scheme's own buttons (named as its fields) inside its panel.
	static void Controls(PlayerInput input, UIPanel panel)
	{
		foreach (FieldInfo f in input.GetType().GetFields().Where(f => f.FieldType == typeof(UIButton)))
			f.SetValue(input, Child(panel.gameObject, f.Name, 0f, 0f).AddComponent<UIButton>());
	}

	static GameObject Level(MAP_ID map, HealthPiece health, CheckPoint checkPoint)
	{
		GameObject level = Host.NewPrefab(Constants.GetMapFilename(map));
		level.AddComponent<LevelAttributes>().mapId = map;
		level.AddComponent<LevelBounds>().bounds = new Rect(-10f, 0f, 1010f, 40f);
		Child(level, "PlayerSpawnPoint", 0f, 0f);
		GameObject items = Child(level, "Items", 0f, 0f);
		foreach (string holder in new[] { "HealthPHs", "TicketPHs", "StarPHs", "NormalChallengePHs", "EasyChallengePHs" })
			Child(items, holder, 0f, 0f);
		GameObject healthPH = Child(items.transform.Find("HealthPHs").gameObject, "HealthPH", 30f, 0.5f);
		healthPH.AddComponent<CollectablePiecePH>().prefab = health;
		healthPH.SetActive(false);
		GameObject checkPointPH = Child(level, "CheckPointPH", 60f, 0.5f);
		checkPointPH.AddComponent<CheckPointPH>().prefab = checkPoint;
		checkPointPH.SetActive(false);
		return level;
	}

	// Story levels (GameMasterChallenge): the pieces their placeholders spawn, and the barrier that stops the rider. The BMX Ninja is collected by the game
	// master when its challenge is completed, not on contact.
	static void StoryPieces()
	{
		Host.RegisterAsset("StarPiece", Piece<StarPiece>("StarPiece"));
		Host.RegisterAsset("TicketPiece", Piece<TicketPiece>("TicketPiece"));
		ChallengePiece ninja = Piece<ChallengePiece>("ChallengePiece");
		ninja.collectOnContact = false;
		ninja.sprite = ninja.gameObject.AddComponent<PackedSprite>();
		Host.RegisterAsset("ChallengePiece", ninja);
		GameObject barrier = Host.NewPrefab("Barrier");
		barrier.AddComponent<BoxCollider>();
		Host.RegisterAsset("Barrier", barrier.AddComponent<Barrier>());
	}

	// A pooled piece: a trigger the rider's rigidbody runs into.
	static T Piece<T>(string name) where T : Component
	{
		GameObject piece = Host.NewPrefab(name);
		piece.AddComponent<BoxCollider>().isTrigger = true;
		return piece.AddComponent<T>();
	}

	static GameObject Child(GameObject parent, string name, float x, float y)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}
}
