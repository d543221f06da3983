/*
 * Decides when to show a rate-the-app panel by keeping counters and dates in MelraLia.HashPrefs,
 * once summed over all versions and once for the version in the version field. Start counts a
 * launch once per process and tries to ask. Each resume from pause records first-use data, resets
 * the per-version keys when the stored version differs, and counts a session. AskForRating brings
 * in askToRatePanel only when forced or when RatingConditionsAreMet passes, and it stamps the
 * last-asked date. The three panel buttons then record a rating and open the store page, clear the
 * per-version don't-ask flag, or set both don't-ask flags, and each dismisses the panel.
 */
using UnityEngine;
using System;

public class RateThisApp : MonoBehaviour
{

        private const string autoNagSource = "";

    /// <summary>
    /// Lower bound on per-version launches; RatingConditionsAreMet fails while the stored count is
    /// below it, so 0 turns this check off.
    /// </summary>
    public int minRequiredLaunches;
        /// <summary>
        /// Same bound for per-version sessions, which are counted on each resume from pause.
        /// </summary>
        public int minRequiredSessions;
        /// <summary>
        /// Minimum whole days since this version's first-use date; see RatingConditionsAreMet for
        /// how the days are counted.
        /// </summary>
        public int minRequiredDays;
    /// <summary>
    /// When true, RatingConditionsAreMet returns true at once and skips every check, the
    /// connectivity check included.
    /// </summary>
    public bool debug;
    /// <summary>
    /// Compared with the stored current-version string on resume; changing it makes the next resume
    /// wipe all per-version counters and flags.
    /// </summary>
    public string version = "1.0";
    /// <summary>
    /// After the first ask for this version, a new ask needs at least this many whole days since
    /// the last-asked date.
    /// </summary>
    public int remindAgainInDays = 3;
    /// <summary>
    /// Per-version significant events needed before asking; they are counted by
    /// IncrementSignificantEventCounter.
    /// </summary>
    public int minRequiredSigEvents = 3;
    public UIPanelManager panelManager;
    public UIPanel askToRatePanel;
    public UIButton rateNowBtn;
    public UIButton remindMeLaterBtn;
    public UIButton dontAskAgainBtn;

    /// <summary>
    /// Tag of what triggered the current ask; AskForRating and RateApp set it, the rate-now button
    /// passes it on, and it is empty when nothing was given.
    /// </summary>
    private string source = string.Empty;

    /// <summary>
    /// Holds the version string seen on first use; an empty stored value marks a first run.
    /// </summary>
    private const string prefStringFirstVersion = "RTA_FirstVersion";

    private const string prefStringAllVersionsFirstUseYear = "RTA_AVFirstUseYear";

    private const string prefStringAllVersionsFirstUseMonth = "RTA_AVFirstUseMonth";

    private const string prefStringAllVersionsFirstUseDay = "RTA_AVFirstUseDay";

    private const string prefStringAllVersionsNumTimesAsked = "RTA_AVNumTimesAsked";

    private const string prefStringAllVersionsNumTimesRated = "RTA_AVNumTimesRated";

    private const string prefStringAllVersionsDontAskAgain = "RTA_AVDontAskAgain";

    private const string prefStringAllVersionsNumLaunches = "RTA_AVNumLaunches";

    private const string prefStringAllVersionsNumSessions = "RTA_AVNumSessions";

    private const string prefStringAllVersionsNumSigEvents = "RTA_AVNumSigEvents";

    /// <summary>
    /// Last version whose per-version keys were set up; a mismatch with version triggers
    /// ResetCurrentVersionValues.
    /// </summary>
    private const string prefStringCurrentVersion = "RTA_CurrentVersion";

    private const string prefStringCurrentVersionFirstUseYear = "RTA_CVFirstUseYear";

    private const string prefStringCurrentVersionFirstUseMonth = "RTA_CVFirstUseMonth";

    private const string prefStringCurrentVersionFirstUseDay = "RTA_CVFirstUseDay";

    private const string prefStringCurrentVersionNumTimesAsked = "RTA_CVNumTimesAsked";

    private const string prefStringCurrentVersionHasBeenRated = "RTA_CVHasBeenRated";

    private const string prefStringCurrentVersionDontAskAgain = "RTA_CVDontAskAgain";

    private const string prefStringCurrentVersionNumLaunches = "RTA_CVNumLaunches";

    private const string prefStringCurrentVersionNumSessions = "RTA_CVNumSessions";

    private const string prefStringCurrentVersionNumSigEvents = "RTA_CVNumSigEvents";

    /// <summary>
    /// The last-asked date is stored as three ints; ResetCurrentVersionValues writes 1/1/1, so a
    /// date that was never written reads as long ago.
    /// </summary>
    private const string prefStringCurrentVersionLastAskedYear = "RTA_CVLastAskedYear";

    private const string prefStringCurrentVersionLastAskedMonth = "RTA_CVLastAskedMonth";

    private const string prefStringCurrentVersionLastAskedDay = "RTA_CVLastAskedDay";

    void OnApplicationPause(bool paused)
    {
        // Runs only on resume (paused false). Each resume counts as one session and never asks for a
        // rating by itself.
        if (!paused)
        {
            // First time ever playing?
            string firstVersion = MelraLia.HashPrefs.GetString(prefStringFirstVersion, string.Empty);
            // Empty means nothing is stored yet, so the all-versions first-use date is set to
            // today.
            if (firstVersion == string.Empty)
            {
                RecordFirstVersionValues();
            }

            // First time playing this version?
            string currentVersion = MelraLia.HashPrefs.GetString(prefStringCurrentVersion, string.Empty);
            // A new or never-seen version string restarts its per-version counters from zero and
            // its first-use date from today; for example, moving from 1.0 to 1.1 resets launches,
            // sessions, asks and the rated flag.
            if (currentVersion != version)
            {
                ResetCurrentVersionValues();
            }

            // Passing false only counts the session; no ask is made here.
            IncrementSessionCounter(false);
        }
    }

    /// <summary>
    /// Static, so it outlives scene reloads that create a new RateThisApp; only the first Start in
    /// a process counts a launch.
    /// </summary>
    private static bool launchCounted = false;

    // Use this for initialization
    void Start()
    {
        if (!launchCounted)
        {
            launchCounted = true;
            // The launch is counted before AskForRating, so the check below sees the updated
            // count.
            IncrementLaunchCounter(false);
        }
        // Empty source and no force, so the panel shows only if every condition passes.
        AskForRating(string.Empty, false);
        // Button handlers are hooked after the ask, and each reacts only to a TAP event.
        rateNowBtn.SetInputDelegate(RateNowButtonDelegate);
        remindMeLaterBtn.SetInputDelegate(RemindMeLaterButtonDelegate);
        dontAskAgainBtn.SetInputDelegate(DontAskAgainButtonDelegate);
    }

    // Returns the name of the special game source that caused the app to ask for rating.
    // Ex: Level completion (e.g. Completed level 3)
    public string GetSource()
    {
        return source;
    }

    /// <summary>
    /// Falls back to the current version when no first version is stored.
    /// </summary>
    public string GetFirstVersion()
    {
        return MelraLia.HashPrefs.GetString(prefStringFirstVersion, version);
    }

    public int GetAllVersionsFirstUseYear()
    {
        // Defaults to today when nothing is stored, matching the defaults that the day-count
        // getters use.
        return MelraLia.HashPrefs.GetInt(prefStringAllVersionsFirstUseYear, DateTime.Now.Year);
    }

    public int GetAllVersionsFirstUseMonth()
    {
        return MelraLia.HashPrefs.GetInt(prefStringAllVersionsFirstUseMonth, DateTime.Now.Month);
    }

    public int GetAllVersionsFirstUseDay()
    {
        return MelraLia.HashPrefs.GetInt(prefStringAllVersionsFirstUseDay, DateTime.Now.Day);
    }

    /// <summary>
    /// Counts whole days between midnight of the stored first-use date and now; with nothing stored
    /// the defaults give today's midnight and a result of 0. Example: first use stored as 1 March,
    /// now 4 March at 08:00 gives 3 days 8 hours, so 3.
    /// </summary>
    public static int GetAllVersionsNumDaysInstalled()
    {
        int firstUseYear = MelraLia.HashPrefs.GetInt(prefStringAllVersionsFirstUseYear, DateTime.Now.Year);
        int firstUseMonth = MelraLia.HashPrefs.GetInt(prefStringAllVersionsFirstUseMonth, DateTime.Now.Month);
        int firstUseDay = MelraLia.HashPrefs.GetInt(prefStringAllVersionsFirstUseDay, DateTime.Now.Day);
        DateTime firstUseDate = new DateTime(firstUseYear, firstUseMonth, firstUseDay);
        TimeSpan span = DateTime.Now.Subtract(firstUseDate);
        return span.Days;
    }

    public int GetAllVersionsNumTimesAsked()
    {
        return MelraLia.HashPrefs.GetInt(prefStringAllVersionsNumTimesAsked, 0);
    }

    public int GetAllVersionsNumTimesRated()
    {
        return MelraLia.HashPrefs.GetInt(prefStringAllVersionsNumTimesRated, 0);
    }

    public bool GetAllVersionsDontAskAgain()
    {
        // Any non-zero stored int counts as true.
        return MelraLia.HashPrefs.GetInt(prefStringAllVersionsDontAskAgain, 0) != 0;
    }

    public static int GetAllVersionsNumLaunches()
    {
        return MelraLia.HashPrefs.GetInt(prefStringAllVersionsNumLaunches, 0);
    }

    public int GetAllVersionsNumSessions()
    {
        return MelraLia.HashPrefs.GetInt(prefStringAllVersionsNumSessions, 0);
    }

    public int GetAllVersionsNumSigEvents()
    {
        return MelraLia.HashPrefs.GetInt(prefStringAllVersionsNumSigEvents, 0);
    }

    public string GetCurrentVersion()
    {
        return version;
    }

    public int GetCurrentVersionFirstUseYear()
    {
        return MelraLia.HashPrefs.GetInt(prefStringCurrentVersionFirstUseYear, DateTime.Now.Year);
    }

    public int GetCurrentVersionFirstUseMonth()
    {
        return MelraLia.HashPrefs.GetInt(prefStringCurrentVersionFirstUseMonth, DateTime.Now.Month);
    }

    public int GetCurrentVersionFirstUseDay()
    {
        return MelraLia.HashPrefs.GetInt(prefStringCurrentVersionFirstUseDay, DateTime.Now.Day);
    }

    /// <summary>
    /// Same computation as GetAllVersionsNumDaysInstalled, but using the per-version first-use
    /// date, which is reset when the version changes.
    /// </summary>
    public static int GetCurrentVersionNumDaysInstalled()
    {
        int firstUseYear = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionFirstUseYear, DateTime.Now.Year);
        int firstUseMonth = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionFirstUseMonth, DateTime.Now.Month);
        int firstUseDay = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionFirstUseDay, DateTime.Now.Day);
        DateTime firstUseDate = new DateTime(firstUseYear, firstUseMonth, firstUseDay);
        TimeSpan span = DateTime.Now.Subtract(firstUseDate);
        return span.Days;
    }

    public int GetCurrentVersionNumTimesAsked()
    {
        return MelraLia.HashPrefs.GetInt(prefStringCurrentVersionNumTimesAsked, 0);
    }

    public bool GetCurrentVersionHasBeenRated()
    {
        return MelraLia.HashPrefs.GetInt(prefStringCurrentVersionHasBeenRated, 0) != 0;
    }

    public bool GetCurrentVersionDontAskAgain()
    {
        return MelraLia.HashPrefs.GetInt(prefStringCurrentVersionDontAskAgain, 0) != 0;
    }

    public int GetCurrentVersionNumLaunches()
    {
        return MelraLia.HashPrefs.GetInt(prefStringCurrentVersionNumLaunches, 0);
    }

    public int GetCurrentVersionNumSessions()
    {
        return MelraLia.HashPrefs.GetInt(prefStringCurrentVersionNumSessions, 0);
    }

    public int GetCurrentVersionNumSigEvents()
    {
        return MelraLia.HashPrefs.GetInt(prefStringCurrentVersionNumSigEvents, 0);
    }

    /// <summary>
    /// Counts a rating in the all-versions total, marks this version rated so
    /// RatingConditionsAreMet refuses further asks, flushes, reports to Flurry and only then opens
    /// the store page.
    /// </summary>
    public void RateApp(string src)
    {
        source = src;
        int numTimesRated = MelraLia.HashPrefs.GetInt(prefStringAllVersionsNumTimesRated, 0);
        MelraLia.HashPrefs.SetInt(prefStringAllVersionsNumTimesRated, numTimesRated + 1);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionHasBeenRated, 1);
        MelraLia.HashPrefs.Flush();
        Flurry.OnRateApp(this);
        Application.OpenURL(Constants.GetRateAppStoreURL());
    }

        /// <summary>
        /// Returns false with no side effects when not forced and a condition fails. Otherwise it
        /// records today as the last-asked date, bumps both ask counters, flushes, shows the panel
        /// and returns true; force bypasses every check, debug included.
        /// </summary>
        public bool AskForRating(string src, bool force)
    {
        if (!force && !RatingConditionsAreMet())
        {
            return false;
        }

        source = src;
        // The date is written in the same step that makes NumTimesAsked positive, so the
        // remind-again check always finds a real date.
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionLastAskedYear, DateTime.Now.Year);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionLastAskedMonth, DateTime.Now.Month);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionLastAskedDay, DateTime.Now.Day);

        int numTimesAsked = MelraLia.HashPrefs.GetInt(prefStringAllVersionsNumTimesAsked, 0);
        MelraLia.HashPrefs.SetInt(prefStringAllVersionsNumTimesAsked, numTimesAsked + 1);
        numTimesAsked = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionNumTimesAsked, 0);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionNumTimesAsked, numTimesAsked + 1);

        MelraLia.HashPrefs.Flush();

        panelManager.BringIn(askToRatePanel);

        return true;
    }

    /// <summary>
    /// Public hook for game events. It adds one to both significant-event counters and, if
    /// canAskForRating, tries a non-forced ask at once, so reaching minRequiredSigEvents can show
    /// the panel mid-game.
    /// </summary>
    public void IncrementSignificantEventCounter(bool canAskForRating)
    {
        int numSigEvents = MelraLia.HashPrefs.GetInt(prefStringAllVersionsNumSigEvents, 0);
        MelraLia.HashPrefs.SetInt(prefStringAllVersionsNumSigEvents, numSigEvents + 1);
        numSigEvents = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionNumSigEvents, 0);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionNumSigEvents, numSigEvents + 1);
        MelraLia.HashPrefs.Flush();
        if (canAskForRating)
        {
            AskForRating(string.Empty, false);
        }
    }

    /// <summary>
    /// Adds one to both launch counters and flushes; Start calls it with false and then asks on its
    /// own.
    /// </summary>
    private void IncrementLaunchCounter(bool canAskForRating)
    {
        int numLaunches = MelraLia.HashPrefs.GetInt(prefStringAllVersionsNumLaunches, 0);
        MelraLia.HashPrefs.SetInt(prefStringAllVersionsNumLaunches, numLaunches + 1);
        numLaunches = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionNumLaunches, 0);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionNumLaunches, numLaunches + 1);
        MelraLia.HashPrefs.Flush();
        if (canAskForRating)
        {
            AskForRating(string.Empty, false);
        }
    }

    /// <summary>
    /// Adds one to both session counters and flushes; the resume handler calls it with false.
    /// </summary>
    private void IncrementSessionCounter(bool canAskForRating)
    {
        int numSessions = MelraLia.HashPrefs.GetInt(prefStringAllVersionsNumSessions, 0);
        MelraLia.HashPrefs.SetInt(prefStringAllVersionsNumSessions, numSessions + 1);
        numSessions = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionNumSessions, 0);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionNumSessions, numSessions + 1);
        MelraLia.HashPrefs.Flush();
        if (canAskForRating)
        {
            AskForRating(string.Empty, false);
        }
    }

    /// <summary>
    /// Checks run in order, and the first failure logs its reason and returns false: no network,
    /// already rated, don't-ask for this version, too few launches, sessions or significant events,
    /// too few days since this version's first use, then too soon since the last ask. Only
    /// per-version keys are read here.
    /// </summary>
    private bool RatingConditionsAreMet()
    {
        if (debug)
        {
            return true;
        }

        // The player must have internet connectivity.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("RatingConditionsAreMet is false because internetReachability is NotReachable.");
            return false;
        }

        // Never ask if the user has rated the current version.
        int hasBeenRated = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionHasBeenRated, 0);
        if (hasBeenRated != 0)
        {
            Debug.Log("RatingConditionsAreMet is false because already rated.");
            return false;
        }

        // Never ask if the user has asked to skip asking for the current version.
        int dontAsk = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionDontAskAgain, 0);
        if (dontAsk != 0)
        {
            Debug.Log("RatingConditionsAreMet is false because user said don't ask again.");
            return false;
        }

        // See if enough launches have occurred.
        int numLaunches = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionNumLaunches, 0);
        if (numLaunches < minRequiredLaunches)
        {
            Debug.Log("RatingConditionsAreMet is false because app has not been launched enough.");
            return false;
        }

        // See if enough sessions have occurred.
        int numSessions = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionNumSessions, 0);
        if (numSessions < minRequiredSessions)
        {
            Debug.Log("RatingConditionsAreMet is false because app has not had enough sessions.");
            return false;
        }

        // See if enough significant events have occurred.
        int numSigEvents = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionNumSigEvents, 0);
        if (numSigEvents < minRequiredSigEvents)
        {
            Debug.Log("RatingConditionsAreMet is false because user has not had enough significant events.");
            return false;
        }

        // See if it has been long enough since the user has installed the app.
        int firstUseYear = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionFirstUseYear, DateTime.Now.Year);
        int firstUseMonth = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionFirstUseMonth, DateTime.Now.Month);
        int firstUseDay = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionFirstUseDay, DateTime.Now.Day);
        DateTime firstUseDate = new DateTime(firstUseYear, firstUseMonth, firstUseDay);
        TimeSpan span = DateTime.Now.Subtract(firstUseDate);
        if (span.Days < minRequiredDays)
        {
            Debug.Log("RatingConditionsAreMet is false because app has not been installed long enough (" + span.Days + " days).");
            return false;
        }

        // If already asked, see if long elapsed since last ask.
        if (GetCurrentVersionNumTimesAsked() > 0)
        {
            int lastAskedYear = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionLastAskedYear, 1);
            int lastAskedMonth = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionLastAskedMonth, 1);
            int lastAskedDay = MelraLia.HashPrefs.GetInt(prefStringCurrentVersionLastAskedDay, 1);
            DateTime lastAskedDate = new DateTime(lastAskedYear, lastAskedMonth, lastAskedDay);
            TimeSpan lastAskedSpan = DateTime.Now.Subtract(lastAskedDate);
            // Example: remindAgainInDays 3, last asked on the 5th, now the afternoon of the 7th
            // gives 2 days, so the ask is refused; on the 8th it passes.
            if (lastAskedSpan.Days < remindAgainInDays)
            {
                Debug.Log("RatingConditionsAreMet is false because asked too recently (" + lastAskedSpan.Days + " days ago).");
                return false;
            }
        }

        // All conditions have been met.
        Debug.Log("RatingConditionsAreMet is true.");
        return true;
    }

    /// <summary>
    /// Points the stored current version at version and restarts every per-version value: first use
    /// today, counters and flags 0, last-asked 1/1/1, then flushes.
    /// </summary>
    private void ResetCurrentVersionValues()
    {
        MelraLia.HashPrefs.SetString(prefStringCurrentVersion, version);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionFirstUseYear, DateTime.Now.Year);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionFirstUseMonth, DateTime.Now.Month);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionFirstUseDay, DateTime.Now.Day);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionNumTimesAsked, 0);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionHasBeenRated, 0);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionDontAskAgain, 0);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionNumLaunches, 0);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionNumSessions, 0);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionNumSigEvents, 0);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionLastAskedYear, 1);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionLastAskedMonth, 1);
        MelraLia.HashPrefs.SetInt(prefStringCurrentVersionLastAskedDay, 1);
        MelraLia.HashPrefs.Flush();
    }

    /// <summary>
    /// Stores the first version and today as the all-versions first-use date; it runs only when no
    /// first version is stored.
    /// </summary>
    private void RecordFirstVersionValues()
    {
        MelraLia.HashPrefs.SetString(prefStringFirstVersion, version);
        MelraLia.HashPrefs.SetInt(prefStringAllVersionsFirstUseYear, DateTime.Now.Year);
        MelraLia.HashPrefs.SetInt(prefStringAllVersionsFirstUseMonth, DateTime.Now.Month);
        MelraLia.HashPrefs.SetInt(prefStringAllVersionsFirstUseDay, DateTime.Now.Day);
    }

    /// <summary>
    /// On tap, rates using the source of the ask that opened the panel, then dismisses the panel.
    /// </summary>
    private void RateNowButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            RateApp(source);
            panelManager.Dismiss();
        }
    }

    /// <summary>
    /// On tap, writes 0 to the per-version don't-ask flag and dismisses the panel; nothing else is
    /// recorded, so the remind-again delay runs from the last-asked date set when the panel opened.
    /// </summary>
    private void RemindMeLaterButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            MelraLia.HashPrefs.SetInt(prefStringCurrentVersionDontAskAgain, 0);
            MelraLia.HashPrefs.Flush();
            panelManager.Dismiss();
        }
    }

    /// <summary>
    /// On tap, sets both don't-ask flags. RatingConditionsAreMet reads only the per-version one,
    /// and ResetCurrentVersionValues clears that one on a version change.
    /// </summary>
    private void DontAskAgainButtonDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            MelraLia.HashPrefs.SetInt(prefStringAllVersionsDontAskAgain, 1);
            MelraLia.HashPrefs.SetInt(prefStringCurrentVersionDontAskAgain, 1);
            MelraLia.HashPrefs.Flush();
            panelManager.Dismiss();
        }
    }
}
