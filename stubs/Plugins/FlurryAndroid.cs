// Plain stand-in for the Flurry analytics plug-in (FlurryAndroid): session start, events with their parameters
// and timed events are written to the console; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool a, bool b, bool c)
	{
		Debug.Log("Flurry: session " + apiKey);
	}

	public static void logEvent(string eventName)
	{
		Debug.Log("Flurry: " + eventName);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool timed)
	{
		Debug.Log("Flurry: " + eventName + " " + P31RestKit.Json.Encode(parameters) + (timed ? " (timed)" : ""));
	}

	public static void endTimedEvent(string eventName)
	{
		Debug.Log("Flurry: end " + eventName);
	}
}
