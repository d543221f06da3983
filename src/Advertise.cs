using UnityEngine;

public class Advertise : MonoBehaviour
{
	static private bool hasInitOnce = false;
	
	static private bool haveTopBanner = false;
	static private bool haveInterstitial = false;
	
	static private float timeOfLastInterstitial = 0.0f;
	static private float timeOfLastBannerLoad = 0.0f;
	
	static private float timeBetweenInterstitials = 120.0f; // in seconds
	static private float timeBetweenNewBanners = 300.0f; // in seconds
	
	static private bool useMoPubInterstitials = false;
	
	void Awake()
	{
		DontDestroyOnLoad( gameObject );
	}
	
	void Start()
	{
		if( !hasInitOnce )
		{
			hasInitOnce = true;
			CheckOrientation();
#if UNITY_ANDROID
			Debug.Log( "Using Advertisements on Android" );
	        MoPubAndroid.reportApplicationOpen();
#endif
		}
	}
	
	
	#region MOPUB_ANDROID_LISTENERS
	
	// subscribe to the MoPub Android events
	void OnEnable()
	{
		MoPubAndroidManager.onAdLoadedEvent += adViewDidLoadAdEvent;
		MoPubAndroidManager.onAdFailedEvent += adViewDidFailToLoadAdEvent;
		
		// Interstitial Events
		MoPubAndroidManager.onInterstitialLoadedEvent += interstitialDidLoadAdEvent;
		MoPubAndroidManager.onInterstitialFailedEvent += interstitialDidFailToLoadAdEvent;
	}


	// unsubscribe
	void OnDisable()
	{
		MoPubAndroidManager.onAdLoadedEvent -= adViewDidLoadAdEvent;
		MoPubAndroidManager.onAdFailedEvent -= adViewDidFailToLoadAdEvent;
		
		// Interstitial Events
		MoPubAndroidManager.onInterstitialLoadedEvent -= interstitialDidLoadAdEvent;
		MoPubAndroidManager.onInterstitialFailedEvent -= interstitialDidFailToLoadAdEvent;
	}
	
	// banner listeners
	void adViewDidLoadAdEvent()
	{
		Debug.Log( "adViewDidLoadAdEvent" );
		haveTopBanner = true;
		timeOfLastBannerLoad = Time.realtimeSinceStartup;
	}

	void adViewDidFailToLoadAdEvent()
	{
		Debug.Log( "adViewDidFailToLoadAdEvent" );
		haveTopBanner = false;
	}
	
	// interstitial listeners
	void interstitialDidLoadAdEvent()
	{
		Debug.Log( "interstitialDidLoadAdEvent" );
		haveInterstitial = true;
	}


	void interstitialDidFailToLoadAdEvent()
	{
		Debug.Log( "interstitialDidFailToLoadAdEvent" );
		haveInterstitial = false;
	}


	void interstitialDidDismissEvent()
	{
		Debug.Log( "interstitialDidDismissEvent" );
		haveInterstitial = false;
	}


	void interstitialDidExpireEvent()
	{
		Debug.Log( "interstitialDidExpireEvent" );
		haveInterstitial = false;
	}

	#endregion
	
	
	
	static public void ShowTopOfScreenBanner( bool allowCreation )
	{
		Debug.Log( "ShowTopOfScreenBanner()" );
		CheckOrientation();
		if( allowCreation && (Time.realtimeSinceStartup - timeOfLastBannerLoad) >= timeBetweenNewBanners )
		{
			DestroyBanner();
		}
		if( haveTopBanner )
		{
			MoPubAndroid.hideBanner( false );
		}
		else if( allowCreation )
		{
			CreateTopOfScreenBanner();
		}
	}
	
	static public void HideTopOfScreenBanner()
	{
		Debug.Log( "HideTopOfScreenBanner()" );
		if( haveTopBanner )
		{
			MoPubAndroid.hideBanner( true );
		}
	}
	
	static public void RequestInterstitial()
	{
		Debug.Log( "RequestInterstitial()" );
		if( useMoPubInterstitials && !haveInterstitial )
		{
			if( Screen.width < 1024 )
			{
				MoPubAndroid.requestInterstitalAd( Constants.MOPUB_ADUNIT_INTERSTITIAL_ANDROID_PHONE );
			}
			else
			{
				MoPubAndroid.requestInterstitalAd( Constants.MOPUB_ADUNIT_INTERSTITIAL_ANDROID_TABLET );
			}
			haveInterstitial = true;
		}
	}
	
	
	static public void ShowInterstitial()
	{
		Debug.Log( "ShowInterstitial()" );
		CheckOrientation();
		if( timeOfLastInterstitial == 0.0f || (Time.realtimeSinceStartup - timeOfLastInterstitial) >= timeBetweenInterstitials )
		{
			if( useMoPubInterstitials && haveInterstitial )
			{
				timeOfLastInterstitial = Time.realtimeSinceStartup;
				DestroyBanner();
				MoPubAndroid.showInterstitalAd();
				// Interstitial automatically disappears upon interaction, so we should request a new one after showing this one.
				// The flag is cleared right away so that a later RequestInterstitial() actually requests a new one.
				haveInterstitial = false;
			}
			else
			{
				Debug.Log( "Showing our own interstitial" );
				GuiManager gui = FindObjectOfType( typeof( GuiManager ) ) as GuiManager;
				if( gui )
				{
					timeOfLastInterstitial = Time.realtimeSinceStartup;
					HideTopOfScreenBanner();
					gui.ShowOurInterstitial();
				}
			}
		}
		else
		{
			Debug.Log( "Not showing interstitial because too recent" );
		}
	}
	
	
	
	static private void CreateTopOfScreenBanner()
	{
		if( Screen.width < 1024 )
		{
			Debug.Log( "CreateTopOfScreenBanner() small" );
			MoPubAndroid.createBanner( Constants.MOPUB_ADUNIT_TOP_OF_SCREEN_BANNER_ANDROID_PHONE, MoPubAdPlacement.TopCenter );
		}
		else
		{
			Debug.Log( "CreateTopOfScreenBanner() large" );
			MoPubAndroid.createBanner( Constants.MOPUB_ADUNIT_TOP_OF_SCREEN_BANNER_ANDROID_TABLET, MoPubAdPlacement.TopCenter );
		}
	}
	
	
	
	// note this doesn't do anything if we never completed creating a banner first
	// Do not use this for orientation changes because we wouldn't be able to cache ads
	// NOTE!!! We must first check the flag haveTopBanner to see if the ad
	// was received before we try to call destroyBanner() because if it wasn't received, calling destroyBanner() will crash the game
	static private void DestroyBanner()
	{
		Debug.Log( "DestroyBanner()" );
		if( haveTopBanner )
		{
			haveTopBanner = false;
			MoPubAndroid.destroyBanner();
		}
	}
	
	
	static private void CheckOrientation()
	{
	}
}
