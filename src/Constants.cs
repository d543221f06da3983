/*
 * Holds the game's static configuration and lookup tables: service credentials and ad unit ids as
 * public static fields, time-scale presets, and switch-based methods that turn GAME_MODE, MAP_ID,
 * ACHIEVEMENT and BIKE_TRICK_FAMILY values into leaderboard ids, achievement ids, share links, map
 * file names, display text and feature flags. Every method is stateless and reads only its
 * arguments, the fields, or UnityEngine's Screen and SystemInfo, so they can be called in any
 * order. An unmatched enum value falls through to a default, usually String.Empty, which callers
 * have to treat as "no entry". The Facebook, Twitter and rate-link getters return the LITE values;
 * only the leaderboard methods also hold full-version ids, chosen by their isFullVersion argument.
 */
using UnityEngine;
using System;

public static class Constants
{
	/// <summary>
	/// Store link templates: string.Format puts an app id in place of {0}. Both iOS variants also
	/// carry an at= query parameter after the id.
	/// </summary>
	private const string iOSAppStoreURL = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id={0}&at=YOUR_AFFILIATE_TOKEN";
	private const string iOSAppStoreURL7 = "itms-apps://itunes.apple.com/app/id{0}?at=YOUR_AFFILIATE_TOKEN";	
	/// <summary>
	/// Android store template. GetRateAppStoreURL fills its {0} with a package name.
	/// </summary>
	private const string androidAppStoreURL = "market://details?id={0}";
	
	/// <summary>
	/// Each ad placement, a top-of-screen banner and an interstitial, has a phone id and a tablet
	/// id. None of the methods in this class reads these fields.
	/// </summary>
	public static string MOPUB_ADUNIT_TOP_OF_SCREEN_BANNER_ANDROID_PHONE = "YOUR_MOPUB_BANNER_PHONE_AD_UNIT_ID";
	public static string MOPUB_ADUNIT_TOP_OF_SCREEN_BANNER_ANDROID_TABLET = "YOUR_MOPUB_BANNER_TABLET_AD_UNIT_ID";
	public static string MOPUB_ADUNIT_INTERSTITIAL_ANDROID_TABLET = "YOUR_MOPUB_INTERSTITIAL_TABLET_AD_UNIT_ID";
	public static string MOPUB_ADUNIT_INTERSTITIAL_ANDROID_PHONE = "YOUR_MOPUB_INTERSTITIAL_PHONE_AD_UNIT_ID";

	#region key
	//Twitter		
	public static string TWITTER_CONSUMER_KEY_FULL_ANDROID="YOUR_TWITTER_CONSUMER_KEY_FULL";
	/// <summary>
	/// Twitter credentials come in FULL and LITE pairs. GetTwitterAppId and GetTwitterAppSecret
	/// return only the LITE pair.
	/// </summary>
	public static string TWITTER_CONSUMER_SECRET_FULL_ANDROID="YOUR_TWITTER_CONSUMER_SECRET_FULL";
	public static string TWITTER_CONSUMER_KEY_LITE_ANDROID="YOUR_TWITTER_CONSUMER_KEY_LITE";
	public static string TWITTER_CONSUMER_SECRET_LITE_ANDROID="YOUR_TWITTER_CONSUMER_SECRET_LITE";
	
	//Facebook
	public static string FACEBOOK_APPLICATION_ID_FULL_ANDROID="YOUR_FACEBOOK_APP_ID_FULL";
	/// <summary>
	/// The Facebook id and secret are also split into FULL and LITE. GetFacebookAppId and
	/// GetFacebookAppSecret return only the LITE members.
	/// </summary>
	public static string FACEBOOK_APPLICATION_ID_LITE_ANDROID="YOUR_FACEBOOK_APP_ID_LITE";
	
	public static string FACEBOOK_APPLICATION_SECRET_FULL_ANDROID="YOUR_FACEBOOK_APP_SECRET_FULL";
	public static string FACEBOOK_APPLICATION_SECRET_LITE_ANDROID="YOUR_FACEBOOK_APP_SECRET_LITE";
	/// <summary>
	/// Single-entry permission list. It is a public mutable array, so any code can edit its
	/// contents, and that change is seen by every reader.
	/// </summary>
	public static string[] FACEBOOK_PERMISSIONS = {"publish_actions"};

	//Flurry
	public static string FLURRY_ID_ANDROID="YOUR_FLURRY_API_KEY";
	#endregion
	
	/// <summary>
	/// Hook names are plain strings whose values equal the field name minus the APPCIRCLE_HOOK_
	/// prefix.
	/// </summary>
	public static string APPCIRCLE_HOOK_MORE_INFO_MORE_GAMES_CATALOG = "MORE_INFO_MORE_GAMES_CATALOG";
	public static string APPCIRCLE_HOOK_WIN_MORE_GAMES_CATALOG = "WIN_MORE_GAMES_CATALOG";
	public static string APPCIRCLE_HOOK_PAUSE_MENU_BANNER = "PAUSE_MENU_BANNER";
	
	public static string adrenalineString = "Adrenaline";
	public static string focusString = "Focus";
	
	/// <summary>
	/// Multipliers relative to NORMAL_TIME_SCALE (1): SLOW gives 65% speed, FAST twice and VERYFAST
	/// four times normal speed.
	/// </summary>
	public static float SLOW_TIME_SCALE = 0.65f;
	public static float NORMAL_TIME_SCALE = 1f;
	public static float FAST_TIME_SCALE = 2f;
	public static float VERYFAST_TIME_SCALE = 4f;
	/// <summary>
	/// Unlike the presets above, this value is a step length and not a multiplier.
	/// </summary>
	public static float FIXED_DELTA_TIME = 0.02f;
	
	/// <summary>
	/// Returns one fixed link, with no formatting and no platform or version check.
	/// </summary>
	public static string GetBuyFullVersionURL()
	{
		return "http://www.melralia.example/go/BuyFullPocketBMXAndroid";
	}
	
	/// <summary>
	/// Reads the major iOS version from the OS description. For example, "iPhone OS 7.1.2" loses
	/// its prefix to become "7.1.2", splits into ["7","1","2"], and returns 7.
	/// </summary>
	private static int iOSVersion()
	{
		int version = 0;
        // Replace removes the "iPhone OS " prefix wherever it occurs. If the prefix is absent, the
        // string is left as is, and its first dot-separated token is what gets parsed.
        string[] versionParts = UnityEngine.SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty).Split('.');
        if (versionParts.Length > 0)
        {
            // TryParse writes 0 into version when the first token is not an integer, so a
            // non-numeric description yields 0 rather than throwing.
            int.TryParse(versionParts[0], out version);
        }
        return version;
	}
	
	public static string GetRateAppStoreURL()
	{
		return string.Format(androidAppStoreURL, "com.melralia.pocketbmxlite");
	}

	public static string GetFacebookAppId()
	{
		return FACEBOOK_APPLICATION_ID_LITE_ANDROID;
	}
	
	public static string GetFacebookAppSecret()
	{
		return FACEBOOK_APPLICATION_SECRET_LITE_ANDROID;
	}
	
	public static string GetTwitterAppId()
	{
		// Logs on each call, so every lookup of the key writes one line to the Unity console.
		Debug.Log("Init Twitter Lite Android");
		return TWITTER_CONSUMER_KEY_LITE_ANDROID;
	}
	
	public static string GetTwitterAppSecret()
	{
		// Logs the same message as GetTwitterAppId, so one key-and-secret lookup produces two
		// identical log lines.
		Debug.Log("Init Twitter Lite Android");
		return TWITTER_CONSUMER_SECRET_LITE_ANDROID;
	}
	
	
	/// <summary>
	/// Returns a constant false, whatever the platform.
	/// </summary>
	public static bool CanUseKamcord()
	{
		return false;
	}
		
	/// <summary>
	/// Chooses a leaderboard id in three steps: by version, then by game mode, then by map. For the
	/// full version, all four variants of a map share one board. For example, (TIMED, PARK3, true)
	/// falls through the PARK cases to "TIMED_PARK". Any unhandled combination returns
	/// String.Empty.
	/// </summary>
	public static string GetScoreBoardGCID(GAME_MODE gameMode, MAP_ID mapId, bool isFullVersion )
	{
		if ( isFullVersion )
		{
			if ( gameMode == GAME_MODE.TIMED )
			{
				switch ( mapId )
				{
				case MAP_ID.BEACH: 		
				case MAP_ID.BEACH2: 		
				case MAP_ID.BEACH3: 		
				case MAP_ID.BEACH4: 	return "TIMED_BEACH";
				case MAP_ID.PARK:		
				case MAP_ID.PARK2:		
				case MAP_ID.PARK3:		
				case MAP_ID.PARK4:	    return "TIMED_PARK";
				case MAP_ID.SCHOOL:		
				case MAP_ID.SCHOOL2:		
				case MAP_ID.SCHOOL3:		
				case MAP_ID.SCHOOL4:	    return "TIMED_SCHOOL";
				case MAP_ID.CITY:		
				case MAP_ID.CITY2:		
				case MAP_ID.CITY3:		
				case MAP_ID.CITY4:	    return "TIMED_CITY";
				case MAP_ID.HALFPIPE:	return "TIMED_HALFPIPE";
				case MAP_ID.MEGARAMP:   return "TIMED_MEGARAMP";
				// All four BMXGAMES variants report to a board whose name ends in BMXCUP, not
				// BMXGAMES.
				case MAP_ID.BMXGAMES:
				case MAP_ID.BMXGAMES2:
				case MAP_ID.BMXGAMES3:
				case MAP_ID.BMXGAMES4:
					return "TIMED_BMXCUP";
				}
			}
			else if ( gameMode == GAME_MODE.COMPETITION )
			{
				switch ( mapId )
				{
				case MAP_ID.BEACH: 		
				case MAP_ID.BEACH2: 		
				case MAP_ID.BEACH3: 		
				case MAP_ID.BEACH4: 	return "COMPETITION_BEACH";
				case MAP_ID.PARK:		
				case MAP_ID.PARK2:		
				case MAP_ID.PARK3:		
				case MAP_ID.PARK4:		return "COMPETITION_PARK";
				case MAP_ID.SCHOOL:		
				case MAP_ID.SCHOOL2:		
				case MAP_ID.SCHOOL3:		
				case MAP_ID.SCHOOL4:	return "COMPETITION_SCHOOL";
				case MAP_ID.CITY:		
				case MAP_ID.CITY2:		
				case MAP_ID.CITY3:		
				case MAP_ID.CITY4:	    return "COMPETITION_CITY";
				case MAP_ID.HALFPIPE:	return "COMPETITION_HALFPIPE";
				case MAP_ID.MEGARAMP:   return "COMPETITION_MEGARAMP";
				case MAP_ID.BMXGAMES:
				case MAP_ID.BMXGAMES2:
				case MAP_ID.BMXGAMES3:
				case MAP_ID.BMXGAMES4:
					return "COMPETITION_BMXCUP";
				}
			}
		}
		else
		{
			// The lite version has a single board, timed SCHOOL. Lite COMPETITION runs and every
			// other lite map get String.Empty.
			if ( gameMode == GAME_MODE.TIMED )
			{
				switch ( mapId )
				{
				case MAP_ID.SCHOOL: return "TIMED_SCHOOL_LITE";
				}
			}
		}
		
		// Reached by STORY mode, by any map missing from the switches, and by all lite cases
		// except timed SCHOOL.
		return String.Empty;
	}
	
	/// <summary>
	/// Follows the same version, mode and map tree as GetScoreBoardGCID, but each map variant has
	/// its own id. So BEACH and BEACH2 go to different boards here, while in GetScoreBoardGCID both
	/// go to "TIMED_BEACH".
	/// </summary>
	public static string GetScoreBoardGooglePlay(GAME_MODE gameMode, MAP_ID mapId, bool isFullVersion )
	{
		if ( isFullVersion )
		{
			if ( gameMode == GAME_MODE.TIMED )
			{
				switch ( mapId )
				{
				case MAP_ID.BEACH: 		return "CgkIxeXLj58HEAIQLg";
				case MAP_ID.BEACH2: 	return "CgkIxeXLj58HEAIQPA";
				case MAP_ID.BEACH3: 	return "CgkIxeXLj58HEAIQPQ";
				case MAP_ID.BEACH4: 	return "CgkIxeXLj58HEAIQPg";
				case MAP_ID.PARK:		return "CgkIxeXLj58HEAIQLw";
				case MAP_ID.PARK2:		return "CgkIxeXLj58HEAIQPw";
				case MAP_ID.PARK3:		return "CgkIxeXLj58HEAIQQA";
				case MAP_ID.PARK4:		return "CgkIxeXLj58HEAIQQQ";
				case MAP_ID.SCHOOL:		return "CgkIxeXLj58HEAIQMA";
				case MAP_ID.SCHOOL2:	return "CgkIxeXLj58HEAIQQg";
				case MAP_ID.SCHOOL3:	return "CgkIxeXLj58HEAIQQw";
				case MAP_ID.SCHOOL4:	return "CgkIxeXLj58HEAIQRA";
				case MAP_ID.CITY:		return "CgkIxeXLj58HEAIQMQ";
				case MAP_ID.CITY2:		return "CgkIxeXLj58HEAIQRQ";
				case MAP_ID.CITY3:		return "CgkIxeXLj58HEAIQRg";
				case MAP_ID.CITY4:		return "CgkIxeXLj58HEAIQRw";
				case MAP_ID.HALFPIPE:	return "CgkIxeXLj58HEAIQMg";
				case MAP_ID.MEGARAMP:   return "CgkIxeXLj58HEAIQMw";
				case MAP_ID.BMXGAMES:   return "CgkIxeXLj58HEAIQNA";
				case MAP_ID.BMXGAMES2:  return "CgkIxeXLj58HEAIQSA";
				case MAP_ID.BMXGAMES3:  return "CgkIxeXLj58HEAIQSQ";
				case MAP_ID.BMXGAMES4:  return "CgkIxeXLj58HEAIQSg";
				}
			}
			else if ( gameMode == GAME_MODE.COMPETITION )
			{
				switch ( mapId )
				{
				case MAP_ID.BEACH: 		return "CgkIxeXLj58HEAIQNQ";
				case MAP_ID.BEACH2: 	return "CgkIxeXLj58HEAIQSw";
				case MAP_ID.BEACH3: 	return "CgkIxeXLj58HEAIQTA";
				case MAP_ID.BEACH4: 	return "CgkIxeXLj58HEAIQTQ";
				case MAP_ID.PARK:		return "CgkIxeXLj58HEAIQNg";
				case MAP_ID.PARK2:		return "CgkIxeXLj58HEAIQTg";
				case MAP_ID.PARK3:		return "CgkIxeXLj58HEAIQTw";
				case MAP_ID.PARK4:		return "CgkIxeXLj58HEAIQUA";
				case MAP_ID.SCHOOL:		return "CgkIxeXLj58HEAIQNw";
				case MAP_ID.SCHOOL2:	return "CgkIxeXLj58HEAIQUQ";
				case MAP_ID.SCHOOL3:	return "CgkIxeXLj58HEAIQUg";
				case MAP_ID.SCHOOL4:	return "CgkIxeXLj58HEAIQUw";
				case MAP_ID.CITY:		return "CgkIxeXLj58HEAIQOA";
				case MAP_ID.CITY2:		return "CgkIxeXLj58HEAIQVA";
				case MAP_ID.CITY3:		return "CgkIxeXLj58HEAIQVQ";
				case MAP_ID.CITY4:		return "CgkIxeXLj58HEAIQVg";
				case MAP_ID.HALFPIPE:	return "CgkIxeXLj58HEAIQOQ";
				case MAP_ID.MEGARAMP:   return "CgkIxeXLj58HEAIQOg";
				case MAP_ID.BMXGAMES:   return "CgkIxeXLj58HEAIQOw";
				case MAP_ID.BMXGAMES2:  return "CgkIxeXLj58HEAIQVw";
				case MAP_ID.BMXGAMES3:  return "CgkIxeXLj58HEAIQWA";
				case MAP_ID.BMXGAMES4:  return "CgkIxeXLj58HEAIQWQ";
				}
			}
		}
		else
		{
			// The lite branch again covers only timed SCHOOL, matching the GCID lookup.
			if ( gameMode == GAME_MODE.TIMED )
			{
				switch ( mapId )
				{
				case MAP_ID.SCHOOL: return "CgkIpp_Z0v8dEAIQDw";
				}
			}
		}
		// Empty for STORY mode and for every combination not listed above.
		return String.Empty;
	}
				
	/// <summary>
	/// Covers 14 achievements. The other ACHIEVEMENT members, such as SPIN_DOCTOR, FLAWLESS_RUN,
	/// STAR_COLLECTOR and the story and competition ones, return String.Empty.
	/// </summary>
	public static string GetAchievementGCID(ACHIEVEMENT achievement)
	{
		switch( achievement )
		{
		case ACHIEVEMENT.HIGH_JUMPER:			return "980722lite";
		case ACHIEVEMENT.LONG_JUMPER:			return "980762lite";
		case ACHIEVEMENT.DOUBLE_BACKFLIP:		return "980772lite";
		case ACHIEVEMENT.DOUBLE_FRONTFLIP:		return "980782lite";
		case ACHIEVEMENT.POGO:					return "980912lite";
		case ACHIEVEMENT.GRINDTRANSFER:			return "980822lite";
		case ACHIEVEMENT.LONG_MANUAL:			return "980792lite";
		case ACHIEVEMENT.LONG_ENDO:				return "980802lite";
		case ACHIEVEMENT.LONG_GRIND:			return "980812lite";
		case ACHIEVEMENT.BIG_COMBO_1:			return "980832lite";
		case ACHIEVEMENT.BIG_COMBO_2:			return "981072lite";
		case ACHIEVEMENT.TIMED_BIG_SCORE_1:		return "980852lite";
		case ACHIEVEMENT.TIMED_BIG_SCORE_2:		return "980882lite";
		case ACHIEVEMENT.TIMED_BIG_SCORE_3:		return "980892lite";
		}
		
		return String.Empty;
	}
	
	/// <summary>
	/// Lists the same 14 cases as GetAchievementGCID, so an achievement added to one table without
	/// the other resolves to String.Empty on that platform.
	/// </summary>
	public static string GetAchievementGooglePlay(ACHIEVEMENT achievement)
	{
		switch( achievement )
		{
		case ACHIEVEMENT.HIGH_JUMPER:			return "CgkIpp_Z0v8dEAIQAQ";
		case ACHIEVEMENT.LONG_JUMPER:			return "CgkIpp_Z0v8dEAIQAg";
		case ACHIEVEMENT.DOUBLE_BACKFLIP:		return "CgkIpp_Z0v8dEAIQAw";
		case ACHIEVEMENT.DOUBLE_FRONTFLIP:		return "CgkIpp_Z0v8dEAIQBA";
		case ACHIEVEMENT.POGO:					return "CgkIpp_Z0v8dEAIQBQ";
		case ACHIEVEMENT.GRINDTRANSFER:			return "CgkIpp_Z0v8dEAIQBg";
		case ACHIEVEMENT.LONG_MANUAL:			return "CgkIpp_Z0v8dEAIQBw";
		case ACHIEVEMENT.LONG_ENDO:				return "CgkIpp_Z0v8dEAIQCA";
		case ACHIEVEMENT.LONG_GRIND:			return "CgkIpp_Z0v8dEAIQCQ";
		case ACHIEVEMENT.BIG_COMBO_1:			return "CgkIpp_Z0v8dEAIQCg";
		case ACHIEVEMENT.BIG_COMBO_2:			return "CgkIpp_Z0v8dEAIQCw";
		case ACHIEVEMENT.TIMED_BIG_SCORE_1:		return "CgkIpp_Z0v8dEAIQDA";
		case ACHIEVEMENT.TIMED_BIG_SCORE_2:		return "CgkIpp_Z0v8dEAIQDQ";
		case ACHIEVEMENT.TIMED_BIG_SCORE_3:		return "CgkIpp_Z0v8dEAIQDg";
		}
		
		return String.Empty;
	}

	/// <summary>
	/// Builds the link from the enum member's name via ToString, so POGO yields a link ending in
	/// "/POGO". Renaming an enum member therefore changes its link.
	/// </summary>
	public static string GetAchievementFBURL(ACHIEVEMENT achievement)
	{
        switch( achievement )
        {
        case ACHIEVEMENT.HIGH_JUMPER:			
		case ACHIEVEMENT.LONG_JUMPER:			
		case ACHIEVEMENT.DOUBLE_BACKFLIP:		
		case ACHIEVEMENT.DOUBLE_FRONTFLIP:		
		case ACHIEVEMENT.POGO:					
		case ACHIEVEMENT.GRINDTRANSFER:			
		case ACHIEVEMENT.LONG_MANUAL:			
		case ACHIEVEMENT.LONG_ENDO:				
		case ACHIEVEMENT.LONG_GRIND:			
		case ACHIEVEMENT.BIG_COMBO_1:			
		case ACHIEVEMENT.BIG_COMBO_2:			
		case ACHIEVEMENT.TIMED_BIG_SCORE_1:		
		case ACHIEVEMENT.TIMED_BIG_SCORE_2:		
		case ACHIEVEMENT.TIMED_BIG_SCORE_3:		
			// Only the same 14 achievements that have platform ids get a link; all others fall to
			// String.Empty.
			return "http://www.melralia.example/hotlinks/pocketbmxlite/achievements/" + achievement.ToString();
		}
		return String.Empty;
	}
	
	/// <summary>
	/// True for exactly the 14 achievements that have ids in GetAchievementGCID,
	/// GetAchievementGooglePlay and GetAchievementFBURL. Keeping the four lists in step stops an
	/// allowed achievement from mapping to an empty id.
	/// </summary>
	public static bool IsAchievementAllowed(ACHIEVEMENT achievement)
	{
		switch( achievement )
		{
		case ACHIEVEMENT.HIGH_JUMPER:			
		case ACHIEVEMENT.LONG_JUMPER:			
		case ACHIEVEMENT.DOUBLE_BACKFLIP:		
		case ACHIEVEMENT.DOUBLE_FRONTFLIP:		
		case ACHIEVEMENT.POGO:					
		case ACHIEVEMENT.GRINDTRANSFER:			
		case ACHIEVEMENT.LONG_MANUAL:			
		case ACHIEVEMENT.LONG_ENDO:				
		case ACHIEVEMENT.LONG_GRIND:			
		case ACHIEVEMENT.BIG_COMBO_1:			
		case ACHIEVEMENT.BIG_COMBO_2:			
		case ACHIEVEMENT.TIMED_BIG_SCORE_1:		
		case ACHIEVEMENT.TIMED_BIG_SCORE_2:		
		case ACHIEVEMENT.TIMED_BIG_SCORE_3:		
			return true;
		}
		return false;
	}
		
	/// <summary>
	/// Gives the base name used to locate a map. Numbered variants use a " - 0N" suffix, e.g.
	/// BEACH3 gives "Beach - 03". GetMapTitle instead gives "Beach 3", so the two must not be used
	/// interchangeably.
	/// </summary>
	public static string GetMapFilename(MAP_ID mapId)
	{
        switch( mapId )
        {
        case MAP_ID.BEACH: 			return "Beach";
        case MAP_ID.PARK:			return "Park";
        case MAP_ID.SCHOOL:			return "School";
        case MAP_ID.CITY:			return "City";
        case MAP_ID.HALFPIPE:		return "Half Pipe";
        case MAP_ID.MEGARAMP:   	return "Mega Ramp";
		case MAP_ID.BMXGAMES:   	return "BMX Cup";
		case MAP_ID.BEACH2:   	return "Beach - 02";
		case MAP_ID.BEACH3:   	return "Beach - 03";
		case MAP_ID.BEACH4:   	return "Beach - 04";
		case MAP_ID.PARK2:   	return "Park - 02";
		case MAP_ID.PARK3:   	return "Park - 03";
		case MAP_ID.PARK4:   	return "Park - 04";
		case MAP_ID.SCHOOL2:   	return "School - 02";
		case MAP_ID.SCHOOL3:   	return "School - 03";
		case MAP_ID.SCHOOL4:   	return "School - 04";
		case MAP_ID.CITY2:   	return "City - 02";
		case MAP_ID.CITY3:   	return "City - 03";
		case MAP_ID.CITY4:   	return "City - 04";
		case MAP_ID.BMXGAMES2:  return "BMX Cup - 02";
		case MAP_ID.BMXGAMES3:  return "BMX Cup - 03";
		case MAP_ID.BMXGAMES4:  return "BMX Cup - 04";
	    }
	    // The fallback appends the enum's ToString. A value that is not a defined member prints as
	    // its number, e.g. "unknown 99".
	    return "unknown " + mapId;
	}
	
	/// <summary>
	/// Display names. These differ from the GetMapFilename strings only for the numbered variants.
	/// </summary>
	public static string GetMapTitle(MAP_ID mapId)
	{
	    switch( mapId )
        {
        case MAP_ID.BEACH: 			return "Beach";
        case MAP_ID.PARK:			return "Park";
        case MAP_ID.SCHOOL:			return "School";
        case MAP_ID.CITY:			return "City";
        case MAP_ID.HALFPIPE:		return "Half Pipe";
        case MAP_ID.MEGARAMP:   	return "Mega Ramp";
		case MAP_ID.BMXGAMES:   	return "BMX Cup";
		case MAP_ID.BEACH2:   	return "Beach 2";
		case MAP_ID.BEACH3:   	return "Beach 3";
		case MAP_ID.BEACH4:   	return "Beach 4";
		case MAP_ID.PARK2:   	return "Park 2";
		case MAP_ID.PARK3:   	return "Park 3";
		case MAP_ID.PARK4:   	return "Park 4";
		case MAP_ID.SCHOOL2:   	return "School 2";
		case MAP_ID.SCHOOL3:   	return "School 3";
		case MAP_ID.SCHOOL4:   	return "School 4";
		case MAP_ID.CITY2:   	return "City 2";
		case MAP_ID.CITY3:   	return "City 3";
		case MAP_ID.CITY4:   	return "City 4";
		case MAP_ID.BMXGAMES2:   return "BMX Cup 2";
		case MAP_ID.BMXGAMES3:   return "BMX Cup 3";
		case MAP_ID.BMXGAMES4:   return "BMX Cup 4";
	    }
	    return "unknown " + mapId;
	}
	
	/// <summary>
	/// True only for the seven base maps, and only in STORY mode. Numbered variants and every other
	/// mode return false, e.g. (STORY, BEACH2) is false.
	/// </summary>
	public static bool HasCutScene(GAME_MODE gameMode, MAP_ID mapId)
	{
	    switch( mapId )
        {
        case MAP_ID.BEACH: 			return gameMode == GAME_MODE.STORY;
        case MAP_ID.PARK:			return gameMode == GAME_MODE.STORY;
        case MAP_ID.SCHOOL:			return gameMode == GAME_MODE.STORY;
        case MAP_ID.CITY:			return gameMode == GAME_MODE.STORY;
        case MAP_ID.HALFPIPE:		return gameMode == GAME_MODE.STORY;
        case MAP_ID.MEGARAMP:   	return gameMode == GAME_MODE.STORY;
		case MAP_ID.BMXGAMES:   	return gameMode == GAME_MODE.STORY;
        }
        return false;
	}
	
	/// <summary>
	/// Inverse logic: the seven base maps return false, and every other value is a bonus level.
	/// That includes the numbered variants and any MAP_ID member added later.
	/// </summary>
	public static bool IsABonusLevel(MAP_ID mapId)
	{
	    switch( mapId )
        {
        case MAP_ID.BEACH: 			
        case MAP_ID.PARK:			
        case MAP_ID.SCHOOL:			
        case MAP_ID.CITY:			
        case MAP_ID.BMXGAMES:   	
        case MAP_ID.HALFPIPE:		    
        case MAP_ID.MEGARAMP:   	return false;
	    }
        return true;
	}
	
    /// <summary>
    /// Lists which trick families the lite version allows. Eight families are named explicitly:
    /// five are allowed and three blocked in the first group, and all four in the second group are
    /// blocked.
    /// </summary>
    public static bool IsTrickUnlockedInLiteVersion(BIKE_TRICK_FAMILY trickFamily)
    {
        switch( trickFamily )
		{
		case BIKE_TRICK_FAMILY.TABLETOP:				return true;
		case BIKE_TRICK_FAMILY.FIFTYFIFTYGRIND:			return true;
		case BIKE_TRICK_FAMILY.NOHANDER:				return true;
		case BIKE_TRICK_FAMILY.SMITHGRIND:				return false;
		case BIKE_TRICK_FAMILY.CANCAN:					return true;
		case BIKE_TRICK_FAMILY.FEEBLEGRIND:				return false;
		case BIKE_TRICK_FAMILY.BARSPIN:					return true;
		case BIKE_TRICK_FAMILY.RAILRIDE:				return true;
		
		case BIKE_TRICK_FAMILY.SUPERMANSEATGRAB:		return false;
		case BIKE_TRICK_FAMILY.THREESIXTY:				return false;
		case BIKE_TRICK_FAMILY.TAILWHIP:				return false;
		case BIKE_TRICK_FAMILY.DECADE:					return false;
		}
		// Families missing from the switch, including any added later, count as unlocked in the
		// lite version.
		return true;
    }
    
    
    /// <summary>
    /// Display names for the achievements. Unlike the id tables, this covers story, competition and
    /// the other achievements. Any member not listed gives String.Empty.
    /// </summary>
    public static string GetAchievementString(ACHIEVEMENT achievement)
	{
		switch( achievement )
		{
		case ACHIEVEMENT.HIGH_JUMPER:			return "High Jumper";
		case ACHIEVEMENT.LONG_JUMPER:			return "Long Jumper";
		case ACHIEVEMENT.DOUBLE_BACKFLIP:		return "Double Back Flip";
		case ACHIEVEMENT.DOUBLE_FRONTFLIP:		return "Double Front Flip";
		case ACHIEVEMENT.POGO:					return "Go Go Pogo";
		case ACHIEVEMENT.GRINDTRANSFER:			return "Grind Transfer";
		case ACHIEVEMENT.LONG_MANUAL:			return "Long Manual";
		case ACHIEVEMENT.LONG_ENDO:				return "Long Endo";
		case ACHIEVEMENT.LONG_GRIND:			return "Long Grind";
		case ACHIEVEMENT.SPIN_DOCTOR:			return "Spin Doctor";
		case ACHIEVEMENT.BIG_COMBO_1:			return "Big Combo 10";
		case ACHIEVEMENT.BIG_COMBO_2:			return "Big Combo 20";
		case ACHIEVEMENT.FLAWLESS_RUN:			return "Flawless Run";
		case ACHIEVEMENT.TIMED_BIG_SCORE_1:		return "Big Score 100k";
		case ACHIEVEMENT.TIMED_BIG_SCORE_2:		return "Big Score 300k";
		case ACHIEVEMENT.TIMED_BIG_SCORE_3:		return "Big Score 1 Mil";
		case ACHIEVEMENT.STAR_COLLECTOR:		return "Star Collector";
		case ACHIEVEMENT.COMPLETE_STORY_BEACH:	return "Beach Story";
		case ACHIEVEMENT.COMPLETE_STORY_PARK:	return "Park Story";
		case ACHIEVEMENT.COMPLETE_STORY_SCHOOL:	return "School Story";
		case ACHIEVEMENT.COMPLETE_STORY_CITY:	return "City Story";
		case ACHIEVEMENT.COMPLETE_STORY_HALFPIPE:return "Half Pipe Story";
		case ACHIEVEMENT.COMPLETE_STORY_MEGARAMP:return "Mega Ramp Story";
		case ACHIEVEMENT.WIN_COMPETITION_BEACH: return "1st Place Beach";
		case ACHIEVEMENT.WIN_COMPETITION_PARK: 	return "1st Place Park";
		case ACHIEVEMENT.WIN_COMPETITION_SCHOOL: return "1st Place School";
		case ACHIEVEMENT.WIN_COMPETITION_CITY: 	return "1st Place City";
		case ACHIEVEMENT.WIN_COMPETITION_HALFPIPE: return "1st Place Half Pipe";
		case ACHIEVEMENT.WIN_COMPETITION_MEGARAMP: return "1st Place Mega Ramp";
		case ACHIEVEMENT.WIN_COMPETITION_BMXGAMES: return "1st Place BMX Cup";
		case ACHIEVEMENT.WIN_COMPETITION_BEACH2:	return "1st Place Beach2";
		case ACHIEVEMENT.WIN_COMPETITION_BEACH3:	return "1st Place Beach3";
		case ACHIEVEMENT.WIN_COMPETITION_BEACH4:	return "1st Place Beach4";
		case ACHIEVEMENT.WIN_COMPETITION_PARK2:		return "1st Place Park2";
		case ACHIEVEMENT.WIN_COMPETITION_PARK3:		return "1st Place Park3";
		case ACHIEVEMENT.WIN_COMPETITION_PARK4:		return "1st Place Park4";
		case ACHIEVEMENT.WIN_COMPETITION_SCHOOL2:	return "1st Place School2";
		case ACHIEVEMENT.WIN_COMPETITION_SCHOOL3:	return "1st Place School3";
		case ACHIEVEMENT.WIN_COMPETITION_SCHOOL4:	return "1st Place School4";
		case ACHIEVEMENT.WIN_COMPETITION_CITY2:		return "1st Place City2";
		case ACHIEVEMENT.WIN_COMPETITION_CITY3:		return "1st Place City3";
		case ACHIEVEMENT.WIN_COMPETITION_CITY4:		return "1st Place City4";
		case ACHIEVEMENT.WIN_COMPETITION_BMXGAMES2: return "1st Place BMX Cup2";
		case ACHIEVEMENT.WIN_COMPETITION_BMXGAMES3: return "1st Place BMX Cup3";
		case ACHIEVEMENT.WIN_COMPETITION_BMXGAMES4: return "1st Place BMX Cup4";
		}
		
		return String.Empty;
	}
	
	/// <summary>
	/// One instruction line for each member named in GetAchievementString. The two switches must
	/// list the same members, or the combined text will have one half empty.
	/// </summary>
	public static string GetAchievementInstructions(ACHIEVEMENT achievement)
	{
		switch( achievement )
		{
		case ACHIEVEMENT.HIGH_JUMPER:			return "Perform a 20m Big Air";
		case ACHIEVEMENT.LONG_JUMPER:			return "Perform a 50m Long Air";
		case ACHIEVEMENT.DOUBLE_BACKFLIP:		return "Perform a 2x Back Flip";
		case ACHIEVEMENT.DOUBLE_FRONTFLIP:		return "Perform a 2x Front Flip";
		case ACHIEVEMENT.POGO:					return "Perform a 5x Pogo";
		case ACHIEVEMENT.GRINDTRANSFER:			return "Perform a Grind Transfer";
		case ACHIEVEMENT.LONG_MANUAL:			return "Perform a 10 sec Manual";
		case ACHIEVEMENT.LONG_ENDO:				return "Perform a 10 sec Endo";
		case ACHIEVEMENT.LONG_GRIND:			return "Perform a 10 sec Grind";
		case ACHIEVEMENT.SPIN_DOCTOR:			return "Perform a 1440 (4x 360)";
		case ACHIEVEMENT.BIG_COMBO_1:			return "Perform a combo with 10+ tricks";
		case ACHIEVEMENT.BIG_COMBO_2:			return "Perform a combo with 20+ tricks";
		case ACHIEVEMENT.FLAWLESS_RUN:			return "Win a competition run without crashing";
		case ACHIEVEMENT.TIMED_BIG_SCORE_1:		return "Score 100k in a Timed Run";
		case ACHIEVEMENT.TIMED_BIG_SCORE_2:		return "Score 300k in a Timed Run";
		case ACHIEVEMENT.TIMED_BIG_SCORE_3:		return "Score 1 million points in a Timed Run";
		case ACHIEVEMENT.STAR_COLLECTOR:		return "Collect all the stars in story mode";
		case ACHIEVEMENT.COMPLETE_STORY_BEACH:	return "Complete the Beach level in Story Mode";
		case ACHIEVEMENT.COMPLETE_STORY_PARK:	return "Complete the Park level in Story mode";
		case ACHIEVEMENT.COMPLETE_STORY_SCHOOL:	return "Complete the School level in Story mode";
		case ACHIEVEMENT.COMPLETE_STORY_CITY:	return "Complete the City level in Story mode";
		case ACHIEVEMENT.COMPLETE_STORY_HALFPIPE:return "Complete the Half Pipe level in Story mode";
		case ACHIEVEMENT.COMPLETE_STORY_MEGARAMP:return "Complete the Mega Ramp level in Story mode";
		case ACHIEVEMENT.WIN_COMPETITION_BEACH: return "Win 1st Place at the Beach Competition";
		case ACHIEVEMENT.WIN_COMPETITION_PARK: 	return "Win 1st Place at the Park Competition";
		case ACHIEVEMENT.WIN_COMPETITION_SCHOOL: return "Win 1st Place at the School Competition";
		case ACHIEVEMENT.WIN_COMPETITION_CITY: 	return "Win 1st Place at the City Competition";
		case ACHIEVEMENT.WIN_COMPETITION_HALFPIPE: return "Win 1st Place at the Half Pipe Competition";
		case ACHIEVEMENT.WIN_COMPETITION_MEGARAMP: return "Win 1st Place at the Mega Ramp Competition";
		case ACHIEVEMENT.WIN_COMPETITION_BMXGAMES: return "Win 1st Place at the BMX Cup Competition";
		case ACHIEVEMENT.WIN_COMPETITION_BEACH2:return "Win 1st Place at the Beach2 Competition";
		case ACHIEVEMENT.WIN_COMPETITION_BEACH3:return "Win 1st Place at the Beach3 Competition";
		case ACHIEVEMENT.WIN_COMPETITION_BEACH4:return "Win 1st Place at the Beach4 Competition";
		case ACHIEVEMENT.WIN_COMPETITION_PARK2:return "Win 1st Place at the Park2 Competition";
		case ACHIEVEMENT.WIN_COMPETITION_PARK3:return "Win 1st Place at the Park3 Competition";
		case ACHIEVEMENT.WIN_COMPETITION_PARK4:return "Win 1st Place at the Park4 Competition";
		case ACHIEVEMENT.WIN_COMPETITION_SCHOOL2:return "Win 1st Place at the School2 Competition";
		case ACHIEVEMENT.WIN_COMPETITION_SCHOOL3:return "Win 1st Place at the School3 Competition";
		case ACHIEVEMENT.WIN_COMPETITION_SCHOOL4:return "Win 1st Place at the School4 Competition";
		case ACHIEVEMENT.WIN_COMPETITION_CITY2:return "Win 1st Place at the City2 Competition";
		case ACHIEVEMENT.WIN_COMPETITION_CITY3:return "Win 1st Place at the City3 Competition";
		case ACHIEVEMENT.WIN_COMPETITION_CITY4:return "Win 1st Place at the City4 Competition";
		case ACHIEVEMENT.WIN_COMPETITION_BMXGAMES2: return "Win 1st Place at the BMX Cup2 Competition";
		case ACHIEVEMENT.WIN_COMPETITION_BMXGAMES3: return "Win 1st Place at the BMX Cup3 Competition";
		case ACHIEVEMENT.WIN_COMPETITION_BMXGAMES4: return "Win 1st Place at the BMX Cup4 Competition";
		
		}
		
		return String.Empty;
	}
	
	public static string GetAchievementNameAndInstructions(ACHIEVEMENT achievement)
	{
		// Joins the name and the instruction across a newline, with the bracketed tag from the
		// format string at the start of the second line. For example, HIGH_JUMPER gives "High
		// Jumper\n[#ffffffff]Perform a 20m Big Air".
		return string.Format("{0}\n[#ffffffff]{1}", GetAchievementString(achievement), GetAchievementInstructions(achievement));
	}
	
	/// <summary>
	/// Returns the larger screen dimension, so the result holds in either orientation: a 1080x1920
	/// portrait screen gives 1920. When width and height are equal, it returns Screen.width.
	/// </summary>
	public static float GetLandscapeScreenWidth()
	{	
		if ( UnityEngine.Screen.height > UnityEngine.Screen.width )
		{
			return UnityEngine.Screen.height;
		}
		return UnityEngine.Screen.width;
	}
	
	/// <summary>
	/// Returns the smaller dimension, the counterpart of GetLandscapeScreenWidth: for 1080x1920 it
	/// gives 1080.
	/// </summary>
	public static float GetLandscapeScreenHeight()
	{
		if ( UnityEngine.Screen.height > UnityEngine.Screen.width )
		{
			return UnityEngine.Screen.width;
		}
		return UnityEngine.Screen.height;
	}
	
	public static float GetLandscapeAspectRatio()
	{
		// Both operands are already floats, so the division does not truncate: 1920/1080 gives
		// about 1.78. The result is never below 1 unless both dimensions are 0, which gives NaN.
		return GetLandscapeScreenWidth()/GetLandscapeScreenHeight();
	}
	
	/// <summary>
	/// Returns a constant false.
	/// </summary>
	public static bool IsiPhone()
	{
	    return false;
	}
	
	
	/// <summary>
	/// Shifts each ASCII letter 13 places within its own case, so applying it twice returns the
	/// input. For example, "Ab" becomes "No" and then "Ab" again.
	/// </summary>
	static private string R13(string value) 
	{
		char[] chars = value.ToCharArray();

		for (int i = 0; i < chars.Length; ++i) 
		{
		    int c = (int)chars[i];
		    if (c >= 'a' && c <= 'z') 
		    {
		        // Letters after 'm' move back and the rest move forward, so the result never
		        // leaves a to z: 'a' (97) becomes 'n' (110), and 'z' (122) becomes 'm' (109).
		        if (c > 'm') 
		        {
		            c -= 13;
		        } else 
		        {
		            c += 13;
		        }
		    } 
		    else if (c >= 'A' && c <= 'Z') 
		    {
		        // The same split for capitals, at 'M'. For example, 'N' becomes 'A'.
		        if (c > 'M') 
		        {
		        	c -= 13;
	            } 
		        else 
		        {
		        	c += 13;
		        }
		    }
		    // Characters outside A-Z and a-z, including digits, punctuation and non-ASCII letters,
		    // are written back unchanged.
		    chars[i] = (char)c;
		}
		return new string(chars);
	}
	
	/// <summary>
	/// Returns the characters in reverse order, e.g. "abc" becomes "cba". Reversing twice restores
	/// the input, and an empty string stays empty.
	/// </summary>
	static private string RS(string s)
	{
		char[] charArray = s.ToCharArray();
		System.Array.Reverse( charArray );
		return new string( charArray );
	}
}
