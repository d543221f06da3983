// Plain stand-in for the MoPub ads plug-in (MoPubAndroid, MoPubAndroidManager, MoPubAdPlacement): banners and
// interstitials are written to the console instead of shown; requested ads load on the next frame.
using System;
using UnityEngine;

public enum MoPubAdPlacement { TopCenter }

public static class MoPubAndroidManager
{
	public static event Action onAdLoadedEvent;
	public static event Action onAdFailedEvent;
	public static event Action onInterstitialLoadedEvent;
	public static event Action onInterstitialFailedEvent;

	internal static void AdLoaded()
	{
		if (onAdLoadedEvent != null)
			onAdLoadedEvent();
	}

	internal static void InterstitialLoaded()
	{
		if (onInterstitialLoadedEvent != null)
			onInterstitialLoadedEvent();
	}
}

public static class MoPubAndroid
{
	public static void reportApplicationOpen()
	{
		Debug.Log("MoPub: application open");
	}

	public static void createBanner(string adUnitId, MoPubAdPlacement placement)
	{
		Debug.Log("MoPub: banner " + adUnitId + " at " + placement);
		PluginHost.Later(MoPubAndroidManager.AdLoaded);
	}

	public static void hideBanner(bool hide)
	{
		Debug.Log(hide ? "MoPub: banner hidden" : "MoPub: banner shown");
	}

	public static void destroyBanner()
	{
		Debug.Log("MoPub: banner destroyed");
	}

	public static void requestInterstitalAd(string adUnitId)
	{
		Debug.Log("MoPub: interstitial requested " + adUnitId);
		PluginHost.Later(MoPubAndroidManager.InterstitialLoaded);
	}

	public static void showInterstitalAd()
	{
		Debug.Log("MoPub: interstitial shown");
	}
}
