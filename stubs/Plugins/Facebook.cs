// Plain stand-in for the Facebook plug-in (FacebookAndroid, Facebook.instance, FacebookManager, FacebookMeResult,
// FacebookSessionDefaultAudience): log in opens a session as PluginHost.UserName; posts and scores are recorded
// here instead of the Graph API and answered on the next frame; without a session requests answer an error.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FacebookSessionDefaultAudience { Friends }

public class FacebookMeResult
{
	public string id;
	public string first_name;
	public string last_name;
	public string name;
}

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<Prime31.P31Error> loginFailedEvent;

	internal static void SessionOpened()
	{
		if (sessionOpenedEvent != null)
			sessionOpenedEvent();
	}
}

public static class FacebookAndroid
{
	static bool session;
	static List<object> permissions = new List<object>();

	public static void init(bool b)
	{
		Debug.Log("Facebook: init");
	}

	public static bool isSessionValid()
	{
		return session;
	}

	public static void login()
	{
		Debug.Log("Facebook: login as " + PluginHost.UserName);
		PluginHost.Later(() => { session = true; FacebookManager.SessionOpened(); });
	}

	public static void logout()
	{
		Debug.Log("Facebook: logout");
		session = false;
		permissions.Clear();
	}

	public static List<object> getSessionPermissions()
	{
		return new List<object>(permissions);
	}

	public static void reauthorizeWithPublishPermissions(string[] perms, FacebookSessionDefaultAudience audience)
	{
		Debug.Log("Facebook: reauthorize " + string.Join(",", perms) + " for " + audience);
		// Every requested permission is granted at once while a session is open, with no prompt to
		// the user as on a device; without a session the call changes nothing.
		if (session)
			foreach (string p in perms)
				if (!permissions.Contains(p))
					permissions.Add(p);
	}
}

public class Facebook
{
	public static readonly Facebook instance = new Facebook();
	// every post as "PATH content", and each user id's score
	static readonly List<string> Posts = new List<string>();
	static readonly Dictionary<string, int> Scores = new Dictionary<string, int>();

	const string NoSession = "no Facebook session";
	public string appAccessToken;
	string appId = string.Empty;

	public void getMe(Action<string, FacebookMeResult> completionHandler)
	{
		Debug.Log("Facebook: getMe");
		FacebookMeResult me = null;
		if (FacebookAndroid.isSessionValid())
		{
			string n = PluginHost.UserName;
			int space = n.IndexOf(' ');
			me = new FacebookMeResult();
			// The Graph API gives a numeric user id, but this stub uses the user name as the id,
			// so scores end up keyed by that name.
			me.id = n;
			me.name = n;
			// The name is split at its first space, so "A B C" gives first_name "A" and last_name
			// "B C"; a name with no space leaves last_name empty.
			me.first_name = space < 0 ? n : n.Substring(0, space);
			me.last_name = space < 0 ? string.Empty : n.Substring(space + 1);
		}
		PluginHost.Later(() => completionHandler(me == null ? NoSession : null, me));
	}

	public void getAppAccessToken(string appId, string appSecret, Action<string> completionHandler)
	{
		Debug.Log("Facebook: getAppAccessToken " + appId);
		this.appId = appId;
		PluginHost.Later(() => { appAccessToken = appId + "|" + appSecret; completionHandler(appAccessToken); });
	}

	public void getScores(string userId, Action<string, object> completionHandler)
	{
		Debug.Log("Facebook: getScores " + userId);
		List<object> data = new List<object>();
		if (Scores.ContainsKey(userId))
		{
			Dictionary<string, object> app = new Dictionary<string, object>();
			app["id"] = appId;
			Dictionary<string, object> entry = new Dictionary<string, object>();
			entry["score"] = Scores[userId];
			entry["application"] = app;
			data.Add(entry);
		}
		Dictionary<string, object> result = new Dictionary<string, object>();
		result["data"] = data;
		Answer(completionHandler, result);
	}

	public void postScore(int score, Action<bool> completionHandler)
	{
		Debug.Log("Facebook: postScore " + score);
		bool ok = FacebookAndroid.isSessionValid();
		if (ok)
			Scores[PluginHost.UserName] = score;
		PluginHost.Later(() => completionHandler(ok));
	}

	public void graphRequest(string path, Prime31.HTTPVerb verb, Dictionary<string, object> parameters, Action<string, object> completionHandler)
	{
		Post(verb + " " + path + " " + P31RestKit.Json.Encode(parameters), completionHandler);
	}

	public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
	{
		Post("POST me/feed " + message + " | " + linkName + " " + link + " | " + linkToImage + " | " + caption, completionHandler);
	}

	public void postImage(byte[] image, string caption, Action<string, object> completionHandler)
	{
		Post("POST me/photos " + caption + " (" + image.Length + " bytes)", completionHandler);
	}

	void Post(string post, Action<string, object> completionHandler)
	{
		Debug.Log("Facebook: " + post);
		if (FacebookAndroid.isSessionValid())
			Posts.Add(post);
		Dictionary<string, object> result = new Dictionary<string, object>();
		// The id here is the count of posts kept so far, not the id of a created Graph object.
		result["id"] = Posts.Count.ToString();
		Answer(completionHandler, result);
	}

	static void Answer(Action<string, object> completionHandler, object result)
	{
		if (!FacebookAndroid.isSessionValid())
			result = null;
		PluginHost.Later(() => completionHandler(result == null ? NoSession : null, result));
	}
}
