/*
 * Drives the title screen, a hub panel whose buttons open sub-panels through panelManager: online
 * and local scores, difficulty choice, More, credits and reset confirmation. The same hub buttons
 * also start play, toggle Facebook and Twitter sessions and open external pages. Tap handlers are
 * attached once, one second after Start, and each acts only on a TAP event. Play runs
 * PlayButtonDelegate, then a difficulty check, then a controls check, then LoadLevel; the lite
 * build is always asked for difficulty and always sent to PlayLite. Social and Google sign-in
 * results arrive later through static events subscribed while the object is enabled. ShowMainMenu
 * is the common return point and re-reads sign-in and session state each time it runs.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Shared sound player; nearly every tap handler plays its menu button effect before acting,
    /// and ShowMainMenu plays it as well.
    /// </summary>
    public SoundFXManager       soundFXManager;
    public UIPanelManager       panelManager;
    public UIPanel              mainMenuPanel;
    public UIButton             gamecenterButton;
    public UIButton             leaderboardButton;
    public UIButton             localscoresButton;
    public UIButton             buyNowButton;
    public UIButton             shopButton;
    public SpriteText           facebookNameText;
    public SpriteText           twitterNameText;
    public UIButton             facebookButton;
    public UIButton             twitterButton;
    public TimedFadeText        statusText;
    public UIPanel              shopPanel;
    public GameObject           shopNotPurchasedFolder;
    public GameObject           shopHasPurchasedFolder;
    public UIButton             shopUnlockAllButton;
    public UIButton             shopRestoreButton;
    public UIButton             shopBackButton;
    private UIButton            shopLatestButton;
    /// <summary>
    /// Starts and ends the Google sign-in session; the outcome comes back through the GPGManager
    /// events subscribed in OnEnable, not through the return of these calls.
    /// </summary>
    public ScoreboardAuthenticate ScoreboardAuthenticator;
    
    public UIPanel              onlinescoresPanel;
    public UIButton             onlinescoresBackButton;
    public UIButton             onlinescoresShowAchievementsButton;
    public UIButton             onlinescoresShowLeaderboardsButton;
    public UIButton             onlinescoresResyncButton;
    public UIButton             onlinescoresGoogleSignOutButton;


    public UIPanel              localscoresPanel;
    public UIButton             localscoresBackButton;
    public SpriteText           localscoresFullColumOneNamesText;
    public SpriteText           localscoresFullColumOneScoresText;
    public SpriteText           localscoresFullColumTwoNamesText;
    public SpriteText           localscoresFullColumTwoScoresText;
    public SpriteText           localscoresLiteText;
    public UIButton             localscoresGoogleSignInButton;
    

    public UIButton             playButton;

    public UIPanel              chooseDifficultyPanel;
    public UIButton             chooseEasyDifficultyButton;
    public UIButton             chooseNormalDifficultyButton;
    public UIButton             chooseDifficultyBackButton;

    public LevelSelectMenu      levelSelectMenu;

    public UIButton             optionsButton;
    public OptionsMenu          optionsMenu;

    public UIButton             moreButton;
    public UIPanel              morePanel;
    public UIButton             moreWebsiteButton;
    public UIButton             moreRateUsButton;
    public UIButton             moreFacebookButton;
    public UIButton             moreTwitterButton;
    public UIButton             moreBackButton;

    public UIButton             creditsButton;
    public UIPanel              creditsPanel;
    public UIButton             creditsBackButton;

    public UIButton             resetDataButton;
    public UIPanel              resetDataConfirmationPanel;
    public UIButton             resetDataBackButton;
    public UIButton             resetDataConfirmButton;

    public RateThisApp          rateThisApp;

    /// <summary>
    /// Guards AcceptInput so the button delegates are assigned only once, even though AcceptInput
    /// is public and can be called again.
    /// </summary>
    bool                        delegatesAreSet = false;

    void OnDestroy()
    {
        soundFXManager    = null;
        panelManager  = null;
        levelSelectMenu = null;
        optionsMenu = null;
    }

    /// <summary>
    /// Each += here has a matching -= in OnDisable; the pairs must stay in step, or a disabled or
    /// destroyed menu would keep receiving callbacks and writing to its labels.
    /// </summary>
    void OnEnable()
    {
        SocialNetworking.facebookLoginSucceededEvent += OnFacebookLoginSuceeded;
        SocialNetworking.facebookLoginFailedEvent += OnFacebookLoginFailed;
        SocialNetworking.facebookLoggedOutEvent += OnFacebookLoggedOut;
        SocialNetworking.facebookUserInfoEvent += OnFacebookUserInfo;

        SocialNetworking.twitterLoginSucceededEvent += OnTwitterLoginSucceeded;
        SocialNetworking.twitterLoginFailedEvent += OnTwitterLoginFailed;
        SocialNetworking.twitterLogoutEvent += OnTwitterLogout;

		GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent += authenticationFailedEvent;
		GPGManager.userSignedOutEvent += userSignedOutEvent;
    }

    void OnDisable()
    {
        SocialNetworking.facebookLoginSucceededEvent -= OnFacebookLoginSuceeded;
        SocialNetworking.facebookLoginFailedEvent -= OnFacebookLoginFailed;
        SocialNetworking.facebookLoggedOutEvent -= OnFacebookLoggedOut;
        SocialNetworking.facebookUserInfoEvent -= OnFacebookUserInfo;

        SocialNetworking.twitterLoginSucceededEvent -= OnTwitterLoginSucceeded;
        SocialNetworking.twitterLoginFailedEvent -= OnTwitterLoginFailed;
        SocialNetworking.twitterLogoutEvent -= OnTwitterLogout;

		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
		GPGManager.userSignedOutEvent -= userSignedOutEvent;
    }
    

    /// <summary>
    /// On Google sign-in success ShowMainMenu re-reads isSignedIn, so the leaderboard button takes
    /// the place of the local scores button before the status message appears.
    /// </summary>
    void authenticationSucceededEvent( string param )
    {
        ShowMainMenu();
        statusText.SetMessage("Successful login to Google+");
    }
    
    
    /// <summary>
    /// Only reports the failure; the panel that was showing stays as it is.
    /// </summary>
    void authenticationFailedEvent( string error )
    {
        statusText.SetMessage("Google+ login failed.");
    }
    
    
    /// <summary>
    /// After sign-out ShowMainMenu swaps back to the local scores button, because isSignedIn now
    /// reports false.
    /// </summary>
    void userSignedOutEvent()
    {
        ShowMainMenu();
        statusText.SetMessage("Signed out from Google+");
    }

    // Use this for initialization
    void Start()
    {
        // Both name labels start empty; ShowMainMenu always fills the Facebook one, but it sets
        // the Twitter one only online with a valid session, so this clear is what leaves it blank
        // otherwise.
        facebookNameText.Text = string.Empty;
        twitterNameText.Text = string.Empty;

        GlobalGameOptions.hasShownButtonRef = false;

        ShowMainMenu();

        // Delegates are attached one second later, so taps during the menu's first second reach no
        // handler from this class.
        Invoke("AcceptInput", 1.0f);
    }

    /// <summary>
    /// Several back buttons share BackToMainMenuButtonDelegate, while creditsBackButton and
    /// resetDataBackButton share BackToMoreMenuButtonDelegate, so backing out of credits or the
    /// reset confirmation lands on the More panel rather than the hub.
    /// </summary>
    public void AcceptInput()
    {
        if (!delegatesAreSet)
        {
            delegatesAreSet = true;

            gamecenterButton.SetInputDelegate(OnlineScoresButtonDelegate);
            leaderboardButton.SetInputDelegate(OnlineScoresButtonDelegate);
            onlinescoresShowAchievementsButton.SetInputDelegate(OnlineScoresShowAchievementsButtonDelegate);
            onlinescoresShowLeaderboardsButton.SetInputDelegate(OnlineScoresShowLeaderboardsButtonDelegate);
            onlinescoresResyncButton.SetInputDelegate(OnlineScoresResyncButtonDelegate);
            onlinescoresGoogleSignOutButton.SetInputDelegate(OnlineScoresGoogleSignOutButtonDelegate);
            onlinescoresBackButton.SetInputDelegate(BackToMainMenuButtonDelegate);


			localscoresButton.SetInputDelegate(LocalScoresButtonDelegate);
			localscoresGoogleSignInButton.SetInputDelegate(LocalScoresGoogleSignInButtonDelegate);
			localscoresBackButton.SetInputDelegate(BackToMainMenuButtonDelegate);

            playButton.SetInputDelegate(PlayButtonDelegate);

            optionsButton.SetInputDelegate(OptionsButtonDelegate);

            chooseEasyDifficultyButton.SetInputDelegate(ChooseEasyDifficultyButtonDelegate);
            chooseNormalDifficultyButton.SetInputDelegate(ChooseNormalDifficultyButtonDelegate);
            chooseDifficultyBackButton.SetInputDelegate(BackToMainMenuButtonDelegate);

            moreButton.SetInputDelegate(MoreButtonDelegate);
            moreWebsiteButton.SetInputDelegate(MoreWebsiteButtonDelegate);
            moreRateUsButton.SetInputDelegate(MoreRateUsButtonDelegate);
            moreFacebookButton.SetInputDelegate(MoreFacebookButtonDelegate);
            moreTwitterButton.SetInputDelegate(MoreTwitterButtonDelegate);
            moreBackButton.SetInputDelegate(BackToMainMenuButtonDelegate);

            creditsButton.SetInputDelegate(CreditsButtonDelegate);
            creditsBackButton.SetInputDelegate(BackToMoreMenuButtonDelegate);

            buyNowButton.SetInputDelegate(BuyNowButtonDelegate);

            resetDataButton.SetInputDelegate(ResetDataButtonDelegate);
            resetDataConfirmButton.SetInputDelegate(ResetDataConfirmButtonDelegate);
            resetDataBackButton.SetInputDelegate(BackToMoreMenuButtonDelegate);

            facebookButton.SetInputDelegate(FacebookButtonDelegate);
            twitterButton.SetInputDelegate(TwitterButtonDelegate);
        }
    }

    /// <summary>
    /// Plays the button sound, brings in the hub panel and hides the top banner ad. It also
    /// refreshes the sign-in dependent score buttons and the social labels from current state, so
    /// callers need no sound or refresh of their own.
    /// </summary>
    void ShowMainMenu()
    {
        soundFXManager.PlayMenuButtonFX();
        panelManager.BringIn(mainMenuPanel);
        Advertise.HideTopOfScreenBanner();
		// One of the two score buttons is shown: the online leaderboard button when signed in to
		// Google Play Games, the local scores button when not.
		leaderboardButton.gameObject.SetActive(PlayGameServices.isSignedIn());
		localscoresButton.gameObject.SetActive(!PlayGameServices.isSignedIn());

        // Check for a facebook user's name
        if (Application.internetReachability != NetworkReachability.NotReachable && SocialNetworking.IsFacebookSessionValid())
        {
            // With a valid session but no user info yet, the label shows the login prompt and an
            // info request is sent; when the reply arrives, OnFacebookUserInfo replaces the prompt
            // with the welcome text. Offline or without a session the prompt is shown.
            if (!SocialNetworking.HasFacebookUserInfo())
            {
                facebookNameText.Text = "Log in to save\nFB Achievements";
                SocialNetworking.RequestFacebookInfo();
            }
            else
            {
                facebookNameText.Text = "Welcome Back\n" + SocialNetworking.GetFacebookName();
            }
        }
        else
        {
            facebookNameText.Text = "Log in to save\nFB Achievements";
        }

        // Check for a twitter user's name
        if (Application.internetReachability != NetworkReachability.NotReachable && SocialNetworking.IsTwitterSessionValid())
        {
            // Offline or without a valid Twitter session the label is left as it was: either the
            // empty text from Start or the last value set by the Twitter handlers.
            twitterNameText.Text = SocialNetworking.GetTwitterName();
        }
    }

    /// <summary>
    /// Shared by the online scores, local scores, difficulty and More back buttons; no sound is
    /// played here because ShowMainMenu plays it.
    /// </summary>
    void BackToMainMenuButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            ShowMainMenu();
        }
    }
    /// <summary>
    /// Forwards the pointer to MoreButtonDelegate, which does its own TAP check, plays the sound
    /// and brings in the More panel.
    /// </summary>
    void BackToMoreMenuButtonDelegate(ref POINTER_INFO ptr)
    {
        MoreButtonDelegate(ref ptr);
    }

    /// <summary>
    /// Logs the tap through the analytics call, then opens the full-version store address taken
    /// from Constants.
    /// </summary>
    void BuyNowButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            Flurry.OnMainMenuBuyNow();
            Application.OpenURL(Constants.GetBuyFullVersionURL());
        }
    }

    void MoreButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            panelManager.BringIn(morePanel);
        }
    }

    /// <summary>
    /// The website, Facebook and Twitter buttons each log an analytics event and then open a fixed
    /// external address in the browser.
    /// </summary>
    void MoreWebsiteButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();

            Flurry.OnViewWebsite();

            Application.OpenURL("http://www.MelraLia.com/");
        }
    }

    /// <summary>
    /// Hands off to RateThisApp, passing a source tag that names this button.
    /// </summary>
    void MoreRateUsButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();

            rateThisApp.RateApp("MoreRateUs");
        }
    }

    void MoreFacebookButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();

            Flurry.OnViewFacebook();

            Application.OpenURL("http://facebook.com/MelraLia");
        }
    }

    void MoreTwitterButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();

            Flurry.OnViewTwitter();

            Application.OpenURL("http://twitter.com/MelraLia");
        }
    }

    void CreditsButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();

            Flurry.OnViewCredits();

            panelManager.BringIn(creditsPanel);
        }
    }

    /// <summary>
    /// Only shows the confirmation panel; nothing is reset until ResetDataConfirmButtonDelegate
    /// runs.
    /// </summary>
    void ResetDataButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();

            panelManager.BringIn(resetDataConfirmationPanel);
        }
    }

    /// <summary>
    /// A confirmed reset relocks everything, switches the game mode back to STORY and returns to
    /// the hub.
    /// </summary>
    void ResetDataConfirmButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();

            Flurry.OnResetData();

            GlobalGameOptions.RelockEverything();
            GlobalGameOptions.SetGameMode(GAME_MODE.STORY);
            ShowMainMenu();
        }
    }

    /// <summary>
    /// Both gamecenterButton and leaderboardButton land here and show the online scores panel.
    /// </summary>
    void OnlineScoresButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            panelManager.BringIn(onlinescoresPanel);
        }
    }

    /// <summary>
    /// Achievements, leaderboards and resync all go through the Scoreboard singleton, which must
    /// exist by the time these buttons are tapped.
    /// </summary>
    void OnlineScoresShowAchievementsButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            Scoreboard.instance.ShowAchievements();
        }
    }

    public void OnlineScoresShowLeaderboardsButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            Scoreboard.instance.ShowLeaderboards();
        }
    }

    public void OnlineScoresResyncButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            Scoreboard.instance.ResyncToServer();
        }
    }

    /// <summary>
    /// The sign-out result is reported through userSignedOutEvent, which returns to the hub; this
    /// handler changes no panel itself.
    /// </summary>
    public void OnlineScoresGoogleSignOutButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            ScoreboardAuthenticator.Signout();            
        }
    }
    
    /// <summary>
    /// Starts Google sign-in from the local scores panel; on success authenticationSucceededEvent
    /// brings back the hub, where the leaderboard button now shows in place of local scores.
    /// </summary>
    public void LocalScoresGoogleSignInButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            ScoreboardAuthenticator.Authenticate();
        }        
    }

    /// <summary>
    /// Brings in the panel first, then fills its text: two columns of map names and timed top
    /// scores in the full build, or a top-five list for one map in the lite build. Scores are read
    /// for the currently stored difficulty on every tap, so they follow any difficulty change.
    /// </summary>
    void LocalScoresButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            panelManager.BringIn(localscoresPanel); 

            if (GlobalGameOptions.IsFullVersion())
            {
                // Name and score strings must list the same maps in the same order, eleven per
                // column, so that each name line sits beside its score line; every entry, the last
                // included, ends in a newline.
                localscoresFullColumOneNamesText.Text =
                    string.Format(
                        "{0}:\n{1}:\n{2}:\n{3}:\n{4}:\n{5}:\n{6}:\n{7}:\n{8}:\n{9}:\n{10}:\n",
                        Constants.GetMapTitle(MAP_ID.BEACH ),
                        Constants.GetMapTitle(MAP_ID.PARK  ),
                        Constants.GetMapTitle(MAP_ID.SCHOOL),
                        Constants.GetMapTitle(MAP_ID.CITY  ),
                        Constants.GetMapTitle(MAP_ID.HALFPIPE),
                        Constants.GetMapTitle(MAP_ID.MEGARAMP),
                        Constants.GetMapTitle(MAP_ID.BMXGAMES),
                        Constants.GetMapTitle(MAP_ID.BEACH2),
                        Constants.GetMapTitle(MAP_ID.BEACH3),
                        Constants.GetMapTitle(MAP_ID.BEACH4),
                        Constants.GetMapTitle(MAP_ID.PARK2)
                        );

                // N0 prints a number with group separators and no decimals under the current
                // culture, so a top score of 12345 shows as 12,345 in an English locale.
                localscoresFullColumOneScoresText.Text =
                    string.Format(
                        "{0:N0}\n{1:N0}\n{2:N0}\n{3:N0}\n{4:N0}\n{5:N0}\n{6:N0}\n{7:N0}\n{8:N0}\n{9:N0}\n{10:N0}\n",
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.BEACH),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.PARK),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.SCHOOL),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.CITY),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.HALFPIPE),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.MEGARAMP),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.BMXGAMES),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.BEACH2),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.BEACH3),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.BEACH4),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.PARK2)
                        );

                // The second column continues with the remaining eleven maps. Adding a map means
                // extending a name format string, a score format string and both argument lists
                // together, or placeholders and arguments fall out of step.
                localscoresFullColumTwoNamesText.Text =
                    string.Format(
                        "{0}:\n{1}:\n{2}:\n{3}:\n{4}:\n{5}:\n{6}:\n{7}:\n{8}:\n{9}:\n{10}:\n",
                        Constants.GetMapTitle(MAP_ID.PARK3),
                        Constants.GetMapTitle(MAP_ID.PARK4),
                        Constants.GetMapTitle(MAP_ID.SCHOOL2),
                        Constants.GetMapTitle(MAP_ID.SCHOOL3),
                        Constants.GetMapTitle(MAP_ID.SCHOOL4),
                        Constants.GetMapTitle(MAP_ID.CITY2),
                        Constants.GetMapTitle(MAP_ID.CITY3),
                        Constants.GetMapTitle(MAP_ID.CITY4),
                        Constants.GetMapTitle(MAP_ID.BMXGAMES2),
                        Constants.GetMapTitle(MAP_ID.BMXGAMES3),
                        Constants.GetMapTitle(MAP_ID.BMXGAMES4)
                        );

                localscoresFullColumTwoScoresText.Text =
                    string.Format(
                        "{0:N0}\n{1:N0}\n{2:N0}\n{3:N0}\n{4:N0}\n{5:N0}\n{6:N0}\n{7:N0}\n{8:N0}\n{9:N0}\n{10:N0}\n",
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.PARK3),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.PARK4),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.SCHOOL2),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.SCHOOL3),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.SCHOOL4),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.CITY2),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.CITY3),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.CITY4),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.BMXGAMES2),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.BMXGAMES3),
                        Scoreboard.instance.GetTimedTopScore(GlobalGameOptions.GetGameDifficulty(), MAP_ID.BMXGAMES4)
                        );

                // Clears the lite list, so a full-build player sees only the two columns.
                localscoresLiteText.Text = string.Empty;
            }
            else
            {
                // In the lite build the four column labels are emptied and only the lite label is
                // filled.
                localscoresFullColumOneNamesText.Text = string.Empty;
                localscoresFullColumOneScoresText.Text = string.Empty;
                localscoresFullColumTwoNamesText.Text = string.Empty;
                localscoresFullColumTwoScoresText.Text = string.Empty;

                // Lite scores come from the SCHOOL map's timed list at the current difficulty.
                System.Collections.ArrayList scores = Scoreboard.instance.GetTimedScores(GlobalGameOptions.GetGameDifficulty(), MAP_ID.SCHOOL);
                // Reads indexes 0 to 4 directly, so the list must hold at least five entries,
                // since ArrayList throws ArgumentOutOfRangeException for a missing index. Entries
                // of 900 and 1500 show as lines "1. 900" and "2. 1,500", each prefixed with tabs.
                localscoresLiteText.Text = 
                    string.Format(
                        "\t1.\t{0:N0}\n\t2.\t{1:N0}\n\t3.\t{2:N0}\n\t4.\t{3:N0}\n\t5.\t{4:N0}\n", 
                        scores[0],
                        scores[1],
                        scores[2],
                        scores[3],
                        scores[4]
                        );
            }
        }
    }

    /// <summary>
    /// Start of the play chain: difficulty check, then controls check, then LoadLevel.
    /// </summary>
    public void PlayButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            EnsureHasConfiguredDifficultyBeforePlay();
        }
    }

    /// <summary>
    /// Easy and Normal store their difficulty, then continue the play chain at the controls check,
    /// past the difficulty check that brought this panel in.
    /// </summary>
    public void ChooseEasyDifficultyButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            GlobalGameOptions.SetGameDifficulty(GAME_DIFFICULTY.EASY);
            EnsureHasConfiguredControlsBeforePlay();
        }
    }

    public void ChooseNormalDifficultyButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            GlobalGameOptions.SetGameDifficulty(GAME_DIFFICULTY.NORMAL);
            EnsureHasConfiguredControlsBeforePlay();
        }
    }

    /// <summary>
    /// A full-build player who has already configured difficulty goes straight to the controls
    /// check. Everyone else, every lite player included, gets the difficulty panel, and play
    /// continues from its buttons.
    /// </summary>
    void EnsureHasConfiguredDifficultyBeforePlay()
    {
        if (GlobalGameOptions.IsFullVersion())
        {
            if (!GlobalGameOptions.HasConfiguredDifficulty())
            {
                panelManager.BringIn(chooseDifficultyPanel);
            }
            else
            {
                EnsureHasConfiguredControlsBeforePlay();
            }
        }
        else
        {
            // The lite build asks for difficulty on every Play tap, whatever was chosen before.
            panelManager.BringIn(chooseDifficultyPanel);
        }
    }

    /// <summary>
    /// If controls are not configured, the options menu shows its control chooser and is given
    /// LoadLevel as the callback to run afterwards; otherwise the level starts at once.
    /// </summary>
    void EnsureHasConfiguredControlsBeforePlay()
    {
        if (!GlobalGameOptions.HasConfiguredControls())
        {
            optionsMenu.ShowChooseControlsMenu(LoadLevel);
        }
        else
        {
            LoadLevel();
        }
    }

    /// <summary>
    /// Lite builds, and full builds with dbgDoDisableLevelSelect set, skip level selection and
    /// start through PlayLite; all other cases show the level select menu.
    /// </summary>
    void LoadLevel()
    {
        // lite version always goes to level 1
        if (!GlobalGameOptions.IsFullVersion() || GlobalGameOptions.dbgDoDisableLevelSelect)
        {
            levelSelectMenu.PlayLite();
        }
        else
        {
            levelSelectMenu.Show(true);
        }
    }

    public void OptionsButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            optionsMenu.Show(true);
        }
    }

    /// <summary>
    /// Works as a toggle: it logs out when the session is valid and logs in otherwise. Results come
    /// back through the SocialNetworking events, whose handlers update the labels.
    /// </summary>
    void FacebookButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            Flurry.OnMainMenuFacebook();

            if (SocialNetworking.IsFacebookSessionValid())
            {
                SocialNetworking.FacebookLogout();
            }
            else
            {
                SocialNetworking.FacebookLogin();
            }
        }
    }

    /// <summary>
    /// The same toggle as the Facebook button, applied to Twitter.
    /// </summary>
    void TwitterButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            soundFXManager.PlayMenuButtonFX();
            Flurry.OnMainMenuTwitter();

            if (SocialNetworking.IsTwitterSessionValid())
            {
                SocialNetworking.TwitterLogout();
            }
            else
            {
                SocialNetworking.TwitterLogin();
            }
        }
    }

    /// <summary>
    /// The label is not changed here; the welcome text is set only by OnFacebookUserInfo or by
    /// ShowMainMenu.
    /// </summary>
    void OnFacebookLoginSuceeded()
    {
        statusText.SetMessage("Successful login to Facebook");
    }

    /// <summary>
    /// Shows the error text under a fixed heading and puts back the login prompt.
    /// </summary>
    void OnFacebookLoginFailed(string error)
    {
        statusText.SetMessage("Facebook login failed.\n\n" + error);
        facebookNameText.Text = "Log in to save\nFB Achievements";
    }

    void OnFacebookLoggedOut()
    {
        facebookNameText.Text = "Log in to save\nFB Achievements";
    }

    void OnFacebookUserInfo()
    {
        facebookNameText.Text = "Welcome Back\n" + SocialNetworking.GetFacebookName();
    }

    /// <summary>
    /// Unlike Facebook, the Twitter name is read as soon as login succeeds.
    /// </summary>
    void OnTwitterLoginSucceeded()
    {
        statusText.SetMessage("Successful login to Twitter");
        twitterNameText.Text = SocialNetworking.GetTwitterName();
    }

    /// <summary>
    /// A failed login, like a logout, clears the Twitter label back to its empty starting state.
    /// </summary>
    void OnTwitterLoginFailed(string error)
    {
        statusText.SetMessage("Twitter login failed.\n\n" + error);
        twitterNameText.Text = string.Empty;
    }

    void OnTwitterLogout()
    {
        twitterNameText.Text = string.Empty;
    }
}
