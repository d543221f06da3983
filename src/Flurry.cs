/*
 * Turns game, menu and social-network activity into named analytics events and sends them through
 * the FlurryAndroid plugin. One instance lives in the first scene and survives scene changes; its
 * Start opens the analytics session once per process, and while it is enabled it listens to the
 * static SocialNetworking events. All other entry points are static, so gameplay and menu code can
 * call them without holding a reference to the instance. Most events get a parameter dictionary
 * from one of three builders (common, game type, end-of-run summary), add their own keys and pass
 * it to LogEvent. Story, competition, timed and freeride sessions are timed events that a matching
 * End call closes by name.
 */
using UnityEngine;
using System.Collections.Generic;

public class Flurry : MonoBehaviour
{
    /// <summary>
    /// Static, so the flag outlives this component and any scene reload; a second Flurry object
    /// created later sees true and skips StartSession, so the session is opened at most once per
    /// process.
    /// </summary>
    static bool hasInitOnce = false;
    
    void Awake()
    {
        // Keeps this object alive across scene loads, so the social-event subscriptions made in
        // OnEnable stay in place after the first scene is unloaded.
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start ()
    {	
        // The check runs in Start rather than Awake, so the session begins after every object's
        // Awake in the scene has run.
        if (!hasInitOnce)
        {
            hasInitOnce = true;
            StartSession();
        }
    }

    /// <summary>
    /// The handlers are attached to static events, which would keep calling this instance after it
    /// is gone. OnDisable removes exactly the twelve handlers added here, so a disable and enable
    /// cycle leaves one subscription per event rather than a growing chain.
    /// </summary>
    void OnEnable()
    {
        SocialNetworking.facebookLoginSucceededEvent += OnFacebookLoginSuceeded;
        SocialNetworking.facebookLoginFailedEvent += OnFacebookLoginFailed;

        SocialNetworking.facebookLoggedOutEvent += OnFacebookLoggedOut;
        SocialNetworking.facebookUserInfoEvent += OnFacebookUserInfo;

        SocialNetworking.facebookPostedAchievementEvent += OnFacebookPostedAchievement;
        SocialNetworking.facebookPostSucceededEvent += OnFacebookPostSucceeded;
        SocialNetworking.facebookPostFailedEvent += OnFacebookPostFailed;

        SocialNetworking.twitterLoginSucceededEvent += OnTwitterLoginSucceeded;
        SocialNetworking.twitterLoginFailedEvent += OnTwitterLoginFailed;

        SocialNetworking.twitterLogoutEvent += OnTwitterLogout;
        SocialNetworking.twitterPostSucceededEvent += OnTwitterPostSucceeded;
        SocialNetworking.twitterPostFailedEvent += OnTwitterPostFailed;
    }

    /// <summary>
    /// Mirror of OnEnable: each handler added there is removed here with the same method group, so
    /// the removal matches and the static events hold no reference to a disabled or destroyed
    /// instance.
    /// </summary>
    void OnDisable()
    {
        SocialNetworking.facebookLoginSucceededEvent -= OnFacebookLoginSuceeded;
        SocialNetworking.facebookLoginFailedEvent -= OnFacebookLoginFailed;

        SocialNetworking.facebookLoggedOutEvent -= OnFacebookLoggedOut;
        SocialNetworking.facebookUserInfoEvent -= OnFacebookUserInfo;

        SocialNetworking.facebookPostedAchievementEvent -= OnFacebookPostedAchievement;
        SocialNetworking.facebookPostSucceededEvent -= OnFacebookPostSucceeded;
        SocialNetworking.facebookPostFailedEvent -= OnFacebookPostFailed;
        
        SocialNetworking.twitterLoginSucceededEvent -= OnTwitterLoginSucceeded;
        SocialNetworking.twitterLoginFailedEvent -= OnTwitterLoginFailed;

        SocialNetworking.twitterLogoutEvent -= OnTwitterLogout;
        SocialNetworking.twitterPostSucceededEvent -= OnTwitterPostSucceeded;
        SocialNetworking.twitterPostFailedEvent -= OnTwitterPostFailed;
    }

    /// <summary>
    /// Social handlers are instance methods because they are only reachable through the
    /// subscriptions made in OnEnable; each one tags the event with the common parameter set.
    /// </summary>
    private void OnFacebookLoginSuceeded()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("FacebookLoginSuceeded", parameters, false);
    }

    /// <summary>
    /// "Error" is not a key produced by GetCommonParameters, so Add cannot throw for a duplicate;
    /// the error text from the event is stored as given.
    /// </summary>
    private void OnFacebookLoginFailed(string error)
    {
        Dictionary<string, string> parameters = GetCommonParameters();
        parameters.Add("Error", error);

        LogEvent("FacebookLoginFailed", parameters, false);
    }

    /// <summary>
    /// Logged through the parameterless overload, so logout events carry none of the common context
    /// keys.
    /// </summary>
    private void OnFacebookLoggedOut()
    {
        LogEvent("FacebookLoggedOut");
    }
    
    /// <summary>
    /// The name is read from SocialNetworking when the user-info event fires rather than passed in
    /// with the event, so it reflects whatever SocialNetworking holds at that moment.
    /// </summary>
    private void OnFacebookUserInfo()
    {
        Dictionary<string, string> parameters = GetCommonParameters();
        parameters.Add("Name", SocialNetworking.GetFacebookName());

        LogEvent("FacebookUserInfo", parameters, false);
    }

    private void OnFacebookPostedAchievement()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("FacebookPostedAchievement", parameters, false);
    }

    private void OnFacebookPostSucceeded()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("FacebookPostSucceeded", parameters, false);
    }

    private void OnFacebookPostFailed(string error)
    {
        Dictionary<string, string> parameters = GetCommonParameters();
        parameters.Add("Error", error);

        LogEvent("FacebookPostFailed", parameters, false);
    }

    /// <summary>
    /// Unlike the Facebook login handler, Twitter login success records the user name straight away
    /// instead of waiting for a separate user-info event.
    /// </summary>
    private void OnTwitterLoginSucceeded()
    {
        Dictionary<string, string> parameters = GetCommonParameters();
        parameters.Add("Name", SocialNetworking.GetTwitterName());

        LogEvent("TwitterLoginSucceeded", parameters, false);
    }

    private void OnTwitterLoginFailed(string error)
    {
        Dictionary<string, string> parameters = GetCommonParameters();
        parameters.Add("Error", error);

        LogEvent("TwitterLoginFailed", parameters, false);
    }

    private void OnTwitterLogout()
    {
        LogEvent("TwitterLogout");
    }

    private void OnTwitterPostSucceeded()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("TwitterPostSucceeded", parameters, false);
    }

    private void OnTwitterPostFailed(string error)
    {
        Dictionary<string, string> parameters = GetCommonParameters();
        parameters.Add("Error", error);

        LogEvent("TwitterPostFailed", parameters, false);
    }

    /// <summary>
    /// Builds a new dictionary on every call, so each caller may add its own keys without affecting
    /// other events. The six keys here are reserved: a caller that adds one of them again makes
    /// Dictionary.Add throw ArgumentException. Numbers and enums are stored through ToString.
    /// </summary>
    private static Dictionary<string, string> GetCommonParameters()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("Version", GlobalGameOptions.GetVersionNumber());
        parameters.Add("AllVersionsNumLaunches", RateThisApp.GetAllVersionsNumLaunches().ToString());
        parameters.Add("AllVersionsNumDaysInstalled", RateThisApp.GetAllVersionsNumDaysInstalled().ToString());
        parameters.Add("CurrentVersionNumDaysInstalled", RateThisApp.GetCurrentVersionNumDaysInstalled().ToString());
        parameters.Add("ControlsType", GlobalGameOptions.GetControlsTypeAsString());
        parameters.Add("GameDifficulty", GlobalGameOptions.GetGameDifficulty().ToString());
        return parameters;
    }

    /// <summary>
    /// Context for events tied to a level: the five keys describe difficulty, mode, selected map
    /// and controls. Callers such as the challenge and achievement events extend it with keys that
    /// are not among these five.
    /// </summary>
    private static Dictionary<string, string> GetGameTypeDetails()
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("AllVersionsNumDaysInstalled", RateThisApp.GetAllVersionsNumDaysInstalled().ToString());
        parameters.Add("GameDifficulty", GlobalGameOptions.GetGameDifficulty().ToString());
        parameters.Add("GameMode", GlobalGameOptions.GetGameModeAsString());
        parameters.Add("Level", GlobalGameOptions.GetSelectedMapId().ToString());
        parameters.Add("ControlsType", GlobalGameOptions.GetControlsTypeAsString());
        return parameters;
    }

    /// <summary>
    /// End-of-run summary: three context keys, then power-up use counts from the bicycle and trick
    /// statistics from bikeTrick. Both arguments are dereferenced, so passing null for either
    /// throws before anything is logged.
    /// </summary>
    private static Dictionary<string, string> GetGameSummary(Bicycle bicycle, BikeTrick bikeTrick)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("AllVersionsNumDaysInstalled", RateThisApp.GetAllVersionsNumDaysInstalled().ToString());
        parameters.Add("GameDifficulty", GlobalGameOptions.GetGameDifficulty().ToString());
        parameters.Add("ControlsType", GlobalGameOptions.GetControlsTypeAsString());
        
        parameters.Add("NumUsedFocus", bicycle.GetBulletTimeCount().ToString());
        parameters.Add("NumUsedAdrenaline", bicycle.GetTurboTimeCount().ToString());

        parameters.Add("TotalTricks", bikeTrick.GetNumberOfTricks().ToString());
        parameters.Add("TotalVariety", bikeTrick.GetVarietyUsed().ToString());
        
        // "{0:0.0}" rounds to one decimal place and always shows it: an average of 2.36 becomes
        // "2.4" and 3 becomes "3.0". The current culture picks the decimal separator.
        parameters.Add("AvgComboLength", string.Format("{0:0.0}", bikeTrick.GetAverageComboLength()));
        parameters.Add("AvgComboVariety", string.Format("{0:0.0}", bikeTrick.GetAverageComboVariety()));
        
        return parameters;
    }

    public static void OnMainMenuBuyNow()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("MainMenuBuyNow", parameters, false);
    }

    public static void OnShopRequestBuyIAP()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("ShopRequestBuyIAP", parameters, false);
    }

    public static void OnShopRequestRestorePurchases()
    {
        LogEvent("ShopRequestRestorePurchases");
    }

    public static void OnShopBillingUnsupported()
    {
        LogEvent("ShopBillingUnsupported");
    }

    /// <summary>
    /// The selected difficulty and level come from the caller, separate from the GameDifficulty
    /// already stored by GetCommonParameters, so a request made while browsing another level
    /// records both values.
    /// </summary>
    public static void OnSelectLevelRequestBuyIAP(GAME_DIFFICULTY selectGameDifficulty, MAP_ID selectedMapId)
    {
        Dictionary<string, string> parameters = GetCommonParameters();
        parameters.Add("SelectedGameDifficulty", selectGameDifficulty.ToString());
        parameters.Add("SelectedLevel", selectedMapId.ToString());

        LogEvent("SelectLevelRequestBuyIAP", parameters, false);
    }

    public static void OnSelectLevelBillingUnsupported()
    {
        LogEvent("SelectLevelBillingUnsupported");
    }

    // Monetization events

    public static void OnBoughtIAP()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("BoughtIAP", parameters, false);
    }

    // Menu

    public static void OnLoadLevel()
    {
        // Uses the game-type details, so the event captures mode and map as set in
        // GlobalGameOptions at the moment of the call; it must be called after the selection is
        // stored.
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("LoadLevel", parameters, false);
    }

    public static void OnViewTwitter()
    {
        Dictionary<string, string> parameters = GetCommonParameters();
        
        LogEvent("ViewTwitter", parameters, false);
    }

    public static void OnViewFacebook()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("ViewFacebook", parameters, false);
    }

    public static void OnViewWebsite()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("ViewWebsite", parameters, false);
    }

    public static void OnViewCredits()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("ViewCredits", parameters, false);
    }

    public static void OnResetData()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("ResetData", parameters, false);
    }

    public static void OnMainMenuFacebook()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("MainMenuFacebook", parameters, false);
    }

    public static void OnMainMenuTwitter()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("MainMenuTwitter", parameters, false);
    }

    // Gameplay
    public static void OnIpodShowMediaPicker()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("IpodShowMediaPicker", parameters, false);
    }

    /// <summary>
    /// The achievement enum name is added under "Achievement", which is not one of the game-type
    /// keys.
    /// </summary>
    public static void OnAchievementEarned(ACHIEVEMENT ach)
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();
        parameters.Add("Achievement", ach.ToString());

        LogEvent("AchievementEarned", parameters, false);
    }

    // Timed session events
    public static void StartStorySession()
    {
        // Passing true starts a timed event. It stays open until EndStorySession ends it under the
        // same name, so the two name strings must stay identical.
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("StorySession", parameters, true);
    }

    public static void EndStorySession()
    {
        // Closes the timed event opened by StartStorySession; the name here must match the one
        // used to start it.
        EndTimedEvent("StorySession");
    }

    public static void StartCompetitionSession()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("CompetitionSession", parameters, true);
    }

    public static void EndCompetitionSession()
    {
        EndTimedEvent("CompetitionSession");
    }

    public static void StartTimedSession()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("TimedSession", parameters, true);
    }

    public static void EndTimedSession()
    {
        EndTimedEvent("TimedSession");
    }

    public static void StartFreerideSession()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("FreerideSession", parameters, true);
    }

    public static void EndFreerideSession()
    {
        EndTimedEvent("FreerideSession");
    }

    // story mode

    public static void OnStoryCompleted()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("StoryCompleted", parameters, false);
    }

    public static void OnStoryLevelCompleted()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("StoryLevelCompleted", parameters, false);
    }

    public static void OnStarObjectiveCompleted()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("StarObjectiveCompleted", parameters, false);
    }

    // competition mode

    public static void OnChallengeShowMe(string challengeId)
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();
        parameters.Add("Challenge", challengeId);

        LogEvent("ChallengeShowMe", parameters, false);
    }

    public static void OnChallengeDeclined(string challengeId)
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();
        parameters.Add("Challenge", challengeId);

        LogEvent("ChallengeDeclined", parameters, false);
    }

    public static void OnChallengeAccepted(string challengeId, int challengeAttempts)
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();
        parameters.Add("Challenge", challengeId);
        parameters.Add("Attempts", challengeAttempts.ToString());

        LogEvent("ChallengeAccepted", parameters, false);
    }

    public static void OnChallengeCompleted(string challengeId, int challengeAttempts)
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();
        parameters.Add("Challenge", challengeId);
        parameters.Add("Attempts", challengeAttempts.ToString());

        LogEvent("ChallengeCompleted", parameters, false);
    }

    public static void OnChallengeTimedOut(string challengeId, int challengeAttempts)
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();
        parameters.Add("Challenge", challengeId);
        parameters.Add("Attempts", challengeAttempts.ToString());

        LogEvent("ChallengeTimedOut", parameters, false);
    }

    // ending a timed game

    public static void OnEndTimedRun(Bicycle bicycle, BikeTrick bikeTrick)
    {
        // The total score is added as "Score" from bikeTrick, the same object the summary was
        // built from, so both describe the same run.
        Dictionary<string, string> parameters = GetGameSummary(bicycle, bikeTrick);
        parameters.Add("Score", bikeTrick.GetTotalScore().ToString());

        LogEvent("EndTimedRun", parameters, false);
    }

    // ending a competition game

    public static void OnEndCompetitionRun(Bicycle bicycle, BikeTrick bikeTrick, float score)
    {
        Dictionary<string, string> parameters = GetGameSummary(bicycle, bikeTrick);
        // The competition score is a float supplied by the caller and uses the same one-decimal
        // format as the combo averages, e.g. 1234.56 is stored as "1234.6".
        parameters.Add("Score", string.Format("{0:0.0}", score));

        LogEvent("EndCompetitionRun", parameters, false);
    }

    // Ghost Events

    public static void OnReplayLatestGhostRun()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("ReplayLatestGhostRun", parameters, false);
    }

    public static void OnPlayTimedDemoGhostRun()
    {
        Dictionary<string, string> parameters = GetCommonParameters();

        LogEvent("PlayTimedDemoGhostRun", parameters, false);
    }

    // social networking
    // gameplay

    public static void OnPostFacebookAchievementMessage()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("PostFacebookAchievementMessage", parameters, false);
    }

    public static void OnPostFacebookScreenshot()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("PostFacebookScreenshot", parameters, false);
    }

    public static void OnPostFacebookScoreMessage()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("PostFacebookScoreMessage", parameters, false);
    }

    public static void OnPostTwitterAchievementMessage()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("PostTwitterAchievementMessage", parameters, false);
    }

    public static void OnPostTwitterScreenshot()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("PostTwitterScreenshot", parameters, false);
    }

    public static void OnPostTwitterScoreMessage()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("PostTwitterScoreMessage", parameters, false);
    }

    // options

    public static void OnOptionsSaved()
    {
        // Starts from an empty dictionary rather than the common set, so this event carries only
        // option values.
        Dictionary<string, string> parameters = new Dictionary<string, string>();

        parameters.Add("ShowExtraHelp", GlobalGameOptions.GetShowExtraHelp().ToString());
        parameters.Add("UseBlood", GlobalGameOptions.GetUseBlood().ToString());
        parameters.Add("SoundState", GlobalGameOptions.GetSoundState().ToString());
        // Stores whether menu music equals MUSIC_OPTION.ON, giving "True" or "False" instead of
        // the enum name, unlike SoundState on the line before.
        parameters.Add("MenuMusicState", (GlobalGameOptions.GetMenuMusicState() == MUSIC_OPTION.ON).ToString());
        parameters.Add("ControlsType", GlobalGameOptions.GetControlsTypeAsString());

        // The three cheat keys appear only when the bonus pack was bought, so this event has eight
        // keys in that case and five otherwise.
        if (GlobalGameOptions.GetDidPurchaseBonusPack())
        {
            parameters.Add("CheatUseNinjaSkin", GlobalGameOptions.GetUseNinjaSkin().ToString());
            parameters.Add("CheatGiveAllTricks", GlobalGameOptions.GetUseTrickCheat().ToString());
            parameters.Add("CheatGiveAllSkill", GlobalGameOptions.GetUseSkillCheat().ToString());
        }

        LogEvent("OptionsSaved", parameters, false);
    }

    // all in-game events

    public static void OnViewMinimap()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("ViewMinimap", parameters, false);
    }

    public static void OnViewAchievementList()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("ViewAchievementList", parameters, false);
    }

    public static void OnViewTrickList()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("ViewTrickList", parameters, false);
    }

    public static void OnViewControlReference()
    {
        Dictionary<string, string> parameters = GetGameTypeDetails();

        LogEvent("ViewControlReference", parameters, false);
    }

    public static void OnRateApp(RateThisApp rta)
    {
        // Logs two events: one with all-versions rating statistics and one with current-version
        // statistics. Each starts from an empty dictionary, and both carry the same "Source"
        // value, so the two can be paired.
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("Source", rta.GetSource());
        parameters.Add("FirstVersion", rta.GetFirstVersion());
        // Combines year and month into one zero-padded string: D4 pads the year to four digits and
        // D2 pads the month to two, so year 5 and month 3 give "000503".
        parameters.Add("AllVersionsFirstUseYearMonth", string.Format("{0:D4}{1:D2}", rta.GetAllVersionsFirstUseYear(), rta.GetAllVersionsFirstUseMonth()));
        // Concatenation with string.Empty converts the value with ToString, the same result as the
        // explicit ToString calls elsewhere.
        parameters.Add("AllVersionsNumDaysInstalled", string.Empty + RateThisApp.GetAllVersionsNumDaysInstalled());
        parameters.Add("AllVersionsNumTimesAsked", string.Empty + rta.GetAllVersionsNumTimesAsked());
        parameters.Add("AllVersionsNumTimesRated", string.Empty + rta.GetAllVersionsNumTimesRated());
        parameters.Add("AllVersionsDontAskAgain", string.Empty + rta.GetAllVersionsDontAskAgain());
        parameters.Add("AllVersionsNumLaunches", string.Empty + RateThisApp.GetAllVersionsNumLaunches());
        parameters.Add("AllVersionsNumSessions", string.Empty + rta.GetAllVersionsNumSessions());
        parameters.Add("AllVersionsNumSigEvents", string.Empty + rta.GetAllVersionsNumSigEvents());

        LogEvent("RateThisAppAll", parameters, false);

        // A fresh dictionary is built rather than the first one being cleared. Its keys carry the
        // "GetCurrentVersion" prefix, so none of the all-versions keys appear in the second event.
        parameters = new Dictionary<string, string>();
        parameters.Add("Source", rta.GetSource());
        parameters.Add("GetCurrentVersion", rta.GetCurrentVersion());
        parameters.Add("GetCurrentVersionFirstUseYearMonth", string.Format("{0:D4}{1:D2}", rta.GetCurrentVersionFirstUseYear(), rta.GetCurrentVersionFirstUseMonth()));
        parameters.Add("GetCurrentVersionNumDaysInstalled", string.Empty + RateThisApp.GetCurrentVersionNumDaysInstalled());
        parameters.Add("GetCurrentVersionNumTimesAsked", string.Empty + rta.GetCurrentVersionNumTimesAsked());
        parameters.Add("GetCurrentVersionNumLaunches", string.Empty + rta.GetCurrentVersionNumLaunches());
        parameters.Add("GetCurrentVersionNumSessions", string.Empty + rta.GetCurrentVersionNumSessions());
        parameters.Add("GetCurrentVersionNumSigEvents", string.Empty + rta.GetCurrentVersionNumSigEvents());

        LogEvent("RateThisAppCurrent", parameters, false);
    }

    /// <summary>
    /// Called only from Start, guarded by hasInitOnce. The application key comes from Constants,
    /// and the three flags are passed as false.
    /// </summary>
    private void StartSession()
    {
        print("Starting Flurry Session on Android");
        FlurryAndroid.onStartSession(Constants.FLURRY_ID_ANDROID, false, false, false);
    }

    /// <summary>
    /// Overload for events with no parameters; it passes only the name to the plugin.
    /// </summary>
    private static void LogEvent(string eventName)
    {
        FlurryAndroid.logEvent(eventName);
    }

    /// <summary>
    /// Single path through which parameterized events reach the plugin. When timed is true, the
    /// event stays open until EndTimedEvent is called with the same name.
    /// </summary>
    private static void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed)
    {						
        FlurryAndroid.logEvent(eventName, parameters, timed);
    }

    /// <summary>
    /// Ends an open timed event by name; a name that does not match a started event will not close
    /// that event.
    /// </summary>
    private static void EndTimedEvent(string eventName)
    {
        FlurryAndroid.endTimedEvent(eventName);
    }

    private static void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
    {
        FlurryAndroid.endTimedEvent(eventName);
    }

    private static string GetLevelString(int level)
    {
        // Formats a level number followed by its map title, e.g. level 3 gives "3 " followed by
        // the title Constants returns for MAP_ID 3. The int is cast to MAP_ID without a range
        // check.
        return string.Format("{0} {1}", level, Constants.GetMapTitle((MAP_ID)level));
    }

}
