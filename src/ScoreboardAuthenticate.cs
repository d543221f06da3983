/*
 * Signs in to Google Play Game Services and remembers the outcome in GlobalGameOptions. While
 * enabled it listens to GPGManager's result events, storing TRUE on success and FALSE on failure.
 * On Start it tries to authenticate unless the stored setting is FALSE, so a failed login or a
 * sign-out stops later automatic attempts.
 */
using UnityEngine;

public class ScoreboardAuthenticate : MonoBehaviour
{

    public bool authenticateOnStart = true;

    void OnEnable()
    {
        GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent += authenticationFailedEvent;
    }


    void OnDisable()
    {
        GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
    }

    void authenticationSucceededEvent(string param)
    {
        GlobalGameOptions.SetGooglePlayLoginSetting(GOOGLE_PLAY_LOGIN.TRUE);
        GlobalGameOptions.Flush();
        Debug.Log("authenticationSucceededEvent: " + param);
    }


    void authenticationFailedEvent(string error)
    {
        GlobalGameOptions.SetGooglePlayLoginSetting(GOOGLE_PLAY_LOGIN.FALSE);
        GlobalGameOptions.Flush();
        Debug.Log("authenticationFailedEvent: " + error);
    }

    void Start()
    {
        if (authenticateOnStart && GlobalGameOptions.GetGooglePlayLoginSetting() != GOOGLE_PLAY_LOGIN.FALSE)
        {
            Authenticate();
        }
    }

    public void Authenticate()
    {
        if (!PlayGameServices.isSignedIn())
        {
            PlayGameServices.authenticate();
        }
    }

    /// <summary>
    /// Storing FALSE keeps Start from signing in again automatically.
    /// </summary>
    public void Signout()
    {
        PlayGameServices.signOut();
        GlobalGameOptions.SetGooglePlayLoginSetting(GOOGLE_PLAY_LOGIN.FALSE);
        GlobalGameOptions.Flush();
    }
}
