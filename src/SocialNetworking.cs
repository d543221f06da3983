using UnityEngine;
using System.Collections.Generic;

public class SocialNetworking : MonoBehaviour
{
	#region Public Events
	public static event System.Action facebookLoginSucceededEvent;
	public static event System.Action<string> facebookLoginFailedEvent;
	public static event System.Action facebookLoggedOutEvent;
	public static event System.Action facebookUserInfoEvent;
	public static event System.Action facebookPostedAchievementEvent;
	
	public static event System.Action facebookPostSucceededEvent;
	public static event System.Action<string> facebookPostFailedEvent;
	
	public static event System.Action twitterLoginSucceededEvent;
	public static event System.Action<string> twitterLoginFailedEvent;
	public static event System.Action twitterLogoutEvent;
	public static event System.Action twitterPostSucceededEvent;
	public static event System.Action<string> twitterPostFailedEvent;
	#endregion
	
	#region Constants
	private const string strScreenshotFileName = @"/screenshot.png";
	#endregion
	
	#region Cached User Info
	private static string facebookUserId = string.Empty;
	private static string facebookUserFirstName = string.Empty;
	private static string facebookUserLastName = string.Empty;
	private static string facebookName = string.Empty;
	
	private static string twitterName = string.Empty;
	#endregion
	
	#region Fail Safe Info Gathering and Limiting
	private static int numTimesRequestedFacebookUserInfo = 0;
	private static int numTimesRequestedFacebookAppInfo = 0;
	private static int numTimesRequestedScoreInfo = 0;
	#endregion
	
	#region Achievements
	private static int numAchievementsSavedToFacebook = 0;
	#endregion
	
	#region Score
	private static bool hasFacebookScore = false;
	private static int facebookScore = 0;
	private static int facebookCandidateScore = 0;
	#endregion
	
	#region Life Cycle
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	void Start ()
	{
		#if !UNITY_EDITOR && UNITY_ANDROID
        Debug.Log("Init Facebook Android");
		FacebookAndroid.init(true);
		#endif
		
       	#if !UNITY_EDITOR && UNITY_ANDROID
		TwitterAndroid.init(Constants.GetTwitterAppId(), Constants.GetTwitterAppSecret());
		#endif
	}
	
	void OnEnable()
	{
		FacebookManager.sessionOpenedEvent += OnFacebookLoginSucceeded;
		FacebookManager.loginFailedEvent += OnFacebookLoginFailed;

		TwitterManager.loginSucceededEvent += OnTwitterLoginSucceeded;
		TwitterManager.loginFailedEvent += OnTwitterLoginFailed;
		TwitterManager.requestDidFinishEvent += OnTwitterRequestSucceeded;
		TwitterManager.requestDidFailEvent += OnTwitterRequestFailed;
	}
	
	
	void OnDisable()
	{
		FacebookManager.sessionOpenedEvent -= OnFacebookLoginSucceeded;
		FacebookManager.loginFailedEvent -= OnFacebookLoginFailed;

		TwitterManager.loginSucceededEvent -= OnTwitterLoginSucceeded;
		TwitterManager.loginFailedEvent -= OnTwitterLoginFailed;
		TwitterManager.requestDidFinishEvent -= OnTwitterRequestSucceeded;
		TwitterManager.requestDidFailEvent -= OnTwitterRequestFailed;
	}
	#endregion

	#region Get Facebook Info	
	public static string GetFacebookUserId()
	{
		return facebookUserId;
	}
	
	public static string GetFacebookUserFirstName()
	{
		return facebookUserFirstName;
	}
	
	public static string GetFacebookUserLastName()
	{
		return facebookUserLastName;
	}
	
	public static string GetFacebookName()
	{
		return facebookName;
	}
	
	public static string GetFacebookAppAccessToken()
	{
		return Facebook.instance.appAccessToken;
	}
	
	public static int GetFacebookScore()
	{
		return facebookScore;
	}
	#endregion
	
	#region Check Facebook Status
	public static bool IsFacebookSessionValid()
	{
		return FacebookAndroid.isSessionValid();
	}
	
	public static bool HasFacebookUserInfo()
	{
		return GetFacebookUserId() != string.Empty;
	}

	public static bool HasFacebookAppAccessToken()
	{
		return GetFacebookAppAccessToken() != null && GetFacebookAppAccessToken() != string.Empty;
	}
	
	public static bool HasFacebookScoreInfo()
	{
		return hasFacebookScore;
	}
	
	public static int GetFacebookAchievementsPostedCounter()
	{
		return numAchievementsSavedToFacebook;
	}
	
	public static void ResetFacebookAchievementsPostedCounter()
	{
		numAchievementsSavedToFacebook = 0;
	}
	
	private static bool didFacebookAchievements = false;
	#endregion
	
	#region Twitter
	public static bool IsTwitterSessionValid()
	{
		return TwitterAndroid.isLoggedIn();
    }

    public static string GetTwitterName()
    {
        return twitterName;
    }

    public static void TwitterLogin()
	{
        TwitterAndroid.showLoginDialog();
	}	

	public static void TwitterLogout()
	{
        TwitterAndroid.logout();
        OnTwitterLogout();
	}

    public static void PostTwitterMessage(string txt)
    {
        TwitterAndroid.postStatusUpdate(txt);
    }

    public static void PostTwitterImage(byte[] imgBytes, string imgCaption)
    {
		TwitterAndroid.postStatusUpdate(imgCaption, imgBytes);
    }

    private static void SetTwitterName(string t_name)
    {
        twitterName = t_name;
    }
	
	private static void OnTwitterLoginSucceeded(string username = "")
	{
		SetTwitterName(username);
		
		if (twitterLoginSucceededEvent != null)
		{
            twitterLoginSucceededEvent();
		}
	}


	private static void OnTwitterLoginFailed(string error)
	{
		SetTwitterName(string.Empty);
		
		if (twitterLoginFailedEvent != null)
		{
            twitterLoginFailedEvent(error);
		}
	}

	private static void OnTwitterLogout()
	{
		SetTwitterName(string.Empty);
		
		if (twitterLogoutEvent != null)
		{
            twitterLogoutEvent();
		}
	}

    private static void OnTwitterRequestSucceeded(object result)
    {
        Debug.Log("OnTwitterRequestSucceeded");
        if (result == null)
        {
            OnTwitterRequestFailed(string.Empty);
        }
        else if (result is Dictionary<string, object>)
        {
            Dictionary<string, object> dictEntry = result as Dictionary<string, object>;

            if (dictEntry.ContainsKey("error"))
            {
                OnTwitterRequestFailed(dictEntry["error"].ToString());
            }
            else
            {
                if (twitterPostSucceededEvent != null)
                {
                    twitterPostSucceededEvent();
                }
            }
        }
    }

    private static void OnTwitterRequestFailed(string error)
    {
        if (twitterPostFailedEvent != null)
        {
            twitterPostFailedEvent(error);
        }
    }
    #endregion

    #region Facebook Actions
	public static void FacebookLogin()
	{
		#if !UNITY_EDITOR && UNITY_ANDROID
		FacebookAndroid.login();
		#endif
	}	
	
	public static void FacebookLogout()
	{
		#if !UNITY_EDITOR && UNITY_ANDROID
		FacebookAndroid.logout();
		#endif				

		OnFacebookLoggedOut();
	}
	
	public static void RequestFacebookInfo()
	{
		if (!HasFacebookUserInfo())
		{
            RequestFacebookUserInfo();
		}
		
		if (!HasFacebookAppAccessToken())
		{
			RequestFacebookAppAccessToken(true);
		}
	}
	
	public static void UpdateFacebookScore(int newScore)
	{		
		#if !UNITY_EDITOR && UNITY_ANDROID
		if (Application.internetReachability != NetworkReachability.NotReachable &&
			FacebookAndroid.isSessionValid() )
		#endif
		{
			if (HasFacebookUserInfo())
			{
				
				if ( !HasFacebookScoreInfo() || GetFacebookScore() < newScore )
				{
					Debug.Log("Posting Score To Facebook " + newScore);
					facebookCandidateScore = newScore;	
					Facebook.instance.postScore(facebookCandidateScore, (bool result) => {
						
						Debug.Log("Inside postScore lamba for " + facebookCandidateScore);
						
						if (!FacebookUpdateScore(result))
						{
							Debug.Log("Retrying to submit score for " + facebookCandidateScore);
							Facebook.instance.postScore(facebookCandidateScore, FacebookUpdateScoreHandler);
						}
					});
				}
				else
				{
					Debug.Log("Skip Posting Low Score To Facebook");
				}
			}
		}
		#if !UNITY_EDITOR && UNITY_ANDROID
		else
		{
			if ( facebookCandidateScore < newScore )
			{
				Debug.Log("Keeping score temporarily to submit after Facebook log in");
				facebookCandidateScore = newScore;
				
			}			
		}
		#endif		
	}
	
	public static void PostFacebookAchievement(string achievementURL)
	{
		#if !UNITY_EDITOR && UNITY_ANDROID
		if (Application.internetReachability != NetworkReachability.NotReachable && 
			FacebookAndroid.isSessionValid() && 
			HasFacebookUserInfo())
		#endif
		{
			Debug.Log("Posting Achievement To Facebook");
			var parameters = new Dictionary<string, object>();
			parameters.Add( "achievement", achievementURL );
			
			Facebook.instance.graphRequest( string.Format("/{0}/achievements", GetFacebookUserId() ), 
							Prime31.HTTPVerb.POST, 
							parameters, 
							( error, result ) => {
							
								print("Inside achievement lamba for " + achievementURL);
							
								if (!FacebookPostAchievement( error, result ))
								{
									print("Retrying to submit achievement for " + achievementURL);
							        Facebook.instance.graphRequest( string.Format("/{0}/achievements", GetFacebookUserId() ), 
																	Prime31.HTTPVerb.POST, 
																	parameters, 
																	FacebookPostAchievementHandler );
								}
			
							});
		}
	}

	public static void PostFacebookMessageWithLinkAndLinkToImage(string msg, string titleURL, string title, string imageURL, string imageCaption)
	{
		#if !UNITY_EDITOR && UNITY_ANDROID
		if (Application.internetReachability != NetworkReachability.NotReachable && 
			FacebookAndroid.isSessionValid())
		#endif
		{
			Facebook.instance.postMessageWithLinkAndLinkToImage(msg, titleURL, title, imageURL, imageCaption, FacebookPostCompletionHandler);
		}
	}

    public static void PostFacebookImage(byte[] imgBytes, string imgCaption)
    {
		#if !UNITY_EDITOR && UNITY_ANDROID
		if (Application.internetReachability != NetworkReachability.NotReachable && 
			FacebookAndroid.isSessionValid() )
		#endif
		{
			Facebook.instance.postImage(imgBytes, imgCaption, FacebookPostCompletionHandler);
		}
    }
	#endregion
	
	#region Facebook
	static bool RequestFacebookUserInfo(bool fresh = true)
	{
		if (fresh)
		{
			numTimesRequestedFacebookUserInfo = 0;
		}
		
		numTimesRequestedFacebookUserInfo++;
		
		if ( numTimesRequestedFacebookUserInfo <= 2 )
		{	
		Debug.Log("Requesting 'me' " + numTimesRequestedFacebookUserInfo);
			Facebook.instance.getMe(FacebookMeHandler);
			return true;
		}
		
		return false;
	}
	
	static bool RequestFacebookAppAccessToken( bool fresh )
	{
		if (fresh)
		{
			numTimesRequestedFacebookAppInfo = 0;
		}		

		numTimesRequestedFacebookAppInfo++;
		
		if ( numTimesRequestedFacebookAppInfo <= 2 )
		{	
		Debug.Log("Requesting 'AppAccessToken' " + numTimesRequestedFacebookAppInfo);
			Facebook.instance.getAppAccessToken(Constants.GetFacebookAppId(), Constants.GetFacebookAppSecret(), FacebookAppAccessTokenHandler);
			return true;
		}

		return false;
	}
	
	static bool RequestFacebookScore( bool fresh = true )
	{
		if (fresh)
		{
			numTimesRequestedScoreInfo = 0;
		}
		
		numTimesRequestedScoreInfo++;
		
		if ( numTimesRequestedScoreInfo <= 2 )
		{	
			Debug.Log("Requesting score " + numTimesRequestedScoreInfo);
			Facebook.instance.getScores(GetFacebookUserId(), FacebookRequestScoreHandler);
			return true;
		}
		else
		{
			if ( facebookCandidateScore > 0 )
			{
				UpdateFacebookScore(facebookCandidateScore);
			}
		}
		
		return false;
	}
	
	static void OnFacebookLoginSucceeded()
	{		
		Debug.Log("Successful login to Facebook");
		
		Debug.Log("Checking Facebook Permissions");
		List<object> perms = FacebookAndroid.getSessionPermissions();
		if( !perms.Contains("publish_actions") )
			FacebookAndroid.reauthorizeWithPublishPermissions(Constants.FACEBOOK_PERMISSIONS, FacebookSessionDefaultAudience.Friends);

		RequestFacebookInfo();
		
		if ( facebookLoginSucceededEvent != null )
		{
            facebookLoginSucceededEvent();
		}
	}

    static void OnFacebookLoginFailed(Prime31.P31Error error)
	{
		Debug.Log("Facebook login failed.\n\n" + error);
		
		SetFacebookUserId(string.Empty);
		SetFacebookUserFirstName(string.Empty);
		SetFacebookUserLastName(string.Empty);
		SetFacebookName(string.Empty);

		hasFacebookScore = false;       
		
		didFacebookAchievements = false;
        ResetFacebookAchievementsPostedCounter();

		if ( facebookLoginFailedEvent != null )
		{
            facebookLoginFailedEvent(error.ToString());
		}
	}	
	
	static void OnFacebookLoggedOut ()
	{
		Debug.Log("Facebook logged out");
		
		SetFacebookUserId(string.Empty);
		SetFacebookUserFirstName(string.Empty);
		SetFacebookUserLastName(string.Empty);
		SetFacebookName(string.Empty);

		hasFacebookScore = false;       
		
		didFacebookAchievements = false;
        ResetFacebookAchievementsPostedCounter();
		
		if ( facebookLoggedOutEvent != null )
		{
            facebookLoggedOutEvent();
		}

	}

	static void SetFacebookUserId(string fb_id)
	{
		facebookUserId = fb_id;
	}
	
	static void SetFacebookUserFirstName(string fb_fname)
	{
		facebookUserFirstName = fb_fname;
	}
	
	static void SetFacebookUserLastName(string fb_lname)
	{
		facebookUserLastName = fb_lname;
	}
	
	static void SetFacebookName(string fb_name)
	{
		facebookName = fb_name;
	}

    static void FacebookMeHandler(string error, FacebookMeResult result)
	{
		if (error == null && result != null)
		{
			SetFacebookUserId(result.id);
			SetFacebookUserFirstName(result.first_name);
			SetFacebookUserLastName(result.last_name);
			SetFacebookName(result.name);
			
			if (!HasFacebookScoreInfo())
			{
				RequestFacebookScore();
			}
            
			if ( facebookUserInfoEvent != null )
			{
                facebookUserInfoEvent();
			}
		}
        else
		{
			Debug.LogError(error);
			
			if ( !RequestFacebookUserInfo(false) )
			{
#if !UNITY_EDITOR && UNITY_ANDROID
				FacebookAndroid.logout();
#endif
			}
		}
	}	
	
	static void FacebookAppAccessTokenHandler(string result)
	{
		if (result != string.Empty)
		{
			return;
		}

		RequestFacebookAppAccessToken(false);
	}

    static void FacebookRequestScoreHandler( string error, object result )
	{
		if (error == null)
		{
			Prime31.Utils.logObject(result);
			
			if (result is Dictionary<string,object>) {
				var resultHash = result as Dictionary<string,object>;
				
				foreach (var value in resultHash.Values)
				{
					if (value is List<object>) 
					{				
						foreach ( var entry in (value as List<object>) )
						{
							if (entry is Dictionary<string,object>) 
							{
								Dictionary<string,object> entryHash = entry as Dictionary<string,object>;
								if (entryHash.ContainsKey("application") && 
									entryHash["application"] is Dictionary<string,object>)
								{
									Dictionary<string,object> appHash = entryHash["application"] as Dictionary<string,object>;
									if (	appHash.ContainsKey("id") && 
											appHash["id"].ToString() == Constants.GetFacebookAppId() && 
											entryHash.ContainsKey("score") )
                                    {
                                        try
                                        {
										    facebookScore = System.Convert.ToInt32( entryHash["score"] );
										    hasFacebookScore = true;
										    Debug.Log("Found score for app " + appHash["id"] + " of " + entryHash["score"] );
										
										    if ( facebookCandidateScore > 0 )
										    {
											    UpdateFacebookScore(facebookCandidateScore);
										    }
										
										    return;
                                        }
                                        catch (System.Exception)
                                        {
                                            facebookScore = 0;
                                            hasFacebookScore = false;
                                        }
                                    }
								}
							}
						}
					}
				}
			}
		}
		else
		{			
			Debug.LogError(error);
			
		}
		
		RequestFacebookScore(false);
	}

	static void FacebookUpdateScoreHandler(bool result)
    {
		FacebookUpdateScore(result);
	}
	
	static bool FacebookUpdateScore(bool result)
	{
		if ( result )
		{
			facebookScore = facebookCandidateScore;
			hasFacebookScore = true;
		
			return true;
		}
		
		return false;
	}

    static void FacebookPostAchievementHandler(string error, object result)
    {
		FacebookPostAchievement(error, result);		
	}

	static bool FacebookPostAchievement(string error, object result)
    {
        Debug.Log("FacebookPostAchievementHandler()");
		
		if (error == null)
		{
			if ( result is Dictionary<string,object> )
			{
				Debug.Log("Posted Achievement To Facebook");
				
                numAchievementsSavedToFacebook++;
				
				if ( facebookPostedAchievementEvent != null )
				{
                    facebookPostedAchievementEvent();
				}

				return true;
			}
		}
		else
		{			
			Debug.LogError(error);
		}		

		return false;
    }

    #endregion
	
	#region Completion Handlers
    private static void FacebookPostCompletionHandler(string error, object result)
    {
		Debug.Log("FacebookPostCompletionHandler");
        if (error == null && result != null && result is Dictionary<string, object>)
        {
            Dictionary<string, object> dictEntry = result as Dictionary<string, object>;

            if ( dictEntry.ContainsKey("id") )
            {
                if ( facebookPostSucceededEvent != null )
                {
                    facebookPostSucceededEvent();
                }
            }
            else
            {
                if ( facebookPostFailedEvent != null )
                {
                    facebookPostFailedEvent(error);
                }
            }
        }
        else
        {
            if ( facebookPostFailedEvent != null )
            {
                facebookPostFailedEvent(error);
            }
        }
    }
	#endregion
}
