// Plain stand-in for the Google Play Games plug-in (PlayGameServices, GPGManager): sign-in as PluginHost.UserName
// answered on the next frame; each leaderboard's best score and the unlocked achievements are kept here.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;
	public static event Action userSignedOutEvent;

	internal static void SignedIn(string player)
	{
		if (authenticationSucceededEvent != null)
			authenticationSucceededEvent(player);
	}

	internal static void SignedOut()
	{
		if (userSignedOutEvent != null)
			userSignedOutEvent();
	}
}

public static class PlayGameServices
{
	public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();
	public static readonly List<string> Achievements = new List<string>();
	static bool signedIn;

	public static bool isSignedIn()
	{
		return signedIn;
	}

	public static void authenticate()
	{
		string player = PluginHost.UserName;
		Debug.Log("Play Games: sign in as " + player);
		PluginHost.Later(() => { signedIn = true; GPGManager.SignedIn(player); });
	}

	public static void signOut()
	{
		Debug.Log("Play Games: sign out");
		signedIn = false;
		PluginHost.Later(GPGManager.SignedOut);
	}

	public static void submitScore(string leaderboardId, long score)
	{
		Debug.Log("Play Games: submitScore " + leaderboardId + " " + score);
		if (signedIn && (!Scores.ContainsKey(leaderboardId) || Scores[leaderboardId] < score))
			Scores[leaderboardId] = score;
	}

	/// <summary>
	/// showsCompletionNotification is ignored here, so no unlock notification appears as it would
	/// on a device.
	/// </summary>
	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		Debug.Log("Play Games: unlockAchievement " + achievementId);
		if (signedIn && !Achievements.Contains(achievementId))
			Achievements.Add(achievementId);
	}

	/// <summary>
	/// Writes the kept scores to the console, where the real plug-in opens the Play Games
	/// leaderboard screen.
	/// </summary>
	public static void showLeaderboards()
	{
		Debug.Log("Play Games: leaderboards " + P31RestKit.Json.Encode(Scores));
	}

	public static void showAchievements()
	{
		Debug.Log("Play Games: achievements " + P31RestKit.Json.Encode(Achievements));
	}
}
