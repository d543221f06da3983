/*
 * Keeps local achievement flags and per-map top-five score lists in MelraLia.HashPrefs and mirrors
 * them to Google Play Game Services and Facebook. A lazy singleton finds the scene's Scoreboard
 * and runs its Awake early, which loads the achievement flags into an array. Achievements are set
 * directly with MarkAchievement, or queued with MarkPendingAchievement and later applied by
 * CommitPendingAchievements or dropped by ClearPendingAchievements. Newly earned ones collect in a
 * list that the string and Facebook helpers read until Restart clears it. Score updates merge a
 * new score into the stored list, keep the highest five and submit to Google Play when the new
 * score tops the list.
 */
using System;
using System.Collections;

using UnityEngine;


public class Scoreboard : MonoBehaviour
{

    /// <summary>
    /// Guards Awake so that the early call from instance or Exists and Unity's own call run Init
    /// only once per object.
    /// </summary>
    protected bool m_awake;

    // > SINGLETON METHODS <----------------------------------------------------------
    private static Scoreboard s_Instance = null;


    /// <summary>
    /// Lazily finds a Scoreboard in the scene and runs its Awake before returning it; it returns
    /// null if none exists, and logs that only in the editor.
    /// </summary>
    public static Scoreboard instance {
        get {
            if(s_Instance == null)
            {
                Scoreboard found = FindObjectOfType(typeof(Scoreboard)) as Scoreboard;
                if(found != null)found.Awake();
                s_Instance = found;

                if (s_Instance == null && Application.isEditor)
                    Debug.LogError("Could not locate a Scoreboard object.");
            }

            return s_Instance;
        }
    }

    /// <summary>
    /// Same lookup as instance but without the log, so it can test for a scoreboard without raising
    /// the error.
    /// </summary>
    public static bool Exists()
    {
        if(s_Instance == null)
        {
            Scoreboard found = FindObjectOfType(typeof(Scoreboard)) as Scoreboard;
            if(found != null)found.Awake();
            s_Instance = found;
        }
        return s_Instance != null;
    }

    /// <summary>
    /// Clears the static reference so that the next access searches the scene again.
    /// </summary>
    public void OnDestroy ()
    {
        s_Instance = null;
    }

    /// <summary>
    /// Invoked when the associated game object awakes.
    /// </summary>
    public void Awake()
    {

        if ( m_awake )
        {
            return;
        }

        m_awake = true;

        // A second object logs an error but still runs Init below.
        if ( s_Instance != null )
            Debug.LogError("You can only have one instance of this singleton object in existence.");
        else
            s_Instance = this;

        Init();
    }

    /// <summary>
    /// Indexed by (int)ACHIEVEMENT with length ACHIEVEMENT.length; true means complete, as last
    /// loaded or marked.
    /// </summary>
    private bool[] achievements;
    /// <summary>
    /// Queued changes that wait for CommitPendingAchievements; numPendingAchievements counts the
    /// entries that are set.
    /// </summary>
    private bool[] achievementsPending;
    private int numPendingAchievements;
    /// <summary>
    /// ACHIEVEMENT values earned through MarkAchievement since the last Restart.
    /// </summary>
    private ArrayList newAchievements = new ArrayList();

    /// <summary>
    /// Allocates the arrays once, then reloads each flag from prefs (a stored 1 means complete), or
    /// sets it false in test mode, and clears every pending entry.
    /// </summary>
    private void Init()
    {

        if (achievements == null)
        {
            achievements = new bool[(int)ACHIEVEMENT.length];
        }

        if (achievementsPending == null)
        {
            achievementsPending = new bool[(int)ACHIEVEMENT.length];
        }

        numPendingAchievements = 0;

        // Get the achievement states from PlayerPrefs.
        for (int i = 0; i < (int)ACHIEVEMENT.length; i++)
        {
            if (GlobalGameOptions.isAchievementsTestMode)
            {
                achievements[i] = false;
            }
            else
            {
                achievements[i] = (MelraLia.HashPrefs.GetInt(GlobalGameOptions.PrefStringAchievementComplete((ACHIEVEMENT)i), 0) == 1);
            }
            achievementsPending[i] = false;
        }
    }

    /// <summary>
    /// Drops queued achievements and the new-achievement list and resets the Facebook post counter;
    /// the stored completion flags stay.
    /// </summary>
    public void Restart()
    {
        ClearPendingAchievements();
        newAchievements.Clear();
        SocialNetworking.ResetFacebookAchievementsPostedCounter();
    }

    public void ShowAchievements()
    {
        PlayGameServices.showAchievements();
    }

    public void ShowLeaderboards()
    {
        PlayGameServices.showLeaderboards();
    }

    /// <summary>
    /// Reads five float slots for the difficulty and map, index 0 being the highest; missing slots
    /// read as 0.
    /// </summary>
    public ArrayList GetCompetitionScores(GAME_DIFFICULTY difficulty, MAP_ID mapId)
    {
        ArrayList myScores = new ArrayList();
        myScores.Clear();
        for (int i = 0; i < 5; i++)
        {
            myScores.Add(MelraLia.HashPrefs.GetFloat(GlobalGameOptions.PrefStringCompetitionScore(difficulty, mapId, i), 0.0f));
        }
        return myScores;
    }

    /// <summary>
    /// Merges judgementScore into the stored five, sorts descending and keeps five. Example: stored
    /// 9,7,5,0,0 and new 8 give 9,8,7,5,0, so topScore is false. ArrayList.Sort needs items of one
    /// type, which holds since all are floats. A tie with the old best still counts as top, and
    /// Google Play gets the score times 100 rounded, e.g. 12.34 becomes 1234.
    /// </summary>
    public bool UpdateCompetitionScores(GAME_MODE gameMode, GAME_DIFFICULTY difficulty, MAP_ID mapId, float judgementScore)
    {
        ArrayList scores = GetCompetitionScores(difficulty, mapId);
        scores.Add(judgementScore);
        scores.Sort();
        scores.Reverse();
        if (scores.Count > 5)
        {
            scores.RemoveRange(5, scores.Count - 5);
        }
        for (int i = 0; i < 5 && i < scores.Count; i++)
        {
            MelraLia.HashPrefs.SetFloat(GlobalGameOptions.PrefStringCompetitionScore(difficulty, mapId, i), (float)scores[i]);
        }
        bool topScore = (float)scores[0] == judgementScore;
        if (topScore && PlayGameServices.isSignedIn())
        {
            PlayGameServices.submitScore(Constants.GetScoreBoardGooglePlay(gameMode, mapId, GlobalGameOptions.IsFullVersion()), (long)Mathf.RoundToInt(judgementScore * 100.0f));
        }
        return topScore;
    }

    public ArrayList GetTimedScores(GAME_DIFFICULTY difficulty, MAP_ID mapId)
    {
        ArrayList myScores = new ArrayList();
        myScores.Clear();
        for (int i = 0; i < 5; i++)
        {
            myScores.Add(MelraLia.HashPrefs.GetInt(GlobalGameOptions.PrefStringTimedScore(difficulty, mapId, i), 0));
        }
        return myScores;
    }

    public int GetTimedTopScore(GAME_DIFFICULTY difficulty, MAP_ID mapId)
    {
        return MelraLia.HashPrefs.GetInt(GlobalGameOptions.PrefStringTimedScore(difficulty, mapId, 0), 0);
    }

    /// <summary>
    /// Same merge as UpdateCompetitionScores but with int scores; it submits the raw value when it
    /// is top, and always sends newScore to Facebook.
    /// </summary>
    public bool UpdateTimedScores(GAME_MODE gameMode, GAME_DIFFICULTY difficulty, MAP_ID mapId, int newScore)
    {
        ArrayList scores = GetTimedScores(difficulty, mapId);
        scores.Add(newScore);
        scores.Sort();
        scores.Reverse();
        if (scores.Count > 5)
        {
            scores.RemoveRange(5, scores.Count - 5);
        }
        for (int i = 0; i < 5 && i < scores.Count; i++)
        {
            MelraLia.HashPrefs.SetInt(GlobalGameOptions.PrefStringTimedScore(difficulty, mapId, i), (int)scores[i]);
        }
        bool topScore = (int)scores[0] == newScore;
        if (topScore && PlayGameServices.isSignedIn())
        {
            PlayGameServices.submitScore(Constants.GetScoreBoardGooglePlay(gameMode, mapId, GlobalGameOptions.IsFullVersion()), (long)newScore);
        }
        SocialNetworking.UpdateFacebookScore(newScore);
        return topScore;
    }

    /// <summary>
    /// Zeros the five timed and five competition slots for EASY and NORMAL on every map after NONE
    /// and before COUNT.
    /// </summary>
    public void ResetScores()
    {
        // Reset all leaderboard scores.
        for (int i = (int)MAP_ID.NONE + 1; i < (int)MAP_ID.COUNT; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                MelraLia.HashPrefs.SetInt(GlobalGameOptions.PrefStringTimedScore(GAME_DIFFICULTY.EASY, (MAP_ID)i, j), 0);
                MelraLia.HashPrefs.SetInt(GlobalGameOptions.PrefStringTimedScore(GAME_DIFFICULTY.NORMAL, (MAP_ID)i, j), 0);
                MelraLia.HashPrefs.SetFloat(GlobalGameOptions.PrefStringCompetitionScore(GAME_DIFFICULTY.EASY, (MAP_ID)i, j), 0.0f);
                MelraLia.HashPrefs.SetFloat(GlobalGameOptions.PrefStringCompetitionScore(GAME_DIFFICULTY.NORMAL, (MAP_ID)i, j), 0.0f);
            }
        }
    }

    public ArrayList GetNewAchievements()
    {
        return newAchievements;
    }

    public int GetNumNewAchievements()
    {
        return newAchievements.Count;
    }

    /// <summary>
    /// Joins names as quoted items separated by commas, e.g. "A", "B"; with descriptions, each name
    /// is followed by its instructions in parentheses. Returns empty when nothing is new.
    /// </summary>
    public string GetNewAchievementsAsString(bool withDescriptions = false)
    {
        string s = string.Empty;

        if (withDescriptions)
        {
            foreach (ACHIEVEMENT achievement in newAchievements)
            {
                if (s != string.Empty)
                {
                    s += ", ";
                }
                s += string.Format("\"{0}\" ({1})", Constants.GetAchievementString(achievement), Constants.GetAchievementInstructions(achievement));
            }
        }
        else
        {
            foreach (ACHIEVEMENT achievement in newAchievements)
            {
                if (s != string.Empty)
                {
                    s += ", ";
                }
                s += string.Format("\"{0}\"", Constants.GetAchievementString(achievement));
            }
        }
        return s;
    }

    /// <summary>
    /// Posts every achievement in the new list, including ones that MarkAchievement already posted.
    /// </summary>
    public void SubmitNewFacebookAchievements()
    {
        // Post each new achievement to Facebook, if on and if app has permissions to post.
        foreach (ACHIEVEMENT achievement in newAchievements)
        {
            SocialNetworking.PostFacebookAchievement(Constants.GetAchievementFBURL(achievement));
        }
    }

    // Resets all achievements to false.
    public void ResetAchievements()
    {
        for (int i = 0; i < (int)ACHIEVEMENT.length; i++)
        {
            MarkAchievement((ACHIEVEMENT)i, false);
        }
    }

    // Set an achievement as complete or incomplete.
    public void MarkAchievement(ACHIEVEMENT achievement, bool complete = true)
    {
        if (!Constants.IsAchievementAllowed(achievement))
        {
            return;
        }
        if (IsAchievementDone(achievement) != complete)
        {
            if (complete)
            {
                Debug.Log("MarkAchievement " + achievement.ToString());
                if (PlayGameServices.isSignedIn())
                {
                    PlayGameServices.unlockAchievement(Constants.GetAchievementGooglePlay(achievement), false);
                }
                SocialNetworking.PostFacebookAchievement(Constants.GetAchievementFBURL(achievement));

                newAchievements.Add(achievement);
                Flurry.OnAchievementEarned(achievement);

                if (Announcer.Exists())
                {
                    Announcer.instance.AnnounceAchievement(Constants.GetAchievementString(achievement));
                }
            }
            achievements[(int)achievement] = complete;
            MelraLia.HashPrefs.SetInt(GlobalGameOptions.PrefStringAchievementComplete(achievement), complete ? 1 : 0);
        }
    }
    
    // Similiar to regular MarkAchievement except that we are 'processing' the achievement.  Use this to batch the processing
    // of achievements into one transaction so that we don't overload the Google Play Game Services API.
    public void MarkPendingAchievement(ACHIEVEMENT achievement, bool complete = true)
    {
        if (!Constants.IsAchievementAllowed(achievement))
        {
            return;
        }
        if (IsAchievementDone(achievement) != complete && achievementsPending[(int)achievement] != complete)
        {
            numPendingAchievements++;
            achievementsPending[(int)achievement] = complete;
        }
    }

    /// <summary>
    /// Marks each queued entry complete through MarkAchievement, and stops once the counter reaches
    /// zero.
    /// </summary>
    public void CommitPendingAchievements()
    {
        if (numPendingAchievements == 0)
        {
            return;
        }
        for (int i = 0; i < (int)ACHIEVEMENT.length && numPendingAchievements > 0; i++)
        {
            if (achievementsPending[i])
            {
                MarkAchievement((ACHIEVEMENT)i, true);
                achievementsPending[i] = false;
                numPendingAchievements--;
            }
        }
    }

    /// <summary>
    /// Discards the queued entries without marking anything.
    /// </summary>
    public void ClearPendingAchievements()
    {
        if (numPendingAchievements == 0)
        {
            return;
        }
        for (int i = 0; i < (int)ACHIEVEMENT.length && numPendingAchievements > 0; i++)
        {
            if (achievementsPending[i])
            {
                achievementsPending[i] = false;
                numPendingAchievements--;
            }
        }
    }

    // Check to see if an achievement has been marked as complete.
    public bool IsAchievementDone(ACHIEVEMENT achievement)
    {
        return achievements[(int)achievement];
    }

    // Syncs Google Play achievements with ones in PlayerPrefs.  Good to call after authenticating.
    public void ResyncToServer()
    {
        if (PlayGameServices.isSignedIn())
        {
            for (int i = 0; i < (int)ACHIEVEMENT.length; i++)
            {
                if (IsAchievementDone((ACHIEVEMENT)i))
                {
                    PlayGameServices.unlockAchievement(Constants.GetAchievementGooglePlay((ACHIEVEMENT)i), false);
                }
            }
        }
    }
}
