/*
 * Drives the in-game HUD and every in-game menu screen. It holds inspector references to panels,
 * buttons and sprites. AcceptInput wires each button once, and the button handlers forward presses
 * to GameMasterX, the level select menu, the ghost run players, and the SocialNetworking and
 * Advertise helpers. Screens are switched through panelManager.BringIn and Dismiss, and many
 * methods compare panelManager.CurrentPanel to decide what to close or where to return. Update
 * animates the score counter and the power-up charge bar toward their targets. Shared state
 * includes the captured screenshot texture, the panels to return to after pause, demo or controls
 * reference, and the flags that decide whether a restart or a quit follows an interstitial.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using P31RestKit;

/// <summary>
/// Being a MonoBehaviour, Unity calls its Start, Update, OnEnable, OnDisable and OnDestroy. Most
/// exported references are used without null checks. The optional start and end screens are tested
/// before their buttons are wired.
/// </summary>
public class GuiManager : MonoBehaviour
{
/****************************************************************************
 Exported Members
****************************************************************************/
#region EXPORTED_MEMBERS
	public Camera		guiCamera;
	/// <summary>
	/// The one panel manager used for every screen switch. Its CurrentPanel is the main piece of
	/// shared state the show, hide and return logic depends on.
	/// </summary>
	public UIPanelManager panelManager;
	/// <summary>
	/// Receives bullet time and turbo activation from the two power-up buttons.
	/// </summary>
	public Bicycle		playerBMX;
	/// <summary>
	/// The recorded run that the ghost run buttons control whenever trickReferenceGhost is not
	/// playing.
	/// </summary>
	public GhostRun		ghostRun;
	public CameraMan	cameraMan;
	public SoundFXManager soundFXManager;
	/// <summary>
	/// Given to the demo ghost before playback so the demo is followed by this camera.
	/// </summary>
	public Camera2D		playerCamera;

	// player side
	public SpriteBase	balanceArrow;
	/// <summary>
	/// Each sprite is paired with its GameObject. ShowSprite and HideSprite toggle only the
	/// GameObject's renderer, so the object stays active.
	/// </summary>
	public GameObject	balanceArrowGO;
	public SpriteBase	balanceBar;
	public GameObject	balanceBarGO;

	/// <summary>
	/// Tilt indicator. Its GameObject is activated lazily by ShowDeviceBalanceIndicator, and its
	/// Transform is rotated about z to show the current tilt.
	/// </summary>
	public SpriteBase	deviceBalanceIndicator;
	public GameObject	deviceBalanceIndicatorGO;
	public Transform	deviceBalanceIndicatorTransform;

	/// <summary>
	/// Three life icons that ShowNumLives switches on from life1 upward. The Show and Hide life bar
	/// methods toggle only their renderers.
	/// </summary>
	public SpriteBase	life1;
	public GameObject	life1GO;
	public SpriteBase	life2;
	public GameObject	life2GO;
	public SpriteBase	life3;
	public GameObject	life3GO;
	
	/// <summary>
	/// Label written either by the animated counter through UpdateScoreString or by
	/// ShowScoreString. scoreTextGO's active flag controls whether it is seen.
	/// </summary>
	public SpriteText	scoreText;
	public GameObject	scoreTextGO;

	/// <summary>
	/// Shown on damage and cleared on restart. HideDamageOverlay also tolerates it being
	/// unassigned, because Start calls it before anything else.
	/// </summary>
	public TimedFadeSprite 	damageOverlay;
	/// <summary>
	/// Charge bar. Update eases it toward powerUpTimeIndicatorDesiredValue. Once the target reaches
	/// 1 and play accepts input, the bullet time and turbo buttons replace it.
	/// </summary>
	public UIProgressBar	powerUpTimeIndicator;
	public GameObject 	powerUpTimeIndicatorGO;
	
	/// <summary>
	/// Countdown bars for an active bullet time or turbo. Showing one of them hides the other, both
	/// power-up buttons and the charge bar.
	/// </summary>
	public UIProgressBar	bulletTimeIndicator;
	public GameObject 	bulletTimeIndicatorGO;
	
	public UIProgressBar	turboTimeIndicator;
	public GameObject 	turboTimeIndicatorGO;
	
	/// <summary>
	/// Replay position bar. It is toggled through its GameObject and filled by
	/// SetGhostRunProgressValue.
	/// </summary>
	public UIProgressBar	ghostrunProgressBar;
	public GameObject       ghostrunProgressBarGO;
	
	/// <summary>
	/// The bullet time and turbo buttons are shown only when the charge is full. Pressing either
	/// one empties the charge target.
	/// </summary>
	public UIButton bulletTimeButton;
	public GameObject bulletTimeButtonGO;
	
	public UIButton turboTimeButton;
	public GameObject turboTimeButtonGO;

	/// <summary>
	/// Shown only when GlobalGameOptions.hasKillSelfButton is set.
	/// </summary>
	public UIButton endGameButton;	// The skull when we want to commit sudoku
	public UIButton pauseButton;
	public UIButton resetButton;
	/// <summary>
	/// Toggled through its GameObject's active flag rather than ShowButton. It is hidden at Start
	/// and by HideGameControls, and shown by ShowRetryChallengeButton.
	/// </summary>
	public UIButton retryChallengeButton;
	/// <summary>
	/// Pause menu. The minimap, controls reference and interstitial flows may return to it.
	/// </summary>
	public UIPanel pausePanel;
	public UIButton pauseQuitButton;
	public UIButton pauseOptionsButton;
	public UIButton pauseSelectLevelButton;
	public UIButton pausePlayLiteHighscoreReplay;
	public UIButton pauseResumeButton;
	public UIButton pauseTrickRefButton;
	public UIButton pauseAchievementsRefButton;
	public UIButton pauseControlsRefButton;
	public UIButton pauseMiniMapButton;
	/// <summary>
	/// Refilled from GameMasterX.GetPausedMenuText each time the game is paused.
	/// </summary>
	public SpriteText pauseInformationText;
	// controls menus
	public OptionsMenu optionsMenu;
	
	// Controls Reference
	
	// Standard 3-level control reference
	public UIPanel	controlsReferenceStandardPanel;
	/// <summary>
	/// Every controls reference continue button, for all six mode variants and for the details
	/// panel, is wired to the same ControlsReferenceContinueButtonDelegate.
	/// </summary>
	public UIButton	controlsReferenceStandardContinueButton;
	
	// Standard sliding 3-level control reference
	public UIPanel	controlsReferenceStandardSlidingPanel;
	public UIButton	controlsReferenceStandardSlidingContinueButton;
	
	// Standard stick 3-level control reference
	public UIPanel	controlsReferenceStandardStickPanel;
	public UIButton	controlsReferenceStandardStickContinueButton;
	
	// Simplified 3-level control reference
	public UIPanel	controlsReferenceSimplifiedPanel;
	public UIButton	controlsReferenceSimplifiedContinueButton;
	
	// Simplified sliding 3-level control reference
	public UIPanel	controlsReferenceSimplifiedSlidingPanel;
	public UIButton	controlsReferenceSimplifiedSlidingContinueButton;
	
	// Simplified stick 3-level control reference
	public UIPanel	controlsReferenceSimplifiedStickPanel;
	public UIButton	controlsReferenceSimplifiedStickContinueButton;
	
	// 4th screen of Control Reference (same for all modes)
	public UIPanel	controlsReferenceDetailsPanel;
	public UIButton	controlsReferenceDetailsContinueButton;
	/// <summary>
	/// Records whether the details panel has already followed the mode panel in the current
	/// controls reference sequence. The next continue then leaves the sequence.
	/// </summary>
	bool			hasShownControlsReferenceDetails;
	/// <summary>
	/// Panel that was current when ShowControlsReference ran. If it was pausePanel the sequence
	/// returns there; otherwise finishing it continues game startup.
	/// </summary>
	UIPanelBase		showControlsReferencePreviousPanel;
	/// <summary>
	/// Guards the continue delegate so presses are ignored unless ShowControlsReference opened the
	/// sequence. It is cleared when the sequence ends.
	/// </summary>
	bool			hasCalledShowControlsReference;
	
	// loading screen
	public UIPanel loadingPanel;
	// mini loading screen for tutorial
	public UIPanel	miniLoadingPanel;

	// Minimap
	public UIPanel	minimapPanel;
	/// <summary>
	/// Returns from the minimap to the pause menu. The minimap button exists only on the pause
	/// panel.
	/// </summary>
	public UIButton	minimapBackButton;

	// Our interstitial ad messaging before quitting or restarting.
	public UIPanel[] interstitialAdPanels;
	
	// start story screen
	public UIPanel startStoryPanel;
	/// <summary>
	/// The start buttons of the story, competition, timed (both variants) and freeride screens all
	/// share StartScreenButtonDelegate.
	/// </summary>
	public UIButton startStoryButton;
	public SpriteText startStoryTitleText;
	public SpriteText startStoryObjectivesText;
	public SpriteText startStoryObjectivesCountText;

	// end story screen
	public UIPanel endStoryPanel;
	public UIButton endStorySelectLevelButton;
	public UIButton endStoryQuitButton;
	/// <summary>
	/// Two-state toggle: state 0 restarts the level and state 1 resumes. ShowEndStoryLevelScreen
	/// chooses the state.
	/// </summary>
	public UIStateToggleBtn endStoryRestartOrResumeButton;
	public UIButton endStoryNextLevelButton;
	public SpriteText endStoryObjectivesText;
	public SpriteText endStoryObjectivesCountText;
	
	// challenge start screen
	public UIPanel challengeStartPanel;
	public UIButton challengeStartAcceptButton;
	public UIButton challengeStartShowMeButton;
	public UIButton challengeStartDeclineButton;
	public SpriteText challengeStartText;
	public SpriteText challengeStartTopic;
	
	// start timed screen
	public UIPanel startTimedPanel;
	/// <summary>
	/// Both timed start buttons behave identically here; each dismisses the panel and continues
	/// startup.
	/// </summary>
	public UIButton startTimedLiteButton;
	public UIButton startTimedFullButton;
	public UIButton startTimedWatchDemoButton;
	public SpriteText startTimedTitleText;

	// end timed screen
	public UIPanel endTimedPanel;
	public UIButton endTimedSelectLevelButton;
	public UIButton endTimedPlayLiteHighscoreReplay;
	public UIButton endTimedQuitButton;
	public UIButton endTimedReplayButton;
	public UIButton endTimedRestartButton;
	public UIButton endTimedShowFacebookComposerButton;
	public UIButton endTimedShowTwitterComposerButton;
	/// <summary>
	/// Five-row score list. endTimedScoreTopListNewScoreText is drawn over it, and its leading
	/// newlines line the new score up with its row.
	/// </summary>
	public TimedFadeText	endTimedScoreTopListText;
	public TimedFadeText	endTimedScoreTopListNewScoreText;
	
	// start freeride screen
	public UIPanel startFreeridePanel;
	public UIButton startFreerideButton;
	public SpriteText startFreerideTitleText;
	
	// end freeride screen
	public UIPanel endFreeridePanel;
	public UIButton endFreerideSelectLevelButton;
	public UIButton endFreerideQuitButton;
	public UIButton endFreerideRestartButton;
	public SpriteText endFreerideText;
	
	// start competition screen
	public UIPanel startCompetitionRunPanel;
	public UIButton startCompetitionRunButton;
	public SpriteText startCompetitionTitleText;
	public SpriteText startCompetitionDetailsText;
	
	// end competition screen
	public UIPanel endCompetitionRunPanel;
	public UIButton endCompetitionRunQuitButton;
	public UIButton endCompetitionRunSelectLevelButton;
	public UIButton endCompetitionRunReplayButton;
	public UIButton endCompetitionRunContinueButton;
	/// <summary>
	/// Hidden when the end-of-run panel opens and shown later by ShowEndRunHeadings.
	/// </summary>
	public GameObject endCompetitionRunLeaderboardHeading;
	public GameObject endCompetitionRunLeaderboardSubHeading;
	
	// podium screen
	public UIPanel endCompetitionPodiumPanel;
	public UIButton endCompetitionPodiumContinueButton;
	public UIButton endCompetitionPodiumSelectLevelButton;
	public UIButton endCompetitionPodiumQuitButton;
	public UIButton endCompetitionPodiumRestartButton;
	/// <summary>
	/// Exactly one medal sprite is made visible by ShowEndCompetitionPodiumScreen after all four
	/// are hidden.
	/// </summary>
	public GameObject endCompetitionPodiumGold;
	public GameObject endCompetitionPodiumSilver;
	public GameObject endCompetitionPodiumBronze;
	public GameObject endCompetitionPodiumNoMedal;
	
	// end playbackback screen
	public UIPanel endPlaybackPanel;
	public UIButton endPlaybackSelectLevelButton;
	public UIButton endPlaybackQuitButton;
	public UIButton endPlaybackReplayButton;
	public UIButton endPlaybackPlayLiteButton;
	
	public UIPanel startKamcordPanel;
	public UIButton startKamcordButton;
	public UIButton cancelKamcordButton;
	public UIPanel recordKamcordPanel;
	public UIButton stopKamcordButton;
	
	// misc.
	public LevelSelectMenu	levelSelectMenu;
	/// <summary>
	/// One input handler per controls mode. The standard and simplified stick modes share
	/// playerInputStick and buttonTiltControlsPanel.
	/// </summary>
	public PlayerInputStandard	playerInputStandard;
	public PlayerInputStandardSliding	playerInputStandardSliding;
	public PlayerInputSimplified	playerInputSimplified;
	public PlayerInputSimplifiedSliding	playerInputSimplifiedSliding;
	public PlayerInputStick playerInputStick;
	public UIPanel	standardControlsPanel;
	public GameObject standardControlsPanelGO;
	public UIPanel	simplifiedControlsPanel;
	public GameObject simplifiedControlsPanelGO;
	public UIPanel	standardSlidingControlsPanel;
	public GameObject standardSlidingControlsPanelGO;
	public UIPanel	simplifiedSlidingControlsPanel;
	public GameObject simplifiedSlidingControlsPanelGO;
	public UIPanel	buttonTiltControlsPanel;
	public GameObject buttonTiltControlsPanelGO;
	
	// ghostrun 
	public GhostRun	trickReferenceGhost;
	
	/// <summary>
	/// Menus opened from the pause screen; each is shown by its own Show method.
	/// </summary>
	public TrickListMenu trickListMenu;
	public AchievementListMenu achievementListMenu;
	
	/// <summary>
	/// Callback run when the player leaves the new achievements screen. ShowNewAchievements also
	/// calls it directly when there is nothing to show.
	/// </summary>
	public delegate void AchievementsListContinue();
	/// <summary>
	/// Kept so the composer and logout handlers can reopen the achievements screen with the same
	/// continuation.
	/// </summary>
	private AchievementsListContinue achievementListContinueFunc;
	
	/// <summary>
	/// Full replay controls: jump, speed, screenshot and a recording button.
	/// </summary>
	public UIPanel ghostRunControlsPanel;
	public UIButton ghostrunJumpForwardButton;
	public UIButton ghostrunJumpBackwardButton;
	public UIButton ghostrunSpeedForwardButton;
	public UIButton ghostrunSpeedBackwardButton;
	public UIButton ghostrunScreenShotButton;
	public UIButton ghostrunKamcordButton;
	
	/// <summary>
	/// Reduced playback controls used for the timed-mode demo: speed backward and stop only.
	/// </summary>
	public UIPanel ghostRunMiniControlsPanel;
	public UIButton ghostrunMiniSpeedBackwardButton;
	public UIButton ghostrunMiniStopButton;
	
	/// <summary>
	/// Activated only while a screenshot is being captured, so it appears in the image but not on
	/// screen afterwards.
	/// </summary>
	public GameObject screenshotWatermark;
	
	public UIPanel screenshotPanel;
	/// <summary>
	/// Displays the captured texture on the screenshot panel. Its scale and pixel dimensions are
	/// set per capture.
	/// </summary>
	public SimpleSprite screenshotSprite;
	public UIButton screenshotShowFacebookComposerButton;
	public UIButton screenshotShowTwitterComposerButton;
	public UIButton screenshotCancelScreenshotButton;
	
	// Social networking screen for screenshots
	public UIPanel screenshotFacebookComposerPanel;
	/// <summary>
	/// Editable caption. Its commit delegate refreshes the remaining-characters label.
	/// </summary>
	public UITextField screenshotFacebookPostText;
	public SpriteText screenshotFacebookAccountText;
	public SpriteText screenshotFacebookLengthText;
	public UIButton screenshotCancelFacebookComposerButton;
	public UIButton screenshotSendToFacebookButton;
	public UIButton screenshotLogoutFacebookButton;
	
	public UIPanel screenshotTwitterComposerPanel;
	public UITextField screenshotTwitterPostText;
	public SpriteText screenshotTwitterAccountText;
	public SpriteText screenshotTwitterLengthText;
	public UIButton screenshotCancelTwitterComposerButton;
	public UIButton screenshotSendToTwitterButton;
	public UIButton screenshotLogoutTwitterButton;

	/// <summary>
	/// Shows newly earned achievements, a tally, the Facebook save status and share buttons.
	/// </summary>
	public UIPanel achievementListInGamePanel;
	public UIButton achievementListInGameContinueButton;
	public UIScrollList achievementListInGameScrollList;
	public SpriteText achievementListInGameTallyText;
	public SpriteText achievementListInGameFacebookText;
	public UIButton achievementListInGameShowFacebookComposerButton;
	public UIButton achievementListInGameShowTwitterComposerButton;
	/// <summary>
	/// Instantiated once per new achievement to fill the scroll list.
	/// </summary>
	public GameObject achievementListInGameItemPrefab;

	// Social networking screen for achievements
	public UIPanel achievementListInGameFacebookComposerPanel;
	public UITextField achievementListInGameFacebookPostText;
	public SpriteText achievementListInGameFacebookAccountText;
	public SpriteText achievementListInGameFacebookLengthText;
	public UIButton achievementListInGameCancelFacebookComposerButton;
	public UIButton achievementListInGameSendToFacebookButton;
	public UIButton achievementListInGameLogoutFacebookButton;

	public UIPanel achievementListInGameTwitterComposerPanel;
	/// <summary>
	/// A plain SpriteText rather than a text field, so the achievement tweet has no length counter.
	/// </summary>
	public SpriteText achievementListInGameTwitterPostText;
	public SpriteText achievementListInGameTwitterAccountText;
	public UIButton achievementListInGameCancelTwitterComposerButton;
	public UIButton achievementListInGameSendToTwitterButton;
	public UIButton achievementListInGameLogoutTwitterButton;

	// SocialNetworking for scores
	public UIPanel scoreFacebookComposerPanel;
	/// <summary>
	/// Editable score post text. Its commit delegate updates scoreFacebookLengthText.
	/// </summary>
	public UITextField scoreFacebookPostText;
	public SpriteText scoreFacebookAccountText;
	public SpriteText scoreFacebookLengthText;
	public UIButton scoreCancelFacebookComposerButton;
	public UIButton scoreSendToFacebookButton;
	public UIButton scoreLogoutFacebookButton;

	public UIPanel scoreTwitterComposerPanel;
	public SpriteText scoreTwitterPostText;
	public SpriteText scoreTwitterAccountText;
	public UIButton scoreCancelTwitterComposerButton;
	public UIButton scoreSendToTwitterButton;
	public UIButton scoreLogoutTwitterButton;
#endregion

/****************************************************************************
 Enums
****************************************************************************/
#region ENUMS
	enum PowerUpBarType
	{
		/// <summary>
		/// LENGTH follows the last real entry, so its value equals the number of bar types, which
		/// is 2.
		/// </summary>
		BULLET_TIME = 0,
		TURBO,

		LENGTH,
	};
#endregion

/****************************************************************************
 Non-exported data
****************************************************************************/
#region NON_EXPORTED_DATA
	private int displayedLives = -1;
	
	/// <summary>
	/// Fixed text passed along with the user's editable achievement post. It is rebuilt every time
	/// ShowNewAchievements fills the screen.
	/// </summary>
	string achievementListInGameFacebookPostNonEditableString = string.Empty;
	
	/// <summary>
	/// Target fill of the charge bar, from 0 to 1. Update eases the displayed value toward it, and
	/// both power-up buttons set it back to 0 when used.
	/// </summary>
	float powerUpTimeIndicatorDesiredValue;
	/// <summary>
	/// The value last pushed to powerUpTimeIndicator.Value; it lags behind the desired value.
	/// </summary>
	float powerUpTimeIndicatorDisplayedValue;
	
	/// <summary>
	/// Built lazily by GetRandomScreenshotCaption and cleared in OnDestroy, so a later instance
	/// rebuilds it.
	/// </summary>
	static string[]	screenshotCaptions;
	/// <summary>
	/// N0 gives group separators and no decimals; for example 12345 becomes 12,345 under an English
	/// culture.
	/// </summary>
	string strScoreFormat = "{0:N0}";
	/// <summary>
	/// For example, comboScore 4500 and comboLength 7 give "Best: 4,500 (7)".
	/// </summary>
	string strBestComboScoreFormat = "Best: {0:N0} ({1})";
	
	/// <summary>
	/// Fixed score post text filled by the public ShowEndTimedLevelScreen and passed with the
	/// editable score post.
	/// </summary>
	string scoreFacebookPostNonEditableString = string.Empty;
	
	/// <summary>
	/// Reused empty text for clearing labels and the tilt announcement.
	/// </summary>
	string emptyString = string.Empty;
	
	/// <summary>
	/// Value currently shown by the counter. Update moves it toward score.
	/// </summary>
	int displayedScore = 0;
	/// <summary>
	/// Target value of the counter, set by ShowScore(int).
	/// </summary>
	int score = 0;
	/// <summary>
	/// Set only by ShowScore(int). ShowBestComboScore, ShowScoreString and Restart clear it, so the
	/// counter stops overwriting fixed text.
	/// </summary>
	bool updateScoreIncrementally = false;
	
	PowerUpBarType powerUpBarType;
	
	/// <summary>
	/// Owned by this component. It is replaced by a half-size copy on wide screens and destroyed on
	/// cancel and in OnDestroy. The share buttons refuse to act while it is null.
	/// </summary>
	Texture2D screenshotTexture;
	
	/// <summary>
	/// Unscaled frame time taken from Time.realtimeSinceStartup, which does not follow
	/// Time.timeScale. The tilt indicator uses it while paused and for smoothing.
	/// </summary>
	float realDeltaTime;
	float lastRealtimeSinceStartup;
	
	/// <summary>
	/// Time accumulated since the indicator was last reset. It must reach 0.2 s before the
	/// indicator appears or follows a tilt.
	/// </summary>
	float deviceBalanceIndicatorTimer;
	/// <summary>
	/// Time.time of the last tilt beyond the threshold. One second without a tilt lets the
	/// indicator fade.
	/// </summary>
	float deviceBalanceIndicatorLastTiltTime;
	/// <summary>
	/// Euler angles reused every call; only z is changed.
	/// </summary>
	Vector3 deviceBalanceIndicatorV3z = Vector3.zero;
	/// <summary>
	/// White at 25% alpha, used for the idle indicator.
	/// </summary>
	Color whiteFadedColor = new Color(1, 1, 1, 0.25f);

	/// <summary>
	/// Set by the first AcceptInput call so the wiring runs exactly once.
	/// </summary>
	bool delegatesAreSet;
	
	/// <summary>
	/// Set while one of the interstitialAdPanels is up. The restart and quit handlers then skip
	/// their own action and leave it to the ad panel's buttons.
	/// </summary>
	bool showingOurInterstitial;
	/// <summary>
	/// Records whether the ad came from quit (true) or restart (false), so the ad panel's buttons
	/// finish the matching action.
	/// </summary>
	bool quitAfterOurInterstitial;
	
	/// <summary>
	/// Panel current at the moment of pausing, used on resume to pick which control set to restore.
	/// </summary>
	UIPanelBase beforePausePanel;
	
	/// <summary>
	/// Panel current when the demo started. It is brought back when the demo finishes, or
	/// everything is dismissed if it was null.
	/// </summary>
	UIPanelBase demoPreviousPanel;
#endregion

/****************************************************************************
 Internal implementation
****************************************************************************/
	static string GetRandomScreenshotCaption()
	{
		// The captions are created on first use and then shared by every call, because the array
		// is static.
		if (screenshotCaptions == null)
		{
			screenshotCaptions = new string[3];
			screenshotCaptions[0] = "I'm playing Pocket BMX http://PocketBMX.example";
			screenshotCaptions[1] = "My world is rocked by Pocket BMX http://PocketBMX.example";
			screenshotCaptions[2] = "I'm getting addicted to Pocket BMX http://PocketBMX.example";
		}

		// The int overload of Random.Range excludes its upper bound, so an index from 0 to 2 is
		// chosen.
		return screenshotCaptions[UnityEngine.Random.Range(0, screenshotCaptions.Length)];
	}

	/// <summary>
	/// Drops references and destroys the screenshot texture. A texture created at runtime is not
	/// freed just because its owner is destroyed.
	/// </summary>
	void OnDestroy() 
	{
		guiCamera = null;
		levelSelectMenu = null;
		showControlsReferencePreviousPanel = null;
		optionsMenu = null;
		playerInputStandard = null;
		playerInputSimplified = null;
		playerInputStandardSliding = null;
		playerInputSimplifiedSliding = null;
		playerInputStick = null;
		trickReferenceGhost = null;
		// The caption array is static, so clearing it here makes the next GuiManager rebuild it.
		screenshotCaptions = null;
		panelManager = null;
		playerBMX = null;
		ghostRun = null;
		cameraMan = null;
		soundFXManager = null;
		
		if (screenshotTexture != null)
		{
			Destroy(screenshotTexture);
		}
		screenshotTexture = null;
	}

	/// <summary>
	/// SocialNetworking raises static events. Each handler added here is removed in OnDisable, so a
	/// disabled or destroyed manager is not called back.
	/// </summary>
	void OnEnable()
	{
		SocialNetworking.facebookLoginSucceededEvent += OnFacebookLoginSucceeded;
		SocialNetworking.facebookLoginFailedEvent += OnFacebookLoginFailed;
		SocialNetworking.facebookLoggedOutEvent += OnFacebookLoggedOut;
		SocialNetworking.facebookUserInfoEvent += OnFacebookUserInfo;
		SocialNetworking.facebookPostSucceededEvent += OnFacebookPostSucceeded;
		SocialNetworking.facebookPostFailedEvent += OnFacebookPostFailed;
		SocialNetworking.facebookPostedAchievementEvent += OnFacebookAchievementPosted;
		
		SocialNetworking.twitterLoginSucceededEvent += OnTwitterLoginSucceeded;
		SocialNetworking.twitterLoginFailedEvent += OnTwitterLoginFailed;
		SocialNetworking.twitterLogoutEvent += OnTwitterLogout;
		SocialNetworking.twitterPostSucceededEvent += OnTwitterPostSucceeded;
		SocialNetworking.twitterPostFailedEvent += OnTwitterPostFailed;
	}
	
	void OnDisable()
	{
		SocialNetworking.facebookLoginSucceededEvent -= OnFacebookLoginSucceeded;
		SocialNetworking.facebookLoginFailedEvent -= OnFacebookLoginFailed;
		SocialNetworking.facebookLoggedOutEvent -= OnFacebookLoggedOut;
		SocialNetworking.facebookUserInfoEvent -= OnFacebookUserInfo;
		SocialNetworking.facebookPostSucceededEvent -= OnFacebookPostSucceeded;
		SocialNetworking.facebookPostFailedEvent -= OnFacebookPostFailed;
		SocialNetworking.facebookPostedAchievementEvent -= OnFacebookAchievementPosted;
		
		SocialNetworking.twitterLoginSucceededEvent -= OnTwitterLoginSucceeded;
		SocialNetworking.twitterLoginFailedEvent -= OnTwitterLoginFailed;
		SocialNetworking.twitterLogoutEvent -= OnTwitterLogout;
		SocialNetworking.twitterPostSucceededEvent -= OnTwitterPostSucceeded;
		SocialNetworking.twitterPostFailedEvent -= OnTwitterPostFailed;
	}
	
	/// <summary>
	/// Each text field gets its own random caption, and the Twitter caption also gets a hashtag
	/// appended.
	/// </summary>
	void Start()
	{
		screenshotFacebookPostText.Text = GetRandomScreenshotCaption();
		screenshotTwitterPostText.Text = GetRandomScreenshotCaption() + " #PocketBMX";
		
		hasShownControlsReferenceDetails = false;
		hasCalledShowControlsReference = false;
		
		// The retry button starts hidden; only ShowRetryChallengeButton brings it back.
		retryChallengeButton.gameObject.active = false;

		// Starts with a clean HUD: no overlay, controls, watermark or replay bar until a screen
		// asks for them.
		HideDamageOverlay();
		HideGameControls();
		HideScreenshotWatermarks();
		HideGhostRunProgressBar();

		Invoke("AcceptInput", 1.0f);	// Hack to make us wait a bit for EZ_GUI to do its thing
	}
	
	/// <summary>
	/// Wires every button, text field and interstitial button to its handler. Later calls return at
	/// once, so no delegate is set twice.
	/// </summary>
	public void AcceptInput()
	{
		if (!delegatesAreSet)	// Because PocketBMX.cs::Update() may call GM.ShowLoadingScreen(), and that many times
		{
			delegatesAreSet = true;
			
			// pauseButton and pauseResumeButton share PauseButtonDelegate, which toggles pause
			// either way.
			pauseButton.SetInputDelegate(PauseButtonDelegate);
			endGameButton.SetInputDelegate(InstantDeathButtonDelegate);
			resetButton.SetInputDelegate(RestartButtonDelegate);
			pauseQuitButton.SetInputDelegate(QuitButtonDelegate);
			pauseOptionsButton.SetInputDelegate(PauseOptionsButtonDelegate);
			pauseResumeButton.SetInputDelegate(PauseButtonDelegate);
			
			startTimedWatchDemoButton.SetInputDelegate(StartTimedWatchDemoButtonDelegate);
			
			bulletTimeButton.SetInputDelegate(BulletTimeButtonDelegate);
			turboTimeButton.SetInputDelegate(TurboTimeButtonDelegate);
			
			retryChallengeButton.SetInputDelegate(RetryChallengeButtonDelegate);
			
			// Scene-specific screens may be unassigned. Their buttons are only wired when the
			// panel reference is present, using Unity's object truthiness.
			if (startStoryPanel)
			{
				startStoryButton.SetInputDelegate(StartScreenButtonDelegate);
			}
			
			if (startCompetitionRunPanel)
			{
				startCompetitionRunButton.SetInputDelegate(StartScreenButtonDelegate);
			}
			
			if (startTimedPanel)
			{
				startTimedLiteButton.SetInputDelegate(StartScreenButtonDelegate);
				startTimedFullButton.SetInputDelegate(StartScreenButtonDelegate);
			}
			
			if (startFreeridePanel)
			{
				startFreerideButton.SetInputDelegate(StartScreenButtonDelegate);
			}
			
			if (endStoryPanel)
			{
				endStorySelectLevelButton.SetInputDelegate(ShowLevelSelectPanelButtonDelegate);
				endStoryNextLevelButton.SetInputDelegate(EndStoryNextLevelButtonDelegate);
				if (endStoryRestartOrResumeButton)
				{
					endStoryRestartOrResumeButton.SetInputDelegate(EndStoryRestartOrResumeButtonDelegate);
				}
				endStoryQuitButton.SetInputDelegate(QuitButtonDelegate);
			}
			
			// Wired unconditionally, unlike the end screens, so the pause panel's buttons must be
			// assigned in every scene.
			pauseSelectLevelButton.SetInputDelegate(ShowLevelSelectPanelButtonDelegate);
			
			if (endCompetitionRunPanel)
			{
				endCompetitionRunReplayButton.SetInputDelegate(ReplayButtonDelegate);
				endCompetitionRunContinueButton.SetInputDelegate(NextRoundButtonDelegate);
				endCompetitionRunQuitButton.SetInputDelegate(QuitButtonDelegate);
				endCompetitionRunSelectLevelButton.SetInputDelegate(ShowLevelSelectPanelButtonDelegate);
			}
			
			if (endCompetitionPodiumPanel)
			{
				endCompetitionPodiumContinueButton.SetInputDelegate(PodiumContinueButtonDelegate);
				endCompetitionPodiumSelectLevelButton.SetInputDelegate(ShowLevelSelectPanelButtonDelegate);
				endCompetitionPodiumRestartButton.SetInputDelegate(RestartButtonDelegate);
				endCompetitionPodiumQuitButton.SetInputDelegate(QuitButtonDelegate);
			}
			
			if (endTimedPanel)
			{
				endTimedReplayButton.SetInputDelegate(ReplayButtonDelegate);
				endTimedSelectLevelButton.SetInputDelegate(ShowLevelSelectPanelButtonDelegate);
				endTimedPlayLiteHighscoreReplay.SetInputDelegate(PlayLiteHighscoreReplayButtonDelegate);
				endTimedQuitButton.SetInputDelegate(QuitButtonDelegate);
				endTimedRestartButton.SetInputDelegate(RestartButtonDelegate);
			}
			
			if (endFreeridePanel)
			{
				endFreerideSelectLevelButton.SetInputDelegate(ShowLevelSelectPanelButtonDelegate);
				endFreerideQuitButton.SetInputDelegate(QuitButtonDelegate);
				endFreerideRestartButton.SetInputDelegate(RestartButtonDelegate);
			}
			
			if (endPlaybackPanel)
			{
				endPlaybackSelectLevelButton.SetInputDelegate(ShowLevelSelectPanelButtonDelegate);
				endPlaybackQuitButton.SetInputDelegate(QuitButtonDelegate);
				endPlaybackReplayButton.SetInputDelegate(RestartButtonDelegate);
				endPlaybackPlayLiteButton.SetInputDelegate(PlayLiteButtonDelegate);
			}
			
			if (ghostRunControlsPanel)
			{
				ghostrunJumpForwardButton.SetInputDelegate(GhostrunJumpForwardButtonDelegate);
				ghostrunJumpBackwardButton.SetInputDelegate(GhostrunJumpBackwardButtonDelegate);
				ghostrunSpeedForwardButton.SetInputDelegate(GhostrunSpeedForwardButtonDelegate);
				ghostrunSpeedBackwardButton.SetInputDelegate(GhostrunSpeedBackwardButtonDelegate);
				ghostrunScreenShotButton.SetInputDelegate(ScreenShotButtonDelegate);
			}
			
			if (ghostRunMiniControlsPanel)
			{
				ghostrunMiniSpeedBackwardButton.SetInputDelegate(GhostrunSpeedBackwardButtonDelegate);
				ghostrunMiniStopButton.SetInputDelegate(GhostrunStopButtonDelegate);
			}
			
			if (pausePanel)
			{
				pauseTrickRefButton.SetInputDelegate(TricksListButtonDelegate);
				pauseAchievementsRefButton.SetInputDelegate(AchievementsListButtonDelegate);
				pauseControlsRefButton.SetInputDelegate(ControlsReferenceButtonDelegate);
				pauseMiniMapButton.SetInputDelegate(MiniMapButtonDelegate);
				pausePlayLiteHighscoreReplay.SetInputDelegate(PlayLiteHighscoreReplayButtonDelegate);
			}
			
			// Also unconditional, so the minimap back button must exist in every scene.
			minimapBackButton.SetInputDelegate(MiniMapBackButtonDelegate);
			
			// Control reference
			if (controlsReferenceSimplifiedPanel) 
			{ 
				controlsReferenceSimplifiedContinueButton.SetInputDelegate(ControlsReferenceContinueButtonDelegate); 
			}
			if (controlsReferenceSimplifiedSlidingPanel) 
			{ 
				controlsReferenceSimplifiedSlidingContinueButton.SetInputDelegate(ControlsReferenceContinueButtonDelegate); 
			}
			if (controlsReferenceSimplifiedStickPanel) 
			{ 
				controlsReferenceSimplifiedStickContinueButton.SetInputDelegate(ControlsReferenceContinueButtonDelegate); 
			}
			if (controlsReferenceStandardPanel) 
			{ 
				controlsReferenceStandardContinueButton.SetInputDelegate(ControlsReferenceContinueButtonDelegate); 
			}
			if (controlsReferenceStandardSlidingPanel) 
			{ 
				controlsReferenceStandardSlidingContinueButton.SetInputDelegate(ControlsReferenceContinueButtonDelegate); 
			}
			if (controlsReferenceStandardStickPanel) 
			{ 
				controlsReferenceStandardStickContinueButton.SetInputDelegate(ControlsReferenceContinueButtonDelegate); 
			}
			if (controlsReferenceDetailsPanel) 
			{ 
				controlsReferenceDetailsContinueButton.SetInputDelegate(ControlsReferenceContinueButtonDelegate); 
			}
			
			// The challenge buttons are wired only when a challenge start panel is present.
			if (challengeStartPanel)
			{
				challengeStartAcceptButton.SetInputDelegate(StartChallengeOkDelegate);
				challengeStartShowMeButton.SetInputDelegate(StartChallengeShowMeDelegate);
				challengeStartDeclineButton.SetInputDelegate(StartChallengeCancelDelegate);
			}
			
			// Screenshot panel
			screenshotShowFacebookComposerButton.SetInputDelegate(ScreenshotShowFacebookComposerButtonDelegate);
			screenshotSendToFacebookButton.SetInputDelegate(ScreenshotSendToFacebookButtonDelegate);
			screenshotCancelFacebookComposerButton.SetInputDelegate(ScreenshotCancelComposerButtonDelegate);
			screenshotLogoutFacebookButton.SetInputDelegate(ScreenshotFacebookLogoutButtonDelegate);
			screenshotFacebookPostText.SetCommitDelegate(ScreenshotFacebookTextCommitDelegate);
			
			screenshotShowTwitterComposerButton.SetInputDelegate(ScreenshotShowTwitterComposerButtonDelegate);
			screenshotSendToTwitterButton.SetInputDelegate(ScreenshotSendToTwitterButtonDelegate);
			screenshotCancelTwitterComposerButton.SetInputDelegate(ScreenshotCancelComposerButtonDelegate);
			screenshotLogoutTwitterButton.SetInputDelegate(ScreenshotTwitterLogoutButtonDelegate);
			screenshotTwitterPostText.SetCommitDelegate(ScreenshotTwitterTextCommitDelegate);

			// Facebook in-game achievements
			achievementListInGameShowFacebookComposerButton.SetInputDelegate(AchievementListShowFacebookComposerButtonDelegate);
			achievementListInGameSendToFacebookButton.SetInputDelegate(AchievementListSendToFacebookButtonDelegate);
			achievementListInGameCancelFacebookComposerButton.SetInputDelegate(AchievementListCancelComposerButtonDelegate);
			achievementListInGameLogoutFacebookButton.SetInputDelegate(AchievementListFacebookLogoutButtonDelegate);
			achievementListInGameFacebookPostText.SetCommitDelegate(AchievementListFacebookTextCommitDelegate);
			
			achievementListInGameShowTwitterComposerButton.SetInputDelegate(AchievementListShowTwitterComposerButtonDelegate);
			achievementListInGameSendToTwitterButton.SetInputDelegate(AchievementListSendToTwitterButtonDelegate);
			achievementListInGameCancelTwitterComposerButton.SetInputDelegate(AchievementListCancelComposerButtonDelegate);
			achievementListInGameLogoutTwitterButton.SetInputDelegate(AchievementListTwitterLogoutButtonDelegate);
			
			// Facebook scoreboard
			endTimedShowFacebookComposerButton.SetInputDelegate(ScoreShowFacebookComposerButtonDelegate);
			scoreSendToFacebookButton.SetInputDelegate(ScoreSendToFacebookButtonDelegate);
			scoreCancelFacebookComposerButton.SetInputDelegate(ScoreCancelComposerButtonDelegate);
			scoreLogoutFacebookButton.SetInputDelegate(ScoreFacebookLogoutButtonDelegate);
			scoreFacebookPostText.SetCommitDelegate(ScoreFacebookTextCommitDelegate);
			
			endTimedShowTwitterComposerButton.SetInputDelegate(ScoreShowTwitterComposerButtonDelegate);
			scoreSendToTwitterButton.SetInputDelegate(ScoreSendToTwitterButtonDelegate);
			scoreCancelTwitterComposerButton.SetInputDelegate(ScoreCancelComposerButtonDelegate);
			scoreLogoutTwitterButton.SetInputDelegate(ScoreTwitterLogoutButtonDelegate);
			
			screenshotCancelScreenshotButton.SetInputDelegate(ScreenshotCancelScreenshotButtonDelegate);

			achievementListInGameContinueButton.SetInputDelegate(AchievementListContinueButtonDelegate);
			
			// Each ad panel is expected to have children named "Buy Now" and "Not Yet". A missing
			// child is logged, and the loop moves on to the next panel.
			for (int i = 0; i < interstitialAdPanels.Length; i++)
			{
				Transform buyNowButtonTransform = interstitialAdPanels[i].transform.Find("Buy Now");
				if (buyNowButtonTransform)
				{
					buyNowButtonTransform.GetComponent<UIButton>().SetInputDelegate(OurInterstitialAdBuyNowButtonDelegate);
				}
				else
				{
					Debug.LogError("Couldn't find Buy Now button under " + interstitialAdPanels[i].gameObject);
				}
				
				Transform notYetButtonTransform = interstitialAdPanels[i].transform.Find("Not Yet");
				if (notYetButtonTransform)
				{
					notYetButtonTransform.GetComponent<UIButton>().SetInputDelegate(OurInterstitialAdNotYetButtonDelegate);
				}
				else
				{
					Debug.LogError("Couldn't find Not Yet button under " + interstitialAdPanels[i].gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the counters and sets displayedLives to -1 so the next ShowNumLives call always
	/// applies. It then dismisses the current panel, hides the HUD and restarts every input handler
	/// that is assigned.
	/// </summary>
	public void Restart()
	{
		displayedScore = 0;
		score = 0;
		displayedLives = -1;
		scoreText.Text = emptyString;
		updateScoreIncrementally = false;
		
		panelManager.Dismiss();
		HideGameControls();
		HideDamageOverlay();

		if (playerInputStandard) 
		{
			playerInputStandard.Restart();
		}
		if (playerInputSimplified) 
		{
			playerInputSimplified.Restart();
		}
		if (playerInputStandardSliding) 
		{
			playerInputStandardSliding.Restart();
		}
		if (playerInputSimplifiedSliding) 
		{
			playerInputSimplifiedSliding.Restart();
		}
		if (playerInputStick) 
		{
			playerInputStick.Restart();
		}
	}
	
	void Update()
	{
		// Measured here once per frame, so realDeltaTime is up to date for the tilt indicator
		// calls that happen during the frame.
		realDeltaTime = Time.realtimeSinceStartup - lastRealtimeSinceStartup;
		lastRealtimeSinceStartup = Time.realtimeSinceStartup;
		
		if (updateScoreIncrementally)
		{
			if (displayedScore < score)
			{
				// The step is twice the remaining gap per second, rounded up. For example, a gap
				// of 1000 at deltaTime 0.016 gives ceil(32) = 32. A gap of 10 gives ceil(0.32) =
				// 1, so the count slows down as it nears the target.
				int dif = Mathf.CeilToInt((score - displayedScore) * 2 * Time.deltaTime);
				
				// Make sure we don't go over, or get stuck.
				if (score - displayedScore > dif)
				{
					displayedScore += dif;
				}
				else
				{
					// Reached when the gap is no larger than the step, for example a gap of 1 with
					// step 1. Moving by one then lands exactly on score.
					displayedScore++;
				}
				
				UpdateScoreString(String.Format(strScoreFormat, displayedScore));
			}
			else if (displayedScore > score)	// If we get a bonus outside of collect money.
			{
				// Snaps down immediately; the counter never animates downward.
				displayedScore = score;
				UpdateScoreString(String.Format(strScoreFormat, displayedScore));
			}
		}
		
		if (powerUpTimeIndicatorDisplayedValue != powerUpTimeIndicatorDesiredValue)
		{
			// The bar is animated unless the game is on, input is accepted and the target is full.
			// In that case ShowPowerupIndicators has swapped the bar for the buttons, so the
			// displayed value is left as it is.
			if (!GameMasterX.Instance().IsGameOn()
				|| !GameMasterX.Instance().CanAcceptPlayerInput()
				|| !(powerUpTimeIndicatorDesiredValue >= 1.0f))
			{
				// For example, desired 0.6, displayed 0.2 and deltaTime 0.02 give a step of 0.016.
				float dif = (powerUpTimeIndicatorDesiredValue - powerUpTimeIndicatorDisplayedValue) * 2 * Time.deltaTime;
				
				// Make sure we don't go over, or get stuck.
				if (powerUpTimeIndicatorDesiredValue - powerUpTimeIndicatorDisplayedValue > 0.01)
				{
					powerUpTimeIndicatorDisplayedValue += dif;
				}
				else
				{
					powerUpTimeIndicatorDisplayedValue = powerUpTimeIndicatorDesiredValue;
				}

				powerUpTimeIndicator.Value = powerUpTimeIndicatorDisplayedValue;
			}
		}
	}
	
	/// <summary>
	/// Serves both the pause and resume buttons. The current pause state decides which way it
	/// toggles.
	/// </summary>
	void PauseButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			if (GameMasterX.Instance().IsPaused())
			{
				GameMasterX.Instance().SetPaused( false );
				
				trickListMenu.Stop();
				cameraMan.EnablePlayerCamera();
				
				// Exactly which control panel to show?
				if (beforePausePanel == ghostRunControlsPanel)
				{
					panelManager.Dismiss();	// Because hiding control panel will take over now
					ShowGhostRunControls();
				}
				else if (beforePausePanel == ghostRunMiniControlsPanel)
				{
					panelManager.Dismiss();	// Because hiding control panel will take over now
					ShowMiniGhostRunControls();
				}
				else
				{
					ShowGameControls();
				}
				
				// Clearing on both resume and pause keeps stale announcer text off the next
				// screen.
				Announcer.instance.ClearAnnouncements();	// on round end, to clear ObjectiveArrow text
			}
			else	// Paused
			{
				GlobalGameOptions.Flush();	// In case of inappropriate suspend/quit on Android
				Advertise.HideTopOfScreenBanner();
				
				// Captured before HideGameControls and BringIn change CurrentPanel, otherwise
				// resume could not tell which controls to restore.
				beforePausePanel = panelManager.CurrentPanel;
				cameraMan.EnablePausedMenuCamera();
				
				GameMasterX.Instance().SetPaused( true );
					
				HideGameControls();
				HideGhostRunControls();
				
				panelManager.BringIn(pausePanel);
				pauseInformationText.Text = GameMasterX.Instance().GetPausedMenuText();

				Announcer.instance.ClearAnnouncements();
			}
		}
	}
	
	/// <summary>
	/// Clears any rotation on the button before activating it.
	/// </summary>
	public void ShowRetryChallengeButton()
	{
		retryChallengeButton.transform.localEulerAngles = Vector3.zero;
		retryChallengeButton.gameObject.active = true;
	}

	void RetryChallengeButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			GameMasterX.Instance().OnChallengeRetry();
		}
	}

	/// <summary>
	/// Dismisses the podium before GameMasterX starts the ending sequence.
	/// </summary>
	void PodiumContinueButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			panelManager.Dismiss();
			GameMasterX.Instance().ShowEndingSequence();
		}
	}
	
	//**********************************************************************
	//**********************************************************************
	
	void StartChallengeOkDelegate(ref POINTER_INFO ptr)
	{
		// Each challenge start button plays the click sound and hands its choice to the matching
		// GameMasterX challenge callback.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			GameMasterX.Instance().OnChallengeAccepted();
		}
	}

	//**********************************************************************
	//**********************************************************************
	
	void StartChallengeShowMeDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			GameMasterX.Instance().OnChallengeShowMe();
		}
	}

	//**********************************************************************
	//**********************************************************************
	
	void StartChallengeCancelDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			GameMasterX.Instance().OnChallengeDeclined();
		}
	}
	
	/// <summary>
	/// Hides the HUD first so the challenge panel appears alone.
	/// </summary>
	public void ShowChallengeStartPanel(string topic, string challengeText, bool hasShowMe)
	{
		HideGameControls();
		
		panelManager.BringIn(challengeStartPanel);
		
		// The "show me" button is shown only when the challenge has a demo. HideButton also
		// disables it, so it cannot be pressed while invisible.
		if (hasShowMe)
		{
			ShowButton(challengeStartShowMeButton);
		}
		else
		{
			HideButton(challengeStartShowMeButton);
		}
		
		challengeStartTopic.Text = topic;
		challengeStartText.Text = challengeText;
	}
	
	public void HideChallengeStartPanel()
	{
		// Dismisses only when this panel is on top, so it never closes an unrelated screen.
		if (panelManager.CurrentPanel == challengeStartPanel)
		{
			panelManager.Dismiss();
		}
	}

	//**********************************************************************
	//**********************************************************************
	
	void PlayLiteButtonDelegate(ref POINTER_INFO ptr)
	{
		// Both lite buttons defer entirely to levelSelectMenu.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			levelSelectMenu.PlayLite();
		}
	}
	
	void PlayLiteHighscoreReplayButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			levelSelectMenu.PlayLiteHighscoreReplay();
		}
	}

	//**********************************************************************
	//**********************************************************************
	
	void MiniMapButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();

			// The minimap camera is opened at the player's current position.
			cameraMan.EnableMiniMapCamera(GameMasterX.Instance().GetPlayerPosition());
			
			panelManager.BringIn(minimapPanel);
			
			Flurry.OnViewMinimap();
		}
	}
	
	void MiniMapBackButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			cameraMan.DisableMiniMapCamera();
			
			// Goes back to the pause panel, because the minimap button exists only there.
			panelManager.BringIn(pausePanel);
		}
	}

	//**********************************************************************
	//**********************************************************************
	
	void ControlsReferenceButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			ShowControlsReference();
			
			Flurry.OnViewControlReference();
		}
	}

	/// <summary>
	/// Records where the sequence started and resets its flags, then brings in the reference panel
	/// matching the current controls mode. A mode outside the six listed brings in no panel.
	/// </summary>
	public void ShowControlsReference()
	{
		// Set member vars
		showControlsReferencePreviousPanel = panelManager.CurrentPanel;
		hasShownControlsReferenceDetails = false;
		hasCalledShowControlsReference = true;
		
		// Show accordingly
		if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.STANDARD)
		{
			panelManager.BringIn(controlsReferenceStandardPanel);
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.SIMPLIFIED)
		{
			panelManager.BringIn(controlsReferenceSimplifiedPanel);
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.STANDARD_SLIDING)
		{
			panelManager.BringIn(controlsReferenceStandardSlidingPanel);
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.SIMPLIFIED_SLIDING)
		{
			panelManager.BringIn(controlsReferenceSimplifiedSlidingPanel);
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.STANDARD_STICK)
		{
			panelManager.BringIn(controlsReferenceStandardStickPanel);
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.SIMPLIFIED_STICK)
		{
			panelManager.BringIn(controlsReferenceSimplifiedStickPanel);
		}
	}

	void ControlsReferenceContinueButtonDelegate(ref POINTER_INFO ptr)
	{
		// This is to stop double-showing of details control reference (so they don't have to hit twice)
		if (!hasCalledShowControlsReference)
		{
			return;
		}
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			// NEW: open the 2nd control reference panel at 1st ever start - don't make the player go through multiple taps just for first ever start
			if (!hasShownControlsReferenceDetails)
			{
				hasShownControlsReferenceDetails = true;
				panelManager.BringIn(controlsReferenceDetailsPanel);
			}
			else if (showControlsReferencePreviousPanel == pausePanel)
			{
				// hasShownControlsReferenceDetails stays true here. It is reset only by the next
				// ShowControlsReference call.
				panelManager.BringIn(pausePanel);
				hasCalledShowControlsReference = false;
			}
			else
			{
				hasCalledShowControlsReference = false;
				panelManager.Dismiss();
				GameMasterX.Instance().ContinueStartup();
			}
		}
	}
	
	//**********************************************************************
	//**********************************************************************
	
	void TricksListButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			trickListMenu.Show();
			
			Flurry.OnViewTrickList();
		}
	}
	
	void AchievementsListButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			achievementListMenu.Show();
			
			Flurry.OnViewAchievementList();
		}
	}

	//**********************************************************************
	//**********************************************************************
	
	public void ShowLevelSelectPanelButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			// Passes true to LevelSelectMenu.Show. The same handler serves the pause menu and
			// every end screen.
			levelSelectMenu.Show(true);
		}
	}
	
	void InstantDeathButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();

			// Triggered by the skull button; GameMasterX decides what ending this causes.
			GameMasterX.Instance().InstantDeath();
		}
	}

	void StartTimedWatchDemoButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();

			// So you can't start another while it's already going
			if (trickReferenceGhost.IsPlaying()==false)
			{
				cameraMan.EnableDemoReferenceCamera();
				
				// Stored before the demo replaces the panel, so OnDemoGhostRunPlaybackFinished can
				// bring it back.
				demoPreviousPanel = panelManager.CurrentPanel;
				
				Flurry.OnPlayTimedDemoGhostRun();

				// The camera and both callbacks are set before PlayDemoForLevel, so the start
				// callback is already in place when playback begins.
				trickReferenceGhost.SetCamera(playerCamera);
				trickReferenceGhost.SetCallbackOnStartDelegate(OnDemoGhostRunPlaybackStarted);
				trickReferenceGhost.SetCallbackOnFinishDelegate(OnDemoGhostRunPlaybackFinished);
				// The demo is always the timed mode on MAP_ID.SCHOOL, at the player's current
				// difficulty.
				trickReferenceGhost.PlayDemoForLevel(GAME_MODE.TIMED, GlobalGameOptions.GetGameDifficulty(), MAP_ID.SCHOOL);
			}
		}
	}
	
	/// <summary>
	/// Called by the demo ghost when playback starts. It shows the mini controls, and the kill,
	/// pause and restart buttons that ShowMiniGhostRunControls turns on are then hidden again.
	/// </summary>
	public void OnDemoGhostRunPlaybackStarted()
	{
		ShowMiniGhostRunControls();
		HideKillPauseRestartButtons();
		
		Announcer.instance.Restart();
		Announcer.instance.AnnounceDemo();
	}
	
	/// <summary>
	/// Called by the demo ghost when playback ends. It restores the player camera and the panel
	/// saved in demoPreviousPanel.
	/// </summary>
	public void OnDemoGhostRunPlaybackFinished()
	{
		HideGhostRunControls();
		cameraMan.EnablePlayerCamera();
		
		if (demoPreviousPanel == null)
		{
			panelManager.Dismiss();
		}
		else
		{
			panelManager.BringIn(demoPreviousPanel);
		}
	}

	//**********************************************************************
	//**********************************************************************
	
	void PauseOptionsButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();

			// Passes true to OptionsMenu.Show.
			optionsMenu.Show(true);
		}
	}

	//**********************************************************************
	//**********************************************************************
	
	public void ShowOurInterstitial()
	{
		// Pauses and clears the HUD, then brings in one of the ad panels at random. Because
		// Random.Range excludes its upper bound, any index from 0 to Length-1 can be chosen.
		showingOurInterstitial = true;
		GameMasterX.Instance().SetPaused( true );	
		HideGameControls();
		HideGhostRunControls();
		
		Announcer.instance.ClearAnnouncements();
		
		panelManager.BringIn(interstitialAdPanels[UnityEngine.Random.Range(0, interstitialAdPanels.Length)]);
	}

	void OurInterstitialAdBuyNowButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			// Both ad buttons unpause and clear the flag before acting, so the following restart
			// or quit runs with the game unpaused.
			showingOurInterstitial = false;
			GameMasterX.Instance().SetPaused( false );
			
			soundFXManager.PlayMenuButtonFX();
			
			Application.OpenURL(Constants.GetBuyFullVersionURL());
			
			// Finishes whichever action triggered the ad, as recorded by the restart or quit
			// handler.
			if (quitAfterOurInterstitial)
			{
				GameMasterX.Instance().QuitToMenu();
			}
			else
			{
				GameMasterX.Instance().Restart();
			}
		}
	}
	
	void OurInterstitialAdNotYetButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			showingOurInterstitial = false;
			GameMasterX.Instance().SetPaused( false );
			
			soundFXManager.PlayMenuButtonFX();
			
			if (quitAfterOurInterstitial)
			{
				GameMasterX.Instance().QuitToMenu();
			}
			else
			{
				GameMasterX.Instance().Restart();
			}
		}
	}

	//**********************************************************************
	//**********************************************************************
	
	void RestartButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			panelManager.Dismiss();		// datm. Was causing bug where, upon dying, hit EndGameButton, then Restart, it'd leave control buttons onscreen
			soundFXManager.PlayMenuButtonFX();
			
			// Set before asking for an interstitial so the ad panel knows to restart afterwards.
			quitAfterOurInterstitial = false;

			Advertise.ShowInterstitial();
			
			// If an interstitial of our own is now showing, the restart is left to its buttons;
			// otherwise it happens at once.
			if (!showingOurInterstitial)
			{
				GameMasterX.Instance().Restart();
			}
		}
	}

	void QuitButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			// Set before asking for an interstitial so the ad panel knows to quit afterwards.
			quitAfterOurInterstitial = true;

			Advertise.ShowInterstitial();
			
			// If an interstitial of our own is now showing, the quit is left to its buttons;
			// otherwise it happens at once.
			if (!showingOurInterstitial)
			{
				GameMasterX.Instance().QuitToMenu();
			}
		}
	}
	
	void NextRoundButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();	
			GameMasterX.Instance().NextRound();
		}
	}

	void ReplayButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			// Used on both the competition and timed end screens to watch the ghost run again.
			GameMasterX.Instance().ReplayGhostRun();
		}
	}
	
	public void ShowLoadingPanel() 
	{
		Announcer.instance.ClearAnnouncements();
		panelManager.BringIn(loadingPanel);
	}

	public void ShowMiniLoadingPanel()
	{
		Announcer.instance.ClearAnnouncements();
		panelManager.BringIn(miniLoadingPanel);
	}

	//**********************************************************************
	//**********************************************************************

	public void ShowGhostRunControls()
	{
		// Brings in the full replay panel and hides the top banner.
		panelManager.BringIn(ghostRunControlsPanel);

		Advertise.HideTopOfScreenBanner();
		
		// Reset them all; could be leftover from torrent of clicking and "playback finished" screen
		ghostrunJumpForwardButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		ghostrunJumpBackwardButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		ghostrunSpeedForwardButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		ghostrunSpeedBackwardButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		
		ghostrunJumpForwardButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		ghostrunJumpBackwardButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		ghostrunSpeedForwardButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		ghostrunSpeedBackwardButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		
		// The recording button is switched off when this check fails, and nothing in this class
		// switches it back on.
		if (!Constants.CanUseKamcord())
		{
			ghostrunKamcordButton.gameObject.active = false;
		}
		
		// Replay view also shows the progress bar, lives, score and the kill, pause and restart
		// buttons.
		ShowGhostRunProgressBar();
		ShowLifeBar();
		ShowScore();
		ShowKillPauseRestartButtons();
	}
	
	public void HideGhostRunControls()
	{
		// Dismisses only when either replay panel is on top, then hides every HUD element a replay
		// may have shown.
		if (panelManager.CurrentPanel == ghostRunControlsPanel)
		{
			panelManager.Dismiss();
		}
		else if (panelManager.CurrentPanel == ghostRunMiniControlsPanel)
		{
			panelManager.Dismiss();
		}
		
		HideKillPauseRestartButtons();
		HidePlayerControls();
		HideDeviceBalanceIndicator();
		HideGhostRunProgressBar();

		HideLifeBar();
		HideScore();
		HidePowerUpTimeIndicator();
		HideBulletTimeIndicator();
		HideTurboTimeIndicator();
		
		HideScreenshotWatermarks();	// cheap - just wasn't already guaranteed
	}

	public void ShowMiniGhostRunControls()
	{
		// The same DISABLED then NORMAL cycle as in ShowGhostRunControls clears the state of the
		// two mini buttons.
		panelManager.BringIn(ghostRunMiniControlsPanel);

		ghostrunMiniSpeedBackwardButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		ghostrunMiniSpeedBackwardButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		
		ghostrunMiniStopButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		ghostrunMiniStopButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);

		ShowKillPauseRestartButtons();
	}

	/// <summary>
	/// Replay variant: shows the tilt text and sets the angle directly, without smoothing.
	/// </summary>
	public void ShowGhostRunDeviceBalanceIndicator(float angle)
	{
		ShowDeviceBalanceIndicator(angle, 0.1f, true, false);
	}
	
	/// <summary>
	/// Live-play variant: eases the angle and shows no tilt text.
	/// </summary>
	public void ShowDeviceBalanceIndicator(float angle)
	{
		ShowDeviceBalanceIndicator(angle, 0.1f, false, true);
	}

	private void ShowDeviceBalanceIndicator(float angle, float minAngle, bool withText, bool withSmoothing)
	{
		// While paused, the timer advances by realDeltaTime; during play it uses Time.deltaTime.
		if (GameMasterX.Instance().IsPaused())
		{
			deviceBalanceIndicatorTimer += realDeltaTime;
		}
		else
		{
			deviceBalanceIndicatorTimer += Time.deltaTime;
		}

		if (!deviceBalanceIndicatorGO.active)
		{
			// On first use the indicator stays hidden until the timer passes 0.2 s, which filters
			// out brief calls.
			if (deviceBalanceIndicatorTimer < 0.2f)
			{
				return;
			}
			deviceBalanceIndicatorGO.SetActiveRecursively(true);
			deviceBalanceIndicatorLastTiltTime = 0.0f;
		}

		float dstAngle = 0;
		if (angle > minAngle)
		{
			if (deviceBalanceIndicatorTimer < 0.2f)
			{
				return;
			}
			deviceBalanceIndicatorLastTiltTime = Time.time;

			deviceBalanceIndicator.SetColor( Color.white );
			
			// angle is treated as a fraction of the full 45 degree swing. For example, 0.3 gives
			// 13.5 degrees and "Keep Balanced", while 0.8 gives 36 degrees and "Tilt
			// Anti-Clockwise". Mathf.Lerp clamps its t, so values above 1 stop at 45.
			dstAngle = Mathf.Lerp(0, 45, angle);
			
			if (withText)
			{
				if (angle > 0.5f)
				{
					Announcer.instance.AnnounceSimulationTiltInput("Tilt Anti-Clockwise", Color.white);
				}
				else
				{
					Announcer.instance.AnnounceSimulationTiltInput("Keep Balanced", Color.gray);
				}
			}
		}
		else if (angle < -minAngle)
		{
			if (deviceBalanceIndicatorTimer < 0.2f)
			{
				return;
			}
			deviceBalanceIndicatorLastTiltTime = Time.time;

			deviceBalanceIndicator.SetColor( Color.white );
			
			// Mirror of the positive branch. For example, -0.8 gives -36 degrees and "Tilt
			// Clockwise".
			dstAngle = Mathf.Lerp(0, -45, -angle);
			
			if (withText)
			{
				if (angle < -0.5f)
				{
					Announcer.instance.AnnounceSimulationTiltInput("Tilt Clockwise", Color.white);
				}
				else
				{
					Announcer.instance.AnnounceSimulationTiltInput("Keep Balanced", Color.gray);
				}
			}
		}
		else if (Time.time - deviceBalanceIndicatorLastTiltTime > 1.0f)
		{
			// Fade out
			deviceBalanceIndicatorTimer = 0;
			deviceBalanceIndicator.SetColor( whiteFadedColor );
			
			if (withText)
			{
				Announcer.instance.AnnounceSimulationTiltInput(emptyString, Color.white);
			}
		}
		
		if (withSmoothing)
		{
			// Within 10 degrees, the angle eases by realDeltaTime per call; beyond that, ten times
			// faster. For example, from 0 toward 36 at 0.02 s it moves to 7.2, then 12.96, then
			// slows once within 10 degrees.
			if (Mathf.Abs(dstAngle - deviceBalanceIndicatorV3z.z) <= 10)
			{
				deviceBalanceIndicatorV3z.z = Mathf.Lerp(deviceBalanceIndicatorV3z.z, dstAngle, realDeltaTime);
			}
			else
			{
				deviceBalanceIndicatorV3z.z = Mathf.Lerp(deviceBalanceIndicatorV3z.z, dstAngle, realDeltaTime * 10);
			}
		}
		else
		{
			deviceBalanceIndicatorV3z.z = dstAngle;
		}
		deviceBalanceIndicatorTransform.localEulerAngles = deviceBalanceIndicatorV3z;
	}
	
	public void HideDeviceBalanceIndicator()
	{
		// Only acts when the indicator is visible. It resets the timer and clears the tilt text if
		// the Announcer still exists.
		if (deviceBalanceIndicatorGO.active)
		{
			deviceBalanceIndicatorGO.SetActiveRecursively(false);
			deviceBalanceIndicatorTimer = 0;
			
			if (Announcer.instance)
			{
				Announcer.instance.AnnounceSimulationTiltInput(emptyString, Color.white);
			}
		}
	}

	void GhostrunJumpForwardButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			// The ghost run buttons drive the reference ghost while it is playing and the recorded
			// run otherwise, so one panel serves both.
			if (trickReferenceGhost.IsPlaying())
			{
				trickReferenceGhost.JumpForward();
			}
			else
			{
				ghostRun.JumpForward();
			}
		}
	}
	
	void GhostrunJumpBackwardButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			if (trickReferenceGhost.IsPlaying())
			{
				trickReferenceGhost.JumpBackward();
			}
			else
			{
				ghostRun.JumpBackward();
			}
		}
	}

	void GhostrunSpeedForwardButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			// Press turns the speed-up on. Any off event, whether release, slide off or tap, turns
			// it off again, which makes this a hold-to-use button.
			if (trickReferenceGhost.IsPlaying())
			{
				trickReferenceGhost.SpeedForward(true);
			}
			else
			{
				ghostRun.SpeedForward(true);
			}
		}
		else if (IsButtonOffEvent(ptr.evt))
		{
			if (trickReferenceGhost.IsPlaying())
			{
				trickReferenceGhost.SpeedForward(false);
			}
			else
			{
				ghostRun.SpeedForward(false);
			}
		}
	}
	
	void GhostrunSpeedBackwardButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			if (trickReferenceGhost.IsPlaying())
			{
				trickReferenceGhost.SpeedBackward(true);
			}
			else
			{
				ghostRun.SpeedBackward(true);
			}
		}
		else if (IsButtonOffEvent(ptr.evt))
		{
			if (trickReferenceGhost.IsPlaying())
			{
				trickReferenceGhost.SpeedBackward(false);
			}
			else
			{
				ghostRun.SpeedBackward(false);
			}
		}
	}
	
	void GhostrunStopButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			if (trickReferenceGhost.IsPlaying())
			{
				// Both branches end playback through FinishGhostRun with false and 0f.
				trickReferenceGhost.FinishGhostRun(false, 0f);
			}
			else
			{
				ghostRun.FinishGhostRun(false, 0f);
			}
		}
	}
	
	//**********************************************************************
	//**********************************************************************

	public void ShowGhostRunProgressBar()
	{
		// Activation is changed only when needed, so repeated calls do not re-run
		// SetActiveRecursively.
		if (!ghostrunProgressBarGO.active)
		{
			ghostrunProgressBarGO.SetActiveRecursively(true);
		}
	}

	public void HideGhostRunProgressBar()
	{
		if (ghostrunProgressBarGO.active)
		{
			ghostrunProgressBarGO.SetActiveRecursively(false);
		}
	}

	public void SetGhostRunProgressValue(float v)
	{
		// Value is passed straight to the bar; the caller decides the range.
		ghostrunProgressBar.Value = v;
	}
	
	//**********************************************************************
	//**********************************************************************

	public void ShowPowerupIndicators()
	{
		// Below full charge, the bar is shown and both buttons hidden. At full charge, the buttons
		// replace the bar only while the game is on and accepts input; otherwise nothing changes
		// until a later call.
		if (powerUpTimeIndicatorDesiredValue < 1.0f)
		{
			ShowPowerUpTimeIndicator();
			HideBulletTimeButton();
			HideTurboTimeButton();
		}
		else if (GameMasterX.Instance().IsGameOn()
				 && GameMasterX.Instance().CanAcceptPlayerInput())
		{
			HidePowerUpTimeIndicator();
			ShowBulletTimeButton();
			ShowTurboTimeButton();
		}
	}

	public void HidePowerUpIndicators()
	{
		// Hides the bar and both buttons but leaves the countdown bars alone.
		HidePowerUpTimeIndicator();
		HideBulletTimeButton();
		HideTurboTimeButton();
	}
	
	//**********************************************************************
	//**********************************************************************

	public void ShowPowerUpTimeIndicator()
	{
		if (!powerUpTimeIndicatorGO.active)
		{
			powerUpTimeIndicatorGO.SetActiveRecursively(true);
		}
	}

	public void HidePowerUpTimeIndicator()
	{
		if (powerUpTimeIndicatorGO.active)
		{
			powerUpTimeIndicatorGO.SetActiveRecursively(false);
		}
	}
	
	public void SetPowerUpTimeIndicatorValue(float v)
	{
		// Skips the update only when the value is unchanged and the bar is visible. A repeated 1.0
		// with the bar hidden still reaches ShowPowerupIndicators, so the buttons can appear once
		// input is accepted.
		if (powerUpTimeIndicatorDesiredValue == v
			&& powerUpTimeIndicatorGO.active)
		{
			return;
		}
		
		powerUpTimeIndicatorDesiredValue = v;
		ShowPowerupIndicators();
	}

	//**********************************************************************
	//**********************************************************************

	public void ShowTurboTimeIndicator()
	{
		// Turbo countdown is exclusive: it hides the turbo button, the bullet time bar and button,
		// and the charge bar.
		if (!turboTimeIndicatorGO.active)
		{
			turboTimeIndicatorGO.SetActiveRecursively(true);
		}
		
		if (turboTimeButtonGO.active)
		{
			turboTimeButtonGO.SetActiveRecursively(false);
		}
		
		if (bulletTimeIndicatorGO.active)
		{
			bulletTimeIndicatorGO.SetActiveRecursively(false);
		}
		if (bulletTimeButtonGO.active)
		{
			bulletTimeButtonGO.SetActiveRecursively(false);
		}
		
		if (powerUpTimeIndicatorGO.active)
		{
			powerUpTimeIndicatorGO.SetActiveRecursively(false);
		}
	}

	public void HideTurboTimeIndicator()
	{
		if (turboTimeIndicatorGO.active)
		{
			turboTimeIndicatorGO.SetActiveRecursively(false);
		}
	}
	
	public void SetTurboTimeIndicatorValue(float v)
	{
		// Value is passed straight to the countdown bar.
		turboTimeIndicator.Value = v;
	}
	
	//**********************************************************************
	//**********************************************************************

	void HideTurboTimeButton()
	{
		if (turboTimeButtonGO.active)
		{
			turboTimeButtonGO.SetActiveRecursively(false);
		}
	}

	void ShowTurboTimeButton()
	{
		// The button and the turbo countdown never show together.
		if (turboTimeIndicatorGO.active)
		{
			turboTimeIndicatorGO.SetActiveRecursively(false);
		}
		
		if (!turboTimeButtonGO.active)
		{
			turboTimeButtonGO.SetActiveRecursively(true);
		}
	}
	
	//**********************************************************************
	//**********************************************************************

	public void ShowBulletTimeIndicator()
	{
		// Bullet time countdown is exclusive in the same way as the turbo one.
		if (!bulletTimeIndicatorGO.active)
		{
			bulletTimeIndicatorGO.SetActiveRecursively(true);
		}
		
		if (bulletTimeButtonGO.active)
		{
			bulletTimeButtonGO.SetActiveRecursively(false);
		}
		
		if (turboTimeButtonGO.active)
		{
			turboTimeButtonGO.SetActiveRecursively(false);
		}
		if (turboTimeIndicatorGO.active)
		{
			turboTimeIndicatorGO.SetActiveRecursively(false);
		}
		
		if (powerUpTimeIndicatorGO.active)
		{
			powerUpTimeIndicatorGO.SetActiveRecursively(false);
		}
	}

	public void HideBulletTimeIndicator()
	{
		if (bulletTimeIndicatorGO.active)
		{
			bulletTimeIndicatorGO.SetActiveRecursively(false);
		}
	}
	
	public void SetBulletTimeIndicatorValue(float v)
	{
		bulletTimeIndicator.Value = v;
	}
	
	//**********************************************************************
	//**********************************************************************

	void HideBulletTimeButton()
	{
		if (bulletTimeButtonGO.active)
		{
			bulletTimeButtonGO.SetActiveRecursively(false);
		}
	}

	void ShowBulletTimeButton()
	{
		// The button and the bullet time countdown never show together.
		if (bulletTimeIndicatorGO.active)
		{
			bulletTimeIndicatorGO.SetActiveRecursively(false);
		}
		
		if (!bulletTimeButtonGO.active)
		{
			bulletTimeButtonGO.SetActiveRecursively(true);
		}
	}
	
	//**********************************************************************
	//**********************************************************************
	
	void BulletTimeButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			// Empties the charge target first. Update then snaps the bar to 0, because the gap is
			// negative, and it refills as new values arrive.
			powerUpTimeIndicatorDesiredValue = 0.0f;
			playerBMX.ActivateBulletTime();
		}
	}

	void TurboTimeButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			powerUpTimeIndicatorDesiredValue = 0.0f;
			playerBMX.ActivateTurboTime();
		}
	}
	
	//**********************************************************************
	//**********************************************************************
	
	public void ShowSimulationStandardControls()
	{
		// Simulation wrappers show a mode's control panel without bringing it in through
		// panelManager, and put its input handler into simulation mode.
		ShowPlayerStandardControls(true);
	}
	
	public void ShowSimulationStandardSlidingControls()
	{
		ShowPlayerStandardSlidingControls(true);
	}
	
	public void ShowSimulationSimplifiedControls()
	{
		ShowPlayerSimplifiedControls(true);
	}
	
	public void ShowSimulationSimplifiedSlidingControls()
	{
		ShowPlayerSimplifiedSlidingControls(true);
	}
	
	public void ShowSimulationStandardStickControls()
	{
		ShowPlayerStandardStickControls(true);
	}
	
	public void ShowSimulationSimplifiedStickControls()
	{
		ShowPlayerSimplifiedStickControls(true);
	}

	public void HideSimulationControls()
	{
		// Dismisses the current panel, then hides the controls, lives, score and power-up bars,
		// and the kill, pause and restart buttons.
		panelManager.Dismiss();
		
		HidePlayerControls();
		HideLifeBar();
		HideScore();
		HidePowerUpTimeIndicator();
		HideBulletTimeIndicator();
		HideTurboTimeIndicator();
		
		HideKillPauseRestartButtons();
	}
		
	public void ShowGameControls()
	{
		// The top banner is shown only when GameMasterX allows it.
		if (GameMasterX.Instance().ShouldShowBanner())
		{
			Advertise.ShowTopOfScreenBanner(false);
		}
		
		ShowPlayerControls();
		ShowLifeBar();
		ShowScore();
		// Goes through ShowPowerupIndicators, so either the charge bar or the two buttons appear,
		// depending on the charge.
		ShowPowerupIndicators();
		
		ShowKillPauseRestartButtons();
	}
	
	public void HideGameControls()
	{
		// Hides every in-play element, including the balance bar, the tilt indicator and the retry
		// button.
		HidePlayerControls();
		HideLifeBar();
		HideScore();
		HideBalanceBar();
		HidePowerUpTimeIndicator();
		HideBulletTimeIndicator();
		HideTurboTimeIndicator();
		
		HideBulletTimeButton();
		HideTurboTimeButton();
		
		HideDeviceBalanceIndicator();
		
		HideKillPauseRestartButtons();
		
		retryChallengeButton.gameObject.active = false;
	}
	
	public void HideKillPauseRestartButtons()
	{
		// HideButton disables each button as well as hiding it, so hidden buttons cannot be
		// pressed.
		HideButton(endGameButton);
		HideButton(pauseButton);
		HideButton(resetButton);
	}
	
	public void ShowKillPauseRestartButtons()
	{
		// The skull button is optional; pause and restart are always shown.
		if (GlobalGameOptions.hasKillSelfButton)
		{
			ShowButton(endGameButton);
		}
		
		ShowButton(pauseButton);
		ShowButton(resetButton);
	}
	
	public void ShowPlayerControls()
	{
		// Picks one panel by controls mode. Both stick modes end up on the same button-tilt panel.
		if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.STANDARD)
		{
			ShowPlayerStandardControls();
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.SIMPLIFIED)
		{
			ShowPlayerSimplifiedControls();
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.STANDARD_SLIDING)
		{
			ShowPlayerStandardSlidingControls();
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.SIMPLIFIED_SLIDING)
		{
			ShowPlayerSimplifiedSlidingControls();
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.STANDARD_STICK)
		{
			ShowPlayerStandardStickControls();
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.SIMPLIFIED_STICK)
		{
			ShowPlayerSimplifiedStickControls();
		}
	}
	
	public void ShowPlayerStandardControls(bool simulationMode = false)
	{
		// In simulation mode, the panel is only activated, not brought in, so it can appear over
		// whatever panel is current. It is only reactivated when it is off or not already
		// simulating.
		if (simulationMode)
		{
			// Only switch on if it's not already ON and set to simulation mode
			if (!standardControlsPanelGO.active || !playerInputStandard.IsSimulationMode())
			{
				standardControlsPanelGO.SetActiveRecursively(true);
				playerInputStandard.Restart();			// for some reason sets "simulationMode = false" so do it always
			}
		}
		else
		{
			// Normal play brings the panel in, activates it and restarts its input every time.
			panelManager.BringIn(standardControlsPanel);
			standardControlsPanelGO.SetActiveRecursively(true);
			playerInputStandard.Restart();
		}
		
		// Applied on both paths after any Restart, so the handler ends in the requested mode.
		playerInputStandard.SetSimulationMode(simulationMode);
	}
	
	public void ShowPlayerSimplifiedControls(bool simulationMode = false)
	{
		if (simulationMode)
		{
			// Only switch on if it's not already ON and set to simulation mode
			if (!simplifiedControlsPanelGO.active || !playerInputSimplified.IsSimulationMode())
			{
				simplifiedControlsPanelGO.SetActiveRecursively(true);
				playerInputSimplified.Restart();			// for some reason sets "simulationMode = false" so do it always
			}
		}
		else
		{
			panelManager.BringIn(simplifiedControlsPanel);
			simplifiedControlsPanelGO.SetActiveRecursively(true);
			playerInputSimplified.Restart();
		}
		
		playerInputSimplified.SetSimulationMode(simulationMode);
	}
	
	public void ShowPlayerSimplifiedSlidingControls(bool simulationMode = false)
	{
		if (simulationMode)
		{
			// Only switch on if it's not already ON and set to simulation mode
			if (!simplifiedSlidingControlsPanelGO.active || !playerInputSimplifiedSliding.IsSimulationMode())
			{
				simplifiedSlidingControlsPanelGO.SetActiveRecursively(true);
				playerInputSimplifiedSliding.Restart();			// for some reason sets "simulationMode = false" so do it always
			}
		}
		else
		{
			panelManager.BringIn(simplifiedSlidingControlsPanel);
			simplifiedSlidingControlsPanelGO.SetActiveRecursively(true);
			playerInputSimplifiedSliding.Restart();
		}
		
		playerInputSimplifiedSliding.SetSimulationMode(simulationMode);
	}
	
	public void ShowPlayerStandardSlidingControls(bool simulationMode = false)
	{
		if (simulationMode)
		{
			// Only switch on if it's not already ON and set to simulation mode
			if (!standardSlidingControlsPanelGO.active || !playerInputStandardSliding.IsSimulationMode())
			{
				standardSlidingControlsPanelGO.SetActiveRecursively(true);
				playerInputStandardSliding.Restart();			// for some reason sets "simulationMode = false" so do it always
			}
		}
		else
		{
			panelManager.BringIn(standardSlidingControlsPanel);
			standardSlidingControlsPanelGO.SetActiveRecursively(true);
			playerInputStandardSliding.Restart();
		}
		
		playerInputStandardSliding.SetSimulationMode(simulationMode);
	}
	
	public void ShowPlayerStandardStickControls(bool simulationMode = false)
	{
		// Shares buttonTiltControlsPanel and playerInputStick with
		// ShowPlayerSimplifiedStickControls.
		if (simulationMode)
		{
			// Only switch on if it's not already ON and set to simulation mode
			if (!buttonTiltControlsPanelGO.active || !playerInputStick.IsSimulationMode())
			{
				buttonTiltControlsPanelGO.SetActiveRecursively(true);
				playerInputStick.Restart();			// for some reason sets "simulationMode = false" so do it always
			}
		}
		else
		{
			panelManager.BringIn(buttonTiltControlsPanel);
			buttonTiltControlsPanelGO.SetActiveRecursively(true);
			playerInputStick.Restart();
		}
		
		playerInputStick.SetSimulationMode(simulationMode);
	}
	
	public void ShowPlayerSimplifiedStickControls(bool simulationMode = false)
	{
		// Same panel and handler as the standard stick version.
		if (simulationMode)
		{
			// Only switch on if it's not already ON and set to simulation mode
			if (!buttonTiltControlsPanelGO.active || !playerInputStick.IsSimulationMode())
			{
				buttonTiltControlsPanelGO.SetActiveRecursively(true);
				playerInputStick.Restart();			// for some reason sets "simulationMode = false" so do it always
			}
		}
		else
		{
			panelManager.BringIn(buttonTiltControlsPanel);
			buttonTiltControlsPanelGO.SetActiveRecursively(true);
			playerInputStick.Restart();
		}
		
		playerInputStick.SetSimulationMode(simulationMode);
	}

	public void HidePlayerControls()
	{
		// Every assigned handler is restarted regardless of mode, so none keeps held input after
		// the controls disappear.
		if (playerInputStandard)
		{
			playerInputStandard.Restart();
		}
		
		if (playerInputSimplified)
		{
			playerInputSimplified.Restart();
		}
		
		if (playerInputSimplifiedSliding)
		{
			playerInputSimplifiedSliding.Restart();
		}
		
		if (playerInputStandardSliding)
		{
			playerInputStandardSliding.Restart();
		}

		if (playerInputStick)
		{
			playerInputStick.Restart();
		}
		
		// Dismisses only if a control panel is on top, leaving menus such as pause or screenshot
		// alone.
		if (panelManager.CurrentPanel == standardControlsPanel 
			|| panelManager.CurrentPanel == simplifiedControlsPanel
			|| panelManager.CurrentPanel == simplifiedSlidingControlsPanel
			|| panelManager.CurrentPanel == standardSlidingControlsPanel
			|| panelManager.CurrentPanel == buttonTiltControlsPanel)
		{
			panelManager.Dismiss();
		}
		
		// Each panel GameObject is null-checked and deactivated only if active.
		if (standardControlsPanelGO && standardControlsPanelGO.active)
		{
			standardControlsPanelGO.SetActiveRecursively(false);
		}
		if (simplifiedControlsPanelGO && simplifiedControlsPanelGO.active)
		{
			simplifiedControlsPanelGO.SetActiveRecursively(false);
		}
		if (simplifiedSlidingControlsPanelGO && simplifiedSlidingControlsPanelGO.active)
		{
			simplifiedSlidingControlsPanelGO.SetActiveRecursively(false);
		}
		if (standardSlidingControlsPanelGO && standardSlidingControlsPanelGO.active)
		{
			standardSlidingControlsPanelGO.SetActiveRecursively(false);
		}
		if (buttonTiltControlsPanelGO && buttonTiltControlsPanelGO.active)
		{
			buttonTiltControlsPanelGO.SetActiveRecursively(false);
		}
	}
	
	public void HintTrickButtonPress(BIKE_TRICK trick)
	{
		// Forwards the trick hint to the handler for the current mode; both stick modes go to
		// playerInputStick.
		if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.STANDARD)
		{
			playerInputStandard.HintTrickButtonPress(trick);
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.SIMPLIFIED)
		{
			playerInputSimplified.HintTrickButtonPress(trick);
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.STANDARD_SLIDING)
		{
			playerInputStandardSliding.HintTrickButtonPress(trick);
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.SIMPLIFIED_SLIDING)
		{
			playerInputSimplifiedSliding.HintTrickButtonPress(trick);
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.STANDARD_STICK)
		{
			playerInputStick.HintTrickButtonPress(trick);
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.SIMPLIFIED_STICK)
		{
			playerInputStick.HintTrickButtonPress(trick);
		}
	}
	
	public void HintGrindButtonPress(BIKE_TRICK trick)
	{
		// Same dispatch as HintTrickButtonPress, for grind hints.
		if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.STANDARD)
		{
			playerInputStandard.HintGrindButtonPress(trick);
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.SIMPLIFIED)
		{
			playerInputSimplified.HintGrindButtonPress(trick);
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.STANDARD_SLIDING)
		{
			playerInputStandardSliding.HintGrindButtonPress(trick);
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.SIMPLIFIED_SLIDING)
		{
			playerInputSimplifiedSliding.HintGrindButtonPress(trick);
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.STANDARD_STICK)
		{
			playerInputStick.HintGrindButtonPress(trick);
		}
		else if (GameMasterX.Instance().GetPlayerControlsMode() == PLAYER_CONTROLS_MODE.SIMPLIFIED_STICK)
		{
			playerInputStick.HintGrindButtonPress(trick);
		}
	}

	//**********************************************************************
	//**********************************************************************

	void ShowBalanceBar()
	{
		// Toggles only the renderers of the arrow and bar.
		ShowSprite(balanceArrowGO);
		ShowSprite(balanceBarGO);
	}
	
	public void HideBalanceBar()
	{
		HideSprite(balanceArrowGO);
		HideSprite(balanceBarGO);
	}
	
	//**********************************************************************
	//**********************************************************************

	public void ShowLifeBar()
	{
		// Visibility only. ShowNumLives decides which icons are active, so a hidden icon stays
		// hidden.
		ShowSprite(life1GO);
		ShowSprite(life2GO);
		ShowSprite(life3GO);
	}
	
	public void HideLifeBar()
	{
		HideSprite(life1GO);
		HideSprite(life2GO);
		HideSprite(life3GO);
	}

	//**********************************************************************
	//**********************************************************************

	public void ShowScore()
	{
		// This overload only shows the label; ShowScore(int) sets the value to count toward.
		scoreTextGO.active = true;
	}
	
	public void HideScore()
	{
		scoreTextGO.active = false;
	}
	
	public void ShowScore(int newScore)
	{
		// Only stores the target. Update counts displayedScore up to it frame by frame.
		updateScoreIncrementally = true;
		score = newScore;
	}
	
	void UpdateScoreString(string scoreStr)
	{
		// Also saves the text on GhostRun.dataHolder. ShowScoreString does not, so only counter
		// and best-combo text is kept there.
		GhostRun.dataHolder.scoreString = scoreStr;
		scoreText.Text = scoreStr;
	}

	public void ShowBestComboScore(int comboScore, int comboLength)
	{
		updateScoreIncrementally = false;
		// Stops the counter so this text stays, and stores it through UpdateScoreString.
		UpdateScoreString(String.Format(strBestComboScoreFormat, comboScore, comboLength));
	}
	
	public void ShowScoreString(string scoreStr)
	{
		updateScoreIncrementally = false;
		// Writes only the label, without touching GhostRun.dataHolder.
		scoreText.Text = scoreStr;
	}
	
	//**********************************************************************
	//**********************************************************************

	public void ShowNumLives(int numLives)
	{
		// Repeated values return early. Values outside 0 to 3 update the cache but change no icon.
		if (displayedLives == numLives)
		{
			return;
		}
		displayedLives = numLives;

		switch (numLives)
		{
			case 0:
				life1GO.active = false;
				life2GO.active = false;
				life3GO.active = false;
				break;
				
			case 1:
				life1GO.active = true;
				life2GO.active = false;
				life3GO.active = false;
				break;
				
			case 2:
				life1GO.active = true;
				life2GO.active = true;
				life3GO.active = false;
				break;

			case 3:
				life1GO.active = true;
				life2GO.active = true;
				life3GO.active = true;
				break;
		}
	}

	//**********************************************************************
	//**********************************************************************

	public void ShowDamageOverlay()
	{
		damageOverlay.Show();
	}

	public void HideDamageOverlay()
	{
		if (damageOverlay)
		{
			damageOverlay.Clear();
		}
	}

	//**********************************************************************
	//**********************************************************************

	void StartScreenButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			// Shared by all start screens. It dismisses the panel, then lets GameMasterX continue
			// the startup sequence.
			panelManager.Dismiss();
			
			soundFXManager.PlayMenuButtonFX();
	
			GameMasterX.Instance().ContinueStartup();
		}
	}
	
	public void ShowStartStoryLevelScreen(string title, string objectives, string objectiveCountString)
	{
		// The HUD is hidden so the start screen stands alone until ContinueStartup.
		HideGameControls();
		
		soundFXManager.PlayPanelChangeFX();
		panelManager.BringIn(startStoryPanel);

		startStoryTitleText.Text = title;
		startStoryObjectivesText.Text = objectives;
		startStoryObjectivesCountText.Text = objectiveCountString;
	}

	public void ShowEndStoryLevelScreen(string objectives, string objectiveCountString, bool showResumeButton, bool showNextLevelButton)
	{
		soundFXManager.PlayPanelChangeFX();
		panelManager.BringIn(endStoryPanel);

		// The toggle state decides what EndStoryRestartOrResumeButtonDelegate does: 1 resumes and
		// 0 restarts.
		if (showResumeButton)
		{
			endStoryRestartOrResumeButton.SetToggleState(1);
		}
		else
		{
			endStoryRestartOrResumeButton.SetToggleState(0);
		}
		
		// The next level button is both hidden and disabled when there is no next level.
		if (showNextLevelButton)
		{
			ShowButton(endStoryNextLevelButton);
		}
		else
		{
			HideButton(endStoryNextLevelButton);
		}

		endStoryObjectivesText.Text = objectives;
		endStoryObjectivesCountText.Text = objectiveCountString;
	}

	void EndStoryNextLevelButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();

			// levelSelectMenu decides which story level comes next.
			levelSelectMenu.LoadNextStoryLevel();
		}
	}

	void EndStoryRestartOrResumeButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			panelManager.Dismiss();
			
			soundFXManager.PlayMenuButtonFX();
			
			// State 0 hands the same pointer to RestartButtonDelegate. Since its event is PRESS,
			// that handler dismisses again, plays the sound and runs the interstitial check before
			// restarting.
			if (endStoryRestartOrResumeButton.StateNum == 0)
			{
				RestartButtonDelegate(ref ptr);
			}
			else
			{
				GameMasterX.Instance().Resume();
			}
		}
	}

	public void ShowStartFreerideScreen(string title)
	{
		HideGameControls();

		soundFXManager.PlayPanelChangeFX();
		panelManager.BringIn(startFreeridePanel);

		// Only the title changes per level.
		startFreerideTitleText.Text = title;
	}

	public void ShowEndFreerideLevelScreen(string text)
	{
		soundFXManager.PlayPanelChangeFX();
		panelManager.BringIn(endFreeridePanel);

		// The caller supplies the whole result text.
		endFreerideText.Text = text;
	}

	public void ShowEndPlaybackLevelScreen()
	{
		soundFXManager.PlayPanelChangeFX();
		panelManager.BringIn(endPlaybackPanel);
	}

	public void ShowStartTimedScreen(string title)
	{
		HideGameControls();

		soundFXManager.PlayPanelChangeFX();
		panelManager.BringIn(startTimedPanel);

		startTimedTitleText.Text = title;
	}

	//**********************************************************************
	//**********************************************************************

	void ShowEndTimedLevelScreen()
	{
		// Used to open the end timed panel and to return to it from the score composers, without
		// touching the score texts. Level select is hidden in the non-full version or when the
		// debug flag is set.
		panelManager.BringIn(endTimedPanel);
		
		if (!GlobalGameOptions.IsFullVersion() || GlobalGameOptions.dbgDoDisableLevelSelect)
		{
			endTimedSelectLevelButton.gameObject.active = false;
		}
	}
	
	//**********************************************************************
	//**********************************************************************
	
	public void ShowEndTimedLevelScreen( ArrayList scoresTopList, int newestScore, bool allowBanner )
	{
		// Asks Advertise for an interstitial now, ahead of a later restart or quit.
		Advertise.RequestInterstitial();

		if (allowBanner)
		{
			Advertise.ShowTopOfScreenBanner(true);
		}

		soundFXManager.PlayPanelChangeFX();
		
		ShowEndTimedLevelScreen();
		
		// The map title fills {1} and the score {0}. For example, 12345 on a map titled "Park"
		// gives "Park Score: 12,345 points!".
		scoreFacebookPostNonEditableString = string.Format("{1} Score: {0:N0} points!", newestScore, GameMasterX.Instance().GetMapTitle());
		scoreFacebookPostText.Text = string.Format("I just scored {0:N0} points in Pocket BMX, {1} level.", newestScore, GameMasterX.Instance().GetMapTitle());
		scoreTwitterPostText.Text = string.Format("I just scored {0:N0} points in Pocket BMX, {1} level. #PocketBMX PocketBMX.example", newestScore, GameMasterX.Instance().GetMapTitle());

		// This could have died because format barfs on 0-length score list
		if (scoresTopList.Count == 0) 
		{
			return;
		}
				
		// Uses the first five entries as rows 1 to 5, each grouped with N0.
		String scoresTopListString =	String.Format("\t1.\t{0:N0}\n" +
														"\t2.\t{1:N0}\n" +
														"\t3.\t{2:N0}\n" +
														"\t4.\t{3:N0}\n" +
														"\t5.\t{4:N0}\n",
													scoresTopList[0], scoresTopList[1], scoresTopList[2], scoresTopList[3], scoresTopList[4] );
		endTimedScoreTopListText.SetMessage(scoresTopListString);

		String newScorePosString = emptyString;
		int i = 0;
		
		// Adds one blank line for each row above the match, so the overlay text lines up with that
		// row. For example, with [900, 700, 500, 300, 100] and a newest score of 500, the result
		// is two newlines, then "\t3.\t500". Entries are unboxed as int, so the list must hold
		// ints.
		for (i = 0; i < scoresTopList.Count; i++) 
		{
			if (newestScore == (int)scoresTopList[i]) 
			{
				newScorePosString += String.Format("\t{0}.\t{1:N0}\n", i + 1, newestScore);
				break;
			}
			else 
			{
				newScorePosString += "\n";
			}
		}

		// The loop ran through without a match: the score goes on a sixth line marked "-.", below
		// the five rows.
		if (i >= scoresTopList.Count) 
		{
			newScorePosString = String.Format("\n\n\n\n\n" +
													"\t-.\t{0:N0}", 
													 newestScore);
		}

		endTimedScoreTopListNewScoreText.SetMessage(newScorePosString);
	}
	
	public void ShowStartCompetitionScreen(string title, float roundLengthSec)
	{
		HideGameControls();

		soundFXManager.PlayPanelChangeFX();
		panelManager.BringIn(startCompetitionRunPanel);

		startCompetitionTitleText.Text = title;		
		// For example, a round length of 45 gives "3 x 45 sec runs. Best 2 counted."
		startCompetitionDetailsText.Text = string.Format("3 x {0} sec runs. Best 2 counted.", roundLengthSec);
	}
	
	public void ShowEndCompetitionPodiumScreen(int competitionPlacement, bool didClock)
	{
		soundFXManager.PlayPanelChangeFX();
		panelManager.BringIn(endCompetitionPodiumPanel);
		
		// All four medals are hidden first, so exactly one is shown afterwards.
		HideSprite(endCompetitionPodiumGold);
		HideSprite(endCompetitionPodiumSilver);
		HideSprite(endCompetitionPodiumBronze);
		HideSprite(endCompetitionPodiumNoMedal);	// JUST IN CASE
		
		// First place with didClock shows only the continue button, which leads to the ending
		// sequence. Every other result gets level select, restart and quit, with a medal for
		// places 1 to 3 and no medal otherwise.
		if (competitionPlacement == 1 && didClock)
		{
			HideButton(endCompetitionPodiumSelectLevelButton);
			HideButton(endCompetitionPodiumRestartButton);
			HideButton(endCompetitionPodiumQuitButton);
			ShowButton(endCompetitionPodiumContinueButton);
			
			ShowSprite(endCompetitionPodiumGold);
		}
		else
		{
			ShowButton(endCompetitionPodiumSelectLevelButton);
			ShowButton(endCompetitionPodiumRestartButton);
			ShowButton(endCompetitionPodiumQuitButton);
			HideButton(endCompetitionPodiumContinueButton);
			
			if (competitionPlacement == 1)
			{
				ShowSprite(endCompetitionPodiumGold);
			}
			else if (competitionPlacement == 2)
			{
				ShowSprite(endCompetitionPodiumSilver);
			}
			else if (competitionPlacement == 3)
			{
				ShowSprite(endCompetitionPodiumBronze);
			}
			else 
			{
				ShowSprite(endCompetitionPodiumNoMedal);
			}
		}
	}
	
	public void ShowEndRunScreen()
	{
		soundFXManager.PlayPanelChangeFX();
		panelManager.BringIn(endCompetitionRunPanel);
		
		// Just in case; we don't want to flicker it before the player times out.
		HideSprite(endCompetitionRunLeaderboardHeading);
		HideSprite(endCompetitionRunLeaderboardSubHeading);
	}
	
	public void ShowEndRunHeadings()
	{
		ShowSprite(endCompetitionRunLeaderboardHeading);
		ShowSprite(endCompetitionRunLeaderboardSubHeading);
	}

	public void ShowNewAchievements(AchievementsListContinue nextFunc, bool updateSocialNetworkingComposerText = true)
	{
		ArrayList newAchievements = Scoreboard.instance.GetNewAchievements();
		// The screen opens when there are new achievements, or always when the debug flag is set,
		// even with an empty list.
		if (GlobalGameOptions.dbgAlwaysShowAchievementScreen || newAchievements.Count > 0)
		{
			soundFXManager.PlayPanelChangeFX();
			
			// Stored so the continue, cancel, logout and send handlers can reopen this screen and
			// later continue.
			achievementListContinueFunc = nextFunc;
			
			panelManager.BringIn(achievementListInGamePanel);
			
			// Clears the list, then builds one item per achievement. The items are collected first
			// and added only after text sizing.
			achievementListInGameScrollList.ClearList(true);
			List<IUIListObject> itemsToAdd = new List<IUIListObject>();
			foreach (ACHIEVEMENT achievement in newAchievements)
			{
				GameObject itemGO = Instantiate(achievementListInGameItemPrefab) as GameObject;
				UIListItemContainer item = itemGO.GetComponent<UIListItemContainer>();
				// The colour tag before the name and instructions sets the item's text colour.
				item.Text = string.Concat("[#ff0044ff]", Constants.GetAchievementNameAndInstructions(achievement));
				itemsToAdd.Add(item);
			}
			// A single achievement gets singular wording; any other count, including 0 under the
			// debug flag, gets "{count} Achievements Earned!".
			if (newAchievements.Count == 1)
			{
				achievementListInGameTallyText.Text = "[#44ff00ff]Achievement Earned!";
			}
			else
			{
				achievementListInGameTallyText.Text = string.Format("[#44ff00ff]{0} Achievements Earned!", newAchievements.Count);
			}
			
			achievementListInGameFacebookPostNonEditableString = string.Concat("Achievement Earned: ", Scoreboard.instance.GetNewAchievementsAsString (false));
			// Composer texts are regenerated only on a fresh visit. Returns from the composers
			// pass false, so the player's edits survive.
			if (updateSocialNetworkingComposerText)
			{
				if (Scoreboard.instance.GetNumNewAchievements() == 1)
				{
					achievementListInGameFacebookPostText.Text = string.Format("I just earned the achievement {0} in Pocket BMX!", Scoreboard.instance.GetNewAchievementsAsString(true));
				}
				else 
				{
					achievementListInGameFacebookPostText.Text = string.Format("I just earned the achievements {0} in Pocket BMX!", Scoreboard.instance.GetNewAchievementsAsString(true));
				}
				
				if (Scoreboard.instance.GetNumNewAchievements() == 1)
				{
					achievementListInGameTwitterPostText.Text = string.Format("I just earned achievement {0} in #PocketBMX PocketBMX.example", Scoreboard.instance.GetNewAchievementsAsString(true));
				}
				else 
				{
					achievementListInGameTwitterPostText.Text = string.Format("I just earned achievements {0} in #PocketBMX PocketBMX.example", Scoreboard.instance.GetNewAchievementsAsString(false));
				}
			}
			
			// With a connection and a valid Facebook session, the saved count is shown; otherwise
			// the player is prompted to log in.
			if (Application.internetReachability != NetworkReachability.NotReachable 
				&& SocialNetworking.IsFacebookSessionValid())
			{
				if (SocialNetworking.GetFacebookAchievementsPostedCounter() == 1)
				{
					achievementListInGameFacebookText.Text = "Facebook Achievement Saved";
				}
				else 
				{
					achievementListInGameFacebookText.Text = string.Format("{0} Facebook Achievements Saved", SocialNetworking.GetFacebookAchievementsPostedCounter());
				}
			}
			else
			{
				achievementListInGameFacebookText.Text = "Log in to save\nFB Achievements";
			}
			
			// Since achievement names can be lengthy, it's important to re-size then add, rather than 1-by-1.
			UniversalSpriteTextSizer.instance.SizeSpriteTexts();
			foreach (IUIListObject item in itemsToAdd)
			{
				achievementListInGameScrollList.AddItem(item);
			}
			// Scrolls back to the top and selects the first item.
			achievementListInGameScrollList.ScrollListTo(0);
			achievementListInGameScrollList.SetSelectedItem(0);
		}
		else if (nextFunc != null)
		{
			nextFunc();
		}
	}

	void AchievementListContinueButtonDelegate(ref POINTER_INFO ptr)
	{
		// Reacts to TAP rather than PRESS, unlike most buttons here.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			soundFXManager.PlayMenuButtonFX();
			if (achievementListContinueFunc != null)
			{
				achievementListContinueFunc();
			}
		}
	}
	
	void AchievementListShowFacebookComposerButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			Advertise.HideTopOfScreenBanner();
			soundFXManager.PlayMenuButtonFX();
			// Without a session, this starts a login. OnFacebookLoginSucceeded then opens the
			// composer matching whichever panel is on top.
			if (!SocialNetworking.IsFacebookSessionValid())
			{
				SocialNetworking.FacebookLogin();
			}
			else
			{
				ShowAchievementListInGameFacebookComposerPanel();
			}
		}
	}
	
	void AchievementListShowTwitterComposerButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			Advertise.HideTopOfScreenBanner();
			soundFXManager.PlayMenuButtonFX();
			// Same login-first pattern for Twitter; OnTwitterLoginSucceeded finishes it.
			if (!SocialNetworking.IsTwitterSessionValid())
			{
				SocialNetworking.TwitterLogin();
			}
			else
			{
				ShowAchievementListInGameTwitterComposerPanel();
			}
		}
	}
	
	void AchievementListCancelComposerButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			// Returns by rebuilding the achievements screen. If Scoreboard no longer reports new
			// achievements, the continuation runs instead.
			ShowNewAchievements(achievementListContinueFunc, false);
		}
	}
	
	void AchievementListFacebookLogoutButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			SocialNetworking.FacebookLogout();
			
			ShowNewAchievements(achievementListContinueFunc, false);
		}
	}
	
	void AchievementListSendToFacebookButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			Flurry.OnPostFacebookAchievementMessage();
			
			// Posts the editable text with a fixed link, title and image, plus the non-editable
			// achievement line.
			SocialNetworking.PostFacebookMessageWithLinkAndLinkToImage(achievementListInGameFacebookPostText.Text, 
																	   "http://www.PocketBMX.example/", 
																	   "Pocket BMX Lite by MelraLia",
																	   "http://www.MelraLia.example/hotlinks/pocketbmxlite/PocketBMXFacebookMessage.png",
																	   achievementListInGameFacebookPostNonEditableString);
			
			// Returns to the list right after starting the post. Success or failure is announced
			// later by OnFacebookPostSucceeded or OnFacebookPostFailed.
			ShowNewAchievements(achievementListContinueFunc, false);
		}
	}
	
	void AchievementListTwitterLogoutButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			SocialNetworking.TwitterLogout();
			
			ShowNewAchievements(achievementListContinueFunc, false);
		}
	}
	
	void AchievementListSendToTwitterButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			Flurry.OnPostTwitterAchievementMessage();
			
			// Sends the achievement SpriteText unchanged, since the player cannot edit it.
			SocialNetworking.PostTwitterMessage(achievementListInGameTwitterPostText.Text);
			
			ShowNewAchievements(achievementListContinueFunc, false);
		}
	}

	void ScoreShowFacebookComposerButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			Advertise.HideTopOfScreenBanner();
			soundFXManager.PlayMenuButtonFX();
			if (!SocialNetworking.IsFacebookSessionValid())
			{
				SocialNetworking.FacebookLogin();
			}
			else
			{
				ShowScoreFacebookComposerPanel();
			}
		}
	}
	
	void ScoreShowTwitterComposerButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			Advertise.HideTopOfScreenBanner();
			soundFXManager.PlayMenuButtonFX();
			if (!SocialNetworking.IsTwitterSessionValid())
			{
				SocialNetworking.TwitterLogin();
			}
			else
			{
				ShowScoreTwitterComposerPanel();
			}
		}
	}
	
	void ScoreCancelComposerButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			// Returns to the end timed panel without regenerating the score or list texts.
			ShowEndTimedLevelScreen();
		}
	}
	
	void ScoreFacebookLogoutButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			SocialNetworking.FacebookLogout();
			
			ShowEndTimedLevelScreen();
		}
	}
	
	void ScoreSendToFacebookButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			Flurry.OnPostFacebookScoreMessage();
			
			// Same fixed link and image as the achievement post, with the score line as the
			// non-editable part.
			SocialNetworking.PostFacebookMessageWithLinkAndLinkToImage(scoreFacebookPostText.Text, 
																	   "http://www.PocketBMX.example/", 
																	   "Pocket BMX Lite by MelraLia",
																	   "http://www.MelraLia.example/hotlinks/pocketbmxlite/PocketBMXFacebookMessage.png",
																	   scoreFacebookPostNonEditableString);
			
			ShowEndTimedLevelScreen();
		}
	}
	
	void ScoreTwitterLogoutButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			SocialNetworking.TwitterLogout();
			
			ShowEndTimedLevelScreen();
		}
	}
	
	void ScoreSendToTwitterButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			Flurry.OnPostTwitterScoreMessage();
			
			SocialNetworking.PostTwitterMessage(scoreTwitterPostText.Text);
			
			ShowEndTimedLevelScreen();
		}
	}
	
	void ShowAchievementListInGameFacebookComposerPanel()
	{
		panelManager.BringIn(achievementListInGameFacebookComposerPanel);
		// Runs the commit delegate once so the length counter matches the preset text before any
		// edit.
		AchievementListFacebookTextCommitDelegate(achievementListInGameFacebookPostText);
		achievementListInGameFacebookAccountText.Text = SocialNetworking.GetFacebookName();
	}
	
	void ShowAchievementListInGameTwitterComposerPanel()
	{
		panelManager.BringIn(achievementListInGameTwitterComposerPanel);
		// No length counter here, because the achievement tweet is not editable.
		achievementListInGameTwitterAccountText.Text = SocialNetworking.GetTwitterName();
	}
	
	void ShowScoreFacebookComposerPanel()
	{
		panelManager.BringIn(scoreFacebookComposerPanel);
		ScoreFacebookTextCommitDelegate(scoreFacebookPostText);
		scoreFacebookAccountText.Text = SocialNetworking.GetFacebookName();
	}
	
	void ShowScoreTwitterComposerPanel()
	{
		panelManager.BringIn(scoreTwitterComposerPanel);
		scoreTwitterAccountText.Text = SocialNetworking.GetTwitterName();
	}
	
	void ShowScreenshotFacebookComposerPanel()
	{
		panelManager.BringIn(screenshotFacebookComposerPanel);
		ScreenshotFacebookTextCommitDelegate(screenshotFacebookPostText);
		screenshotFacebookAccountText.Text = SocialNetworking.GetFacebookName();
	}
	
	void ShowScreenshotTwitterComposerPanel()
	{
		panelManager.BringIn(screenshotTwitterComposerPanel);
		ScreenshotTwitterTextCommitDelegate(screenshotTwitterPostText);
		screenshotTwitterAccountText.Text = SocialNetworking.GetTwitterName();
	}
	
	private void AchievementListFacebookTextCommitDelegate(IKeyFocusable field)
	{
		// Shows the characters left out of maxLength. For example, maxLength 140 and 100
		// characters show "40/140", and the label turns red once MaxLengthExceeded is set.
		achievementListInGameFacebookLengthText.Text = string.Format("{0}/{1}", achievementListInGameFacebookPostText.maxLength - field.Content.Length, achievementListInGameFacebookPostText.maxLength);
		achievementListInGameFacebookLengthText.SetColor((achievementListInGameFacebookPostText.MaxLengthExceeded)?Color.red:Color.white);
	}
	
	private void ScoreFacebookTextCommitDelegate(IKeyFocusable field)
	{
		scoreFacebookLengthText.Text = string.Format("{0}/{1}", scoreFacebookPostText.maxLength - field.Content.Length, scoreFacebookPostText.maxLength);
		scoreFacebookLengthText.SetColor((scoreFacebookPostText.MaxLengthExceeded)?Color.red:Color.white);
	}
	
	private void ScreenshotFacebookTextCommitDelegate(IKeyFocusable field)
	{
		screenshotFacebookLengthText.Text = string.Format("{0}/{1}", screenshotFacebookPostText.maxLength - field.Content.Length, screenshotFacebookPostText.maxLength);
		screenshotFacebookLengthText.SetColor((screenshotFacebookPostText.MaxLengthExceeded)?Color.red:Color.white);
	}
	
	private void ScreenshotTwitterTextCommitDelegate(IKeyFocusable field)
	{
		screenshotTwitterLengthText.Text = string.Format("{0}/{1}", screenshotTwitterPostText.maxLength - field.Content.Length, screenshotTwitterPostText.maxLength);
		screenshotTwitterLengthText.SetColor((screenshotTwitterPostText.MaxLengthExceeded)?Color.red:Color.white);
	}
	
	//**********************************************************************
	//**********************************************************************
	
	void ScreenShotButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayScreenshotButtonFX();
			
			// Started by name, as the coroutine ScreenshotEncode.
			StartCoroutine("ScreenshotEncode");
		}
	}
	
	IEnumerator ScreenshotEncode()
	{
		// Pauses and strips the HUD so only the scene, plus the watermark, is captured.
		GameMasterX.Instance().SetPaused( true );	
		
		// Hide minimum possible panels.
		HideKillPauseRestartButtons();

		HideLifeBar();
		HidePowerUpTimeIndicator();
		HideBulletTimeIndicator();
		HideTurboTimeIndicator();
		HideGhostRunProgressBar();
		
		HidePanels();
		
		// Whatever the order, each capture ends with HideScreenshotWatermarks.
		ShowScreenshotWatermarks();		// do this LATE; we want to HideScreenshotWatermarks() in case e.g. they spam-clicked, with panels flickering
		Announcer.instance.ClearGeneralText();
		
		yield return new WaitForEndOfFrame(); // Make sure the pixel smooth camera has gotten a chance to set nice pixel offsets

		// ReadPixels copies the frame just rendered into an RGB texture covering the whole screen.
		screenshotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		screenshotTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenshotTexture.Apply();

		yield return new WaitForEndOfFrame(); // Everytime yield returns it waits until all graphics for the frame has rendered.
		
		Vector2 pixelsize = Vector2.zero;
		// Screens up to 1024 wide keep full resolution, shown at 0.75 scale. Wider screens are
		// halved by bilinear resampling and shown at 1.5 scale.
		if (Screen.width <= 1024)
		{
			pixelsize.x = Screen.width;
			pixelsize.y = Screen.height;
			screenshotSprite.transform.localScale = new Vector3(0.75f, 0.75f, 1);
		}
		else
		{
			int targetWidth = Screen.width / 2;
			int targetHeight = Screen.height / 2;
			pixelsize.x = targetWidth;
			pixelsize.y = targetHeight;

			// This reduces to 1/targetWidth. For example, 2048x1536 becomes 1024x768, and pixel i
			// = 1025 samples uv (1/1024, 1/768), row 1 and column 1.
			float incX = (1.0f / screenshotTexture.width) * ((float)screenshotTexture.width / (float)targetWidth);
			float incY = (1.0f / screenshotTexture.height) * ((float)screenshotTexture.height / (float)targetHeight);
			Texture2D scaledTexture = new Texture2D(targetWidth, targetHeight, TextureFormat.RGB24, false);
			
			Color[] pixels = scaledTexture.GetPixels(0);
			for(int i = 0; i < pixels.Length; i++) 
			{
				pixels[i] = screenshotTexture.GetPixelBilinear(incX*((float)i % targetWidth), incY*Mathf.Floor(i / targetWidth));
			}
			scaledTexture.SetPixels (pixels, 0);

			scaledTexture.Apply();
			
			// The full-size texture is destroyed at once; only the scaled copy is kept.
			Destroy(screenshotTexture);
			screenshotTexture = scaledTexture;
			scaledTexture = null;

			screenshotSprite.transform.localScale = new Vector3(1.5f, 1.5f, 1);
		}
		
		// Compresses the final texture in place before it is shown on the sprite.
		screenshotTexture.Compress(true);
		
		// The sprite's pixel size and lower-left pixel are set to match the texture's size.
		screenshotSprite.SetPixelDimensions(pixelsize);
		screenshotSprite.SetTexture(screenshotTexture);
		screenshotSprite.SetLowerLeftPixel(0, (int)(pixelsize.y - 1));	// Set to (0, 0) if it appears upside-down
		
		// Watermarks go once the image is captured, then the preview panel opens.
		HideScreenshotWatermarks();
		ShowScreenshotPanel();
	}
	
	void ShowScreenshotPanel()
	{
		Advertise.HideTopOfScreenBanner();
		// Brings in the panel only while a capture exists, so it can serve as a return target for
		// the composers.
		if (screenshotTexture != null)
		{
			panelManager.BringIn(screenshotPanel);
		}
	}
	
	void ScreenshotCancelScreenshotButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			// Frees the capture, unpauses and restores the replay controls panel.
			Destroy(screenshotTexture);
			screenshotTexture = null;
			
			GameMasterX.Instance().SetPaused( false );	
			
			ShowGhostRunControls();	// Will replace control panel etc. again.
		}
	}
	
	void ShowScreenshotWatermarks()
	{
		screenshotWatermark.SetActiveRecursively(true);
	}
	
	void HideScreenshotWatermarks()
	{
		screenshotWatermark.SetActiveRecursively(false);
	}
	
	//**********************************************************************
	//**********************************************************************
	
	void ScreenshotShowTwitterComposerButtonDelegate(ref POINTER_INFO ptr)
	{
		// Just in case
		if (screenshotTexture == null)
		{
			// With no capture, the press is ignored.
			return;
		}
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			Advertise.HideTopOfScreenBanner();
			soundFXManager.PlayMenuButtonFX();
			if (!SocialNetworking.IsTwitterSessionValid())
			{
				SocialNetworking.TwitterLogin();
			}
			else
			{
				ShowScreenshotTwitterComposerPanel();
			}
		}
	}
	
	void ScreenshotShowFacebookComposerButtonDelegate(ref POINTER_INFO ptr)
	{
		// Just in case
		if (screenshotTexture == null)
		{
			return;
		}
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			Advertise.HideTopOfScreenBanner();
			soundFXManager.PlayMenuButtonFX();
			if (!SocialNetworking.IsFacebookSessionValid())
			{
				SocialNetworking.FacebookLogin();
			}
			else
			{
				ShowScreenshotFacebookComposerPanel();
			}
		}
	}
	
	void ScreenshotCancelComposerButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			
			ShowScreenshotPanel();
		}
	}
	
	void ScreenshotFacebookLogoutButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			SocialNetworking.FacebookLogout();
			
			ShowScreenshotPanel();
		}
	}
	
	void ScreenshotSendToFacebookButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			Flurry.OnPostFacebookScreenshot();
			
			// Sends the capture as PNG bytes with the caption, then returns to the preview. The
			// announcer reports progress until a success or failure event arrives.
			SocialNetworking.PostFacebookImage(screenshotTexture.EncodeToPNG(), screenshotFacebookPostText.Text);
			
			ShowScreenshotPanel();
			
			Announcer.instance.AnnounceSocialNetworkingStatus("Posting screenshot to Facebook", Color.white);
		}
	}
	
	void ScreenshotTwitterLogoutButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			SocialNetworking.TwitterLogout();
			
			ShowScreenshotPanel();
		}
	}
	
	void ScreenshotSendToTwitterButtonDelegate(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			soundFXManager.PlayMenuButtonFX();
			Flurry.OnPostTwitterScreenshot();
			
			// Same flow as the Facebook send, using the Twitter caption.
			SocialNetworking.PostTwitterImage(screenshotTexture.EncodeToPNG(), screenshotTwitterPostText.Text);
			
			ShowScreenshotPanel();
			
			Announcer.instance.AnnounceSocialNetworkingStatus("Tweeting screenshot", Color.white);
		}
	}
	
	void OnFacebookLoginSucceeded() 
	{
		// After login, the composer that opens matches whichever share screen is on top:
		// screenshot, achievements or end timed. On any other panel, nothing opens.
		if (panelManager.CurrentPanel == screenshotPanel)
		{
			ShowScreenshotFacebookComposerPanel();
		}
		else if (panelManager.CurrentPanel == achievementListInGamePanel)
		{
			ShowAchievementListInGameFacebookComposerPanel();
		}
		else if (panelManager.CurrentPanel == endTimedPanel)
		{
			ShowScoreFacebookComposerPanel();
		}
	}
	
	void OnFacebookLoginFailed(string error)
	{
		Announcer.instance.AnnounceSocialNetworkingStatus("Facebook login failed.\n\n" + error, Color.red);
		// Resets the achievements status text so the player is prompted to log in again.
		achievementListInGameFacebookText.Text = "Log in to save\nFB Achievements";
	}
	
	void OnFacebookLoggedOut()
	{
		achievementListInGameFacebookText.Text = "Log in to save\nFB Achievements";
	}
	
	void OnFacebookAchievementPosted()
	{
		// The saved count is only refreshed while the achievements screen is showing.
		if (panelManager.CurrentPanel == achievementListInGamePanel)
		{
			achievementListInGameFacebookText.Text = string.Format("{0} Facebook Achievements Saved", SocialNetworking.GetFacebookAchievementsPostedCounter());
		}
	}
	
	void OnFacebookUserInfo() 
	{
		// User info arriving updates every Facebook account label and submits any new
		// achievements.
		achievementListInGameFacebookText.Text = "Saving Facebook\nAchievements";
		achievementListInGameFacebookAccountText.Text = SocialNetworking.GetFacebookName();
		screenshotFacebookAccountText.Text = SocialNetworking.GetFacebookName();
		scoreFacebookAccountText.Text = SocialNetworking.GetFacebookName();
		
		Scoreboard.instance.SubmitNewFacebookAchievements();
	}
	
	void OnFacebookPostSucceeded() 
	{
		Announcer.instance.AnnounceSocialNetworkingStatus("Successfully posted to Facebook", Color.green);
	}
	
	void OnFacebookPostFailed(string error)
	{
		Announcer.instance.AnnounceSocialNetworkingStatus("Facebook post failed.\n\n" + error, Color.red);
	}
	
	void OnTwitterLoginSucceeded() 
	{
		// Same routing as OnFacebookLoginSucceeded, to the Twitter composers.
		if (panelManager.CurrentPanel == screenshotPanel)
		{
			ShowScreenshotTwitterComposerPanel();
		}
		else if (panelManager.CurrentPanel == achievementListInGamePanel)
		{
			ShowAchievementListInGameTwitterComposerPanel();
		}
		else if (panelManager.CurrentPanel == endTimedPanel)
		{
			ShowScoreTwitterComposerPanel();
		}
	}
	
	void OnTwitterLoginFailed(string error)
	{
		Announcer.instance.AnnounceSocialNetworkingStatus("Twitter login failed.\n\n" + error, Color.red);
	}
	
	void OnTwitterLogout()
	{
	}
	
	void OnTwitterPostSucceeded() 
	{
		Announcer.instance.AnnounceSocialNetworkingStatus("Successfully posted to Twitter", Color.green);
	}
	
	void OnTwitterPostFailed(string error)
	{
		Announcer.instance.AnnounceSocialNetworkingStatus("Twitter post failed.\n\n" + error, Color.red);
	}

	//**********************************************************************
	//**********************************************************************
	
	public void HidePanels()
	{
		// Dismisses whatever panel is current.
		panelManager.Dismiss();
	}

	//**********************************************************************
	//**********************************************************************
	
	public static bool IsButtonOffEvent(POINTER_INFO.INPUT_EVENT evt)
	{
		// Any of these ends a hold. TAP is included so a quick press and release still switches
		// the held speed off.
		return evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
				evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
				evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF ||
				evt == POINTER_INFO.INPUT_EVENT.TAP;
	}

	//**********************************************************************
	//**********************************************************************

	void ShowButton(UIButton btn)
	{
		// Show and hide change both the control state and the renderer. A hidden button is
		// DISABLED, so it does not react while invisible.
		btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		btn.renderer.enabled = true;
	}
	
	void HideButton(UIButton btn)
	{
		btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		btn.renderer.enabled = false;
	}
	
	void ShowSprite(GameObject go)
	{
		// Only the renderer is toggled; the GameObject and its children keep their active state.
		go.renderer.enabled = true;
	}
	
	void HideSprite(GameObject go)
	{
		go.renderer.enabled = false;
	}
}
