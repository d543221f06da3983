// Plain stand-in for the Twitter plug-in (TwitterAndroid, TwitterManager): the login dialog logs in
// PluginHost.UserName; status updates are recorded here instead of being sent and answered on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TwitterManager
{
	public static event Action<string> loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action<object> requestDidFinishEvent;
	public static event Action<string> requestDidFailEvent;

	internal static void LoggedIn(string username)
	{
		if (loginSucceededEvent != null)
			loginSucceededEvent(username);
	}

	internal static void RequestDone(object result, string error)
	{
		if (error == null && requestDidFinishEvent != null)
			requestDidFinishEvent(result);
		if (error != null && requestDidFailEvent != null)
			requestDidFailEvent(error);
	}
}

public static class TwitterAndroid
{
	static readonly List<string> Posts = new List<string>();
	static bool loggedIn;

	public static void init(string consumerKey, string consumerSecret)
	{
		Debug.Log("Twitter: init");
	}

	public static bool isLoggedIn()
	{
		return loggedIn;
	}

	public static void showLoginDialog()
	{
		// No dialog is shown and login never fails; on the next frame the host's user name is
		// reported as logged in.
		string username = PluginHost.UserName;
		Debug.Log("Twitter: login as " + username);
		PluginHost.Later(() => { loggedIn = true; TwitterManager.LoggedIn(username); });
	}

	public static void logout()
	{
		Debug.Log("Twitter: logout");
		loggedIn = false;
	}

	public static void postStatusUpdate(string status)
	{
		Post(status, status);
	}

	public static void postStatusUpdate(string status, byte[] image)
	{
		Post(status, status + " (" + image.Length + " bytes image)");
	}

	static void Post(string status, string post)
	{
		Debug.Log("Twitter: postStatusUpdate " + post);
		Dictionary<string, object> result = new Dictionary<string, object>();
		string error = loggedIn ? null : "not logged in to Twitter";
		if (loggedIn)
		{
			Posts.Add(post);
			// The id is the count of posts kept here, not an id given by Twitter.
			result["id"] = Posts.Count;
			result["text"] = status;
		}
		PluginHost.Later(() => TwitterManager.RequestDone(result, error));
	}
}
