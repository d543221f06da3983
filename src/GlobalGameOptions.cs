/*
 * Keeps the game's options and progress in static state that any code can reach. On Awake, a scene
 * component copies its inspector debug switches into statics, then loads settings and per-map
 * progress from HashPrefs. Setters write each change straight back under keys built from the
 * current difficulty and map. Collectables are tracked as bitmasks per map, one bit per item, and
 * Flush saves the changed masks. The total of completed challenges drives the skill value and
 * which tricks and grinds are unlocked. Story, competition and medal results together decide which
 * levels are open.
 */
using UnityEngine;
using System;
using MelraLia;

/// <summary>
/// The instance fields are inspector switches. Awake copies each into a matching static, so static
/// callers can read them without a reference to this component.
/// </summary>
public class GlobalGameOptions : MonoBehaviour
{
	/// <summary>
	/// Copied into fullVersionString and liteVersionString on Awake. GetVersionNumber then returns
	/// one of them, chosen by isFullVer.
	/// </summary>
	public string fullVersionNumber = string.Empty;
	public string liteVersionNumber = string.Empty;
	
	/// <summary>
	/// GAME_DIFFICULTY.NULL and GAME_MODE.NULL mean "no override". A non-NULL difficulty replaces
	/// the stored one every time UpdateMemoryFromPlayerPrefs runs.
	/// </summary>
	public GAME_MODE dbgOverrideGameMode;
	public GAME_DIFFICULTY dbgOverrideGameDifficulty;
	/// <summary>
	/// Found once in Awake and cleared in OnDestroy. CollectCollectable uses it to hint the button
	/// for a newly unlocked trick or grind.
	/// </summary>
	private static GuiManager guiManager;
	/// <summary>
	/// MAP_ID.NONE means no override. Any other value is returned by GetSelectedMapId ahead of
	/// every other rule.
	/// </summary>
	public MAP_ID dbgOverrideMap;
	/// <summary>
	/// PLAYER_CONTROLS_TYPE.NULL means no override. Any other value is returned by
	/// GetPlayerControlsType, so HasConfiguredControls and GetControlsTypeAsString see it too.
	/// </summary>
	public PLAYER_CONTROLS_TYPE dbgOverrideControls;
	/// <summary>
	/// GAME_MODE.NULL means no override. Otherwise GetGhostrunPlaybackGameMode returns this value
	/// instead of the stored one.
	/// </summary>
	public GAME_MODE dbgOverridePlaybackMode;
	public int dbgOverrideGameLength;
	public bool dbgVerbose;
	public bool haveKillSelfButton;
	public bool dbgRandomMap;
	public bool dbgInvincible;
	public bool dbgFullSkill;
	public bool dbgFullTrick;
	public bool dbgAllMap;
	public bool dbgFlurryMessages;
	public bool dbgDisableLevelSelect;
	public bool dbgSkipCutScene;
	public bool dbgSkipStartScreen;
	public bool dbgAlwaysShowAchievementsScreen;
	public bool dbgGhostRunPlayControls;
	public bool dbgGhostRunAlwaysUnpacks;
	public bool dbgAchievementsTestMode;
	public bool dbgRelockEverything;
	public BIKE_TRICK[] dbgUnlockedGrinds;
	public BIKE_TRICK[] dbgUnlockedTricks;
	
	/// <summary>
	/// Static mirrors of the inspector switches, filled in Awake. Static methods read these, so an
	/// inspector change has no effect until the next Awake.
	/// </summary>
	public static bool hasKillSelfButton;
	public static bool isAchievementsTestMode;
	public static GAME_MODE dbgDoOverrideGameMode;
	public static GAME_DIFFICULTY dbgDoOverrideGameDifficulty;
	public static MAP_ID dbgDoOverrideMap;
	public static int dbgGameLength;
	public static PLAYER_CONTROLS_TYPE dbgOverrideControl;
	public static bool dbgIsVerbose;
	public static bool dbgDoRandomMap;
	public static bool dbgDoDisableLevelSelect;
	public static bool dbgDoFlurryMessages;
	public static bool dbgSkipCutScenes;
	public static bool dbgSkipStartScreens;
	public static bool dbgAlwaysShowAchievementScreen;
	public static bool dbgIsInvincible;
	public static bool dbgFullSkills;
	public static bool dbgFullTricks;
	public static bool dbgAllMaps;
	public static bool dbgGhostRunPlaybackControls;
	public static bool dbgGhostRunAlwaysUnpack;
	public static GAME_MODE dbgDoOverridePlaybackMode;
	
	/// <summary>
	/// Copies the switches before calling UpdateMemoryFromPlayerPrefs, because that call reads
	/// dbgDoOverrideGameDifficulty.
	/// </summary>
	private void Awake()
	{
		// FindObjectOfType returns null when the scene has no active GuiManager. The cast then
		// leaves guiManager null.
		guiManager = FindObjectOfType(typeof(GuiManager)) as GuiManager;
		hasKillSelfButton = haveKillSelfButton;
		isAchievementsTestMode = dbgAchievementsTestMode;
		dbgDoOverrideGameMode = dbgOverrideGameMode;
		dbgDoOverrideGameDifficulty = dbgOverrideGameDifficulty;
		dbgDoOverrideMap = dbgOverrideMap;
		dbgGameLength = dbgOverrideGameLength;
		dbgOverrideControl = dbgOverrideControls;
		dbgIsVerbose = dbgVerbose;
		dbgDoRandomMap = dbgRandomMap;
		dbgDoDisableLevelSelect = dbgDisableLevelSelect;
		dbgDoFlurryMessages = dbgFlurryMessages;
		dbgIsInvincible = dbgInvincible;
		dbgFullSkills = dbgFullSkill;
		dbgFullTricks = dbgFullTrick;
		dbgAllMaps = dbgAllMap;
		dbgSkipStartScreens = dbgSkipStartScreen;
		dbgSkipCutScenes = dbgSkipCutScene;
		dbgAlwaysShowAchievementScreen = dbgAlwaysShowAchievementsScreen;
		dbgUnlockedGrinds = unlockedGrinds;
		dbgUnlockedTricks = unlockedTricks;
		dbgGhostRunPlaybackControls = dbgGhostRunPlayControls;
		dbgGhostRunAlwaysUnpack = dbgGhostRunAlwaysUnpacks;
		dbgDoOverridePlaybackMode = dbgOverridePlaybackMode;
		fullVersionString = fullVersionNumber;
		liteVersionString = liteVersionNumber;
		// isFullVer is private and is set only here, to false. So IsFullVersion returns false, and
		// GetGameMode, GetSelectedMapId, the cheats and the bonus pack all take their lite
		// branches.
		isFullVer = false;
		// NONE marks that no map's real masks are loaded. The change flags start false, so Flush
		// writes nothing under this id.
		realVisibilityMaskMapId = MAP_ID.NONE;
		
		// Has to come after the static copies above so that the difficulty override is already in
		// place when the stored values are read.
		UpdateMemoryFromPlayerPrefs();
	}
	
	/// <summary>
	/// Reloads all cached options and progress from the store. Difficulty is resolved first,
	/// because the selected map and every per-map count use keys that include the difficulty.
	/// SetGameDifficulty calls this, so switching difficulty swaps the whole set of counts and the
	/// selected map.
	/// </summary>
	public static void UpdateMemoryFromPlayerPrefs()
	{
		// The fallback is the current in-memory mode. On the first run that is the field
		// initializer, STORY.
		gameMode = (GAME_MODE)HashPrefs.GetInt(prefStringGameMode, ((int)gameMode));
		if (dbgDoOverrideGameDifficulty != GAME_DIFFICULTY.NULL)
		{
			gameDifficulty = dbgDoOverrideGameDifficulty;
		}
		else
		{
			gameDifficulty = (GAME_DIFFICULTY)HashPrefs.GetInt(prefStringGameDifficulty, ((int)gameDifficulty_default));
		}
		// The key depends on difficulty, so each difficulty remembers its own selected map. On
		// EASY the key is "Map-E"; on any other difficulty it is "Map-H".
		selectedMap = (MAP_ID)HashPrefs.GetInt(PrefStringSelectedMap(gameDifficulty), ((int)selectedMap_default));
		
		// Allocated only once and sized by MAP_ID.COUNT so a map id can index them directly. The
		// NONE slot is never loaded or summed.
		if (numCollectedTicketTokens == null)
			numCollectedTicketTokens = new int[(int)MAP_ID.COUNT];
		if (numCollectedStars == null)
			numCollectedStars = new int[(int)MAP_ID.COUNT];
		if (numCollectedChallenges == null)
			numCollectedChallenges = new int[(int)MAP_ID.COUNT];
		
		// Starts one past NONE, so every real map id below COUNT gets a count, 0 when its key is
		// missing.
		for (int i = ((int)MAP_ID.NONE) + 1; i < ((int)MAP_ID.COUNT); i++)
		{
			numCollectedTicketTokens[i] = HashPrefs.GetInt(PrefStringNumCollectedTickets(gameDifficulty, (MAP_ID)i), 0);
			numCollectedStars[i] = HashPrefs.GetInt(PrefStringNumCollectedStars(gameDifficulty, (MAP_ID)i), 0);
			numCollectedChallenges[i] = HashPrefs.GetInt(PrefStringNumCompletedChallenges(gameDifficulty, (MAP_ID)i), 0);
		}
		
		// The sizes, 4 and 8, match the fixed slot indices used in
		// UpdateUnlockedGrindsAndTricksAndXP: 0–3 for grinds and 0–7 for tricks.
		if (unlockedGrinds == null)
			unlockedGrinds = new BIKE_TRICK[4];
		if (unlockedTricks == null)
			unlockedTricks = new BIKE_TRICK[8];
		
		// The masks start at their constant lengths. InitRealItemVisibilityMasks and
		// SetGhostRunItemVisibilityMaskFromString may later swap in decoded arrays whose length
		// comes from the stored string.
		if (ghostrunHealthPieceVisibilityMask == null)
			ghostrunHealthPieceVisibilityMask = new byte[healthPieceVisibilityMaskLength];
		if (ghostrunTicketPieceVisibilityMask == null)
			ghostrunTicketPieceVisibilityMask = new byte[ticketPieceVisibilityMaskLength];
		if (ghostrunStarPieceVisibilityMask == null)
			ghostrunStarPieceVisibilityMask = new byte[starPieceVisibilityMaskLength];
		if (ghostrunEasyChallengePieceVisibilityMask == null)
			ghostrunEasyChallengePieceVisibilityMask = new byte[easyChallengePieceVisibilityMaskLength];
		if (ghostrunNormalChallengePieceVisibilityMask == null)
			ghostrunNormalChallengePieceVisibilityMask = new byte[normalChallengePieceVisibilityMaskLength];
		
		if (realHealthPieceVisibilityMask == null)
			realHealthPieceVisibilityMask = new byte[healthPieceVisibilityMaskLength];
		if (realTicketPieceVisibilityMask == null)
			realTicketPieceVisibilityMask = new byte[ticketPieceVisibilityMaskLength];
		if (realStarPieceVisibilityMask == null)
			realStarPieceVisibilityMask = new byte[starPieceVisibilityMaskLength];
		if (realEasyChallengePieceVisibilityMask == null)
			realEasyChallengePieceVisibilityMask = new byte[easyChallengePieceVisibilityMaskLength];
		if (realNormalChallengePieceVisibilityMask == null)
			realNormalChallengePieceVisibilityMask = new byte[normalChallengePieceVisibilityMaskLength];
		
		googlePlayLogin = (GOOGLE_PLAY_LOGIN)HashPrefs.GetInt(prefStringGooglePlayLogin, 0);
		
		soundState = HashPrefs.GetInt(prefStringSoundFx, soundState_default);
		
		menuMusicState = (MUSIC_OPTION)HashPrefs.GetInt(prefStringMenuMusic, ((int)menuMusicState_default));
		
		ghostrunPlaybackGameMode = (GAME_MODE)HashPrefs.GetInt(prefStringGRPlaybackMode, 0);
		
		// These settings fall back to their current in-memory value. Their field initializers
		// (help 1, cheats 0, skin 0, blood 1) therefore act as first-run defaults.
		showExtraHelp = HashPrefs.GetInt(prefStringShowExtraHelp, showExtraHelp);
		
		useSkillCheat = HashPrefs.GetInt(prefStringUseSkillCheat, useSkillCheat);
		useTrickCheat = HashPrefs.GetInt(prefStringUseTrickCheat, useTrickCheat);
		
		useNinjaSkin = HashPrefs.GetInt(prefStringUseNinjaSkin, useNinjaSkin);
		
		useBlood = HashPrefs.GetInt(prefStringUseBlood, useBlood);
		
		playerControlsType = (PLAYER_CONTROLS_TYPE)HashPrefs.GetInt(prefStringPlayerControlsType, ((int)playerControlsType));
		controllerHardware = (CONTROLLER_HARDWARE)HashPrefs.GetInt(prefStringControllerHardware, ((int)controllerHardware));
		accelerometerAxis = (ACCELEROMETER_AXIS)HashPrefs.GetInt(prefStringAccelerometerAxis, ((int)accelerometerAxis));

		// The flag is true only when a non-empty value is stored and it equals
		// GetPurchaseBonusPackEncodedAnswer. A missing key returns empty and leaves the flag
		// false.
		string encoded = HashPrefs.GetString(prefStringPurchaseBonusPack, string.Empty);
		didPurchaseBonusPack = (((encoded != string.Empty) && (GetPurchaseBonusPackEncodedAnswer() == encoded)) ? true : false);
		
		// Must run last, because the unlock and xp calculation reads the challenge counts and
		// purchase flag loaded above.
		UpdateUnlockedGrindsAndTricksAndXP();
	}
	
	/// <summary>
	/// Writes only the masks flagged as changed, under keys built from the current difficulty and
	/// realVisibilityMaskMapId. It then clears the flags and flushes the store. Any caller about to
	/// change the map id or difficulty must flush first, or pending bits land under the wrong key.
	/// The health mask has no flag and is never written.
	/// </summary>
	public static void Flush()
	{
		if (realTicketPieceVisibilityMaskIsChanged)
			HashPrefs.SetString(PrefStringTicketMask(gameDifficulty, realVisibilityMaskMapId), GetRealItemVisibilityMaskAsString(COLLECTABLE_PIECE.TICKET));
		if (realStarPieceVisibilityMaskIsChanged)
			HashPrefs.SetString(PrefStringStarMask(gameDifficulty, realVisibilityMaskMapId), GetRealItemVisibilityMaskAsString(COLLECTABLE_PIECE.STAR));
		// The easy and normal challenge masks use the same key. When both are flagged, the normal
		// mask is written second, and its value is the one that stays.
		if (realEasyChallengePieceVisibilityMaskIsChanged)
			HashPrefs.SetString(PrefStringChallengeMask(gameDifficulty, realVisibilityMaskMapId), GetRealItemVisibilityMaskAsString(COLLECTABLE_PIECE.EASY_CHALLENGE));
		if (realNormalChallengePieceVisibilityMaskIsChanged)
			HashPrefs.SetString(PrefStringChallengeMask(gameDifficulty, realVisibilityMaskMapId), GetRealItemVisibilityMaskAsString(COLLECTABLE_PIECE.NORMAL_CHALLENGE));

		realTicketPieceVisibilityMaskIsChanged = false;
		realStarPieceVisibilityMaskIsChanged = false;
		realEasyChallengePieceVisibilityMaskIsChanged = false;
		realNormalChallengePieceVisibilityMaskIsChanged = false;
		
		HashPrefs.Flush();
	}
	
	/// <summary>
	/// The static state outlives this component. Flushing here saves pending collectables before
	/// the object goes away.
	/// </summary>
	public void OnDestroy()
	{
		Flush();
		guiManager = null;
	}
	
	public void OnApplicationQuit()
	{
		Flush();
	}
	
	/// <summary>
	/// STORY is both the starting mode and the fallback used when the "GMode" key is absent.
	/// </summary>
	private static GAME_MODE gameMode = GAME_MODE.STORY;
	
	private static MAP_ID selectedMap = MAP_ID.BEACH;
	private static MAP_ID selectedMap_default = MAP_ID.BEACH;
	
	private static GAME_DIFFICULTY gameDifficulty = GAME_DIFFICULTY.NORMAL;
	private static GAME_DIFFICULTY gameDifficulty_default = GAME_DIFFICULTY.NORMAL;
	
	/// <summary>
	/// Keys combine a prefix, the difficulty letter, the map's enum name and a slot. For example,
	/// (EASY, BEACH, 2) gives "CScr-E-BEACH-2".
	/// </summary>
	public static string PrefStringCompetitionScore(GAME_DIFFICULTY difficulty, MAP_ID mapId, int i)
	{
		return string.Format("CScr-{0}-{1}-{2}", DifficultyToShortString(difficulty), mapId.ToString(), i);
	}
	public static string PrefStringTimedScore(GAME_DIFFICULTY difficulty, MAP_ID mapId, int i)
	{
		return string.Format("TScr-{0}-{1}-{2}", DifficultyToShortString(difficulty), mapId.ToString(), i);
	}
	public static string PrefStringAchievementComplete(ACHIEVEMENT achievement)
	{
		return string.Format("Ach-{0}", achievement);
	}
	private static string PrefStringTicketMask(GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		return string.Format("MTkt-{0}-{1}", DifficultyToShortString(difficulty), mapId.ToString());
	}
	private static string PrefStringStarMask(GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		return string.Format("MStr-{0}-{1}", DifficultyToShortString(difficulty), mapId.ToString());
	}
	private static string PrefStringChallengeMask(GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		return string.Format("MClg-{0}-{1}", DifficultyToShortString(difficulty), mapId.ToString());
	}
	private static string PrefStringNumCollectedTickets(GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		return string.Format("NTkt-{0}-{1}", DifficultyToShortString(difficulty), mapId.ToString());
	}
	private static string PrefStringNumCollectedStars(GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		return string.Format("NStr-{0}-{1}", DifficultyToShortString(difficulty), mapId.ToString());
	}
	private static string PrefStringNumCompletedChallenges(GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		return string.Format("NClg-{0}-{1}", DifficultyToShortString(difficulty), mapId.ToString());
	}
	private static string PrefStringSelectedMap(GAME_DIFFICULTY difficulty)
	{
		return string.Format("Map-{0}", DifficultyToShortString(difficulty));
	}
	private static string PrefStringCompetitionWon(GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		return string.Format("CWon-{0}-{1}", DifficultyToShortString(difficulty), mapId.ToString());
	}
	private static string PrefStringCompetitionPlacing(GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		return string.Format("CPlc-{0}-{1}", DifficultyToShortString(difficulty), mapId.ToString());
	}
	private static string PrefStringStoryComplete(GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		return string.Format("SWon-{0}-{1}", DifficultyToShortString(difficulty), mapId.ToString());
	}
	private static string PrefStringStoryObjectiveComplete(GAME_DIFFICULTY difficulty, MAP_ID mapId, OBJECTIVE_TYPE type)
	{
		return string.Format("Obj-{0}-{1}-{2}", DifficultyToShortString(difficulty), mapId.ToString(), type.ToString());
	}
	
	/// <summary>
	/// Every difficulty except EASY, NULL included, maps to shortStringDifficultyNormal. So only
	/// two key sets exist per map.
	/// </summary>
	private static string shortStringDifficultyNormal = "H";
	private static string shortStringDifficultyEasy = "E";
	private static string DifficultyToShortString(GAME_DIFFICULTY difficulty)
	{
		return (difficulty == GAME_DIFFICULTY.EASY ? shortStringDifficultyEasy : shortStringDifficultyNormal);
	}
	
	/// <summary>
	/// Kept as 1 for on and 0 for off. GetSoundState treats only 1 as on, and the default is 1.
	/// </summary>
	private static int soundState;
	private static int soundState_default = 1;

	/// <summary>
	/// Filled from the store, with menuMusicState_default as the fallback. ResetDefaults writes
	/// that default back.
	/// </summary>
	private static MUSIC_OPTION menuMusicState;
	private static MUSIC_OPTION menuMusicState_default = MUSIC_OPTION.ON;

	/// <summary>
	/// The cheat, skin, blood and help settings are stored as ints, where 1 means on. Their getters
	/// compare against 1.
	/// </summary>
	private static int useSkillCheat = 0;
	
	private static int useTrickCheat = 0;
	
	private static int useNinjaSkin = 0;
	
	private static int useBlood = 1;
	
	private static int showExtraHelp = 1;
	
	private static bool didPurchaseBonusPack = false;
	
	/// <summary>
	/// Per-map caches of the stored counts, indexed by (int)MAP_ID. Setters update the cache and
	/// the store together; getters read only the cache.
	/// </summary>
	private static int[] numCollectedTicketTokens;
	private static int[] numCollectedStars;
	private static int[] numCollectedChallenges;
	/// <summary>
	/// Lengths are in bytes, with eight item bits per byte. The star mask therefore covers ids
	/// 0–63, and the other masks cover ids 0–7.
	/// </summary>
	private static int starPieceVisibilityMaskLength = 8;
	private static int healthPieceVisibilityMaskLength = 1;
	private static int ticketPieceVisibilityMaskLength = 1;
	private static int easyChallengePieceVisibilityMaskLength = 1;
	private static int normalChallengePieceVisibilityMaskLength = 1;
	/// <summary>
	/// Fallback strings passed to Convert.FromBase64String when a map has no stored mask, or when
	/// the stored one fails to decode.
	/// </summary>
	private static string starPieceVisibilityMaskDefault = "//////////8=";
	private static string ticketPieceVisibilityMaskDefault = "/w==";
	private static string easyChallengePieceVisibilityMaskDefault = "/w==";
	private static string normalChallengePieceVisibilityMaskDefault = "/w==";
	
	/// <summary>
	/// Keys in the store for settings that are not per map. The per-map keys are built by the
	/// PrefString methods above.
	/// </summary>
	private static string prefStringGameMode = "GMode";
	private static string prefStringGameDifficulty = "GDif";
	private static string prefStringGooglePlayLogin = "GPlay";
	private static string prefStringSoundFx = "SFX";
	private static string prefStringMenuMusic = "Music";
	private static string prefStringGRPlaybackMode = "GRPlaybackMode";
	private static string prefStringShowExtraHelp = "ShowExtraHelp";
	private static string prefStringUseNinjaSkin = "Ninja";
	private static string prefStringUseSkillCheat = "SkillCheat";
	private static string prefStringUseTrickCheat = "TrickCheat";
	private static string prefStringShowEndingSequence = "ShowEnding";
	private static string prefStringPlayerControlsType = "playerControlsType";
	private static string prefStringControllerHardware = "controllerHardware";
	private static string prefStringAccelerometerAxis = "accelerometerAxis";
	private static string prefStringUseBlood = "useBlood";
	private static string prefStringHasConfiguredDifficulty = "hasConfiguredDif";
	private static string prefStringPurchaseBonusPack = "iapBP";
	
	/// <summary>
	/// "{0:0%}" prints a fraction as a whole percent. For example, xp 0.35 gives "35%\nRookie".
	/// </summary>
	private static string stringFormatSkillUpgradeMessage = "{0:0%}\n{1}";
	/// <summary>
	/// Tallies read "collected/total", such as "3/5", using the counts after the increment.
	/// </summary>
	private static string stringFormatChallengeCompletedTallyMessage = "{0}/{1}";
	private static string stringFormatTicketCollectedTallyMessage = "{0}/{1}";
	private static string stringFormatStarCollectedTallyMessage = "{0}/{1}";
	
	/// <summary>
	/// Fixed-slot arrays. An unlocked entry sits at its slot and the other slots hold NONE. The
	/// numUnlocked counts hold how many were found in the last update, and the nextChosen fields
	/// are round-robin cursors into the arrays.
	/// </summary>
	private static BIKE_TRICK[] unlockedGrinds;
	private static int numUnlockedGrinds = 0;
	private static BIKE_TRICK[] unlockedTricks;
	private static int numUnlockedTricks = 0;
	private static int nextChosenTrick = 0;
	private static int nextChosenGrind = 0;
	
	private static string fullVersionString = string.Empty;
	private static string liteVersionString = string.Empty;	
	private static bool isFullVer = false;
	
	/// <summary>
	/// Skill level in the range 0 to 1, recomputed from challenge totals by
	/// UpdateUnlockedGrindsAndTricksAndXP.
	/// </summary>
	private static float xp = 0f;
	
	private static GOOGLE_PLAY_LOGIN googlePlayLogin;
	
	private static PLAYER_CONTROLS_TYPE playerControlsType;
	private static CONTROLLER_HARDWARE controllerHardware;
	private static ACCELEROMETER_AXIS accelerometerAxis;

	/// <summary>
	/// The ghost-run masks come from playback strings. Each Base64 cache holds the last string
	/// decoded for its piece, so an identical string is not decoded or refreshed again.
	/// </summary>
	private static bool useGhostRunItemVisibilityMasks = false;
	private static byte[] ghostrunHealthPieceVisibilityMask;
	private static byte[] ghostrunTicketPieceVisibilityMask;
	private static byte[] ghostrunStarPieceVisibilityMask;
	private static byte[] ghostrunEasyChallengePieceVisibilityMask;
	private static byte[] ghostrunNormalChallengePieceVisibilityMask;
	private static string ghostrunHealthPieceVisibilityMaskBase64;
	private static string ghostrunTicketPieceVisibilityMaskBase64;
	private static string ghostrunStarPieceVisibilityMaskBase64;
	private static string ghostrunEasyChallengePieceVisibilityMaskBase64;
	private static string ghostrunNormalChallengePieceVisibilityMaskBase64;
	
	/// <summary>
	/// Masks for the map in realVisibilityMaskMapId. A set bit means the item is still there to
	/// collect.
	/// </summary>
	private static byte[] realHealthPieceVisibilityMask;
	private static byte[] realTicketPieceVisibilityMask;
	private static byte[] realStarPieceVisibilityMask;
	private static byte[] realEasyChallengePieceVisibilityMask;
	private static byte[] realNormalChallengePieceVisibilityMask;
	
	/// <summary>
	/// The map whose masks are loaded; it is part of the key Flush writes to. Each IsChanged flag
	/// tells Flush to write that mask.
	/// </summary>
	private static MAP_ID realVisibilityMaskMapId = MAP_ID.NONE;
	private static bool realTicketPieceVisibilityMaskIsChanged = false;
	private static bool realStarPieceVisibilityMaskIsChanged = false;
	private static bool realEasyChallengePieceVisibilityMaskIsChanged = false;
	private static bool realNormalChallengePieceVisibilityMaskIsChanged = false;
	
	private static GAME_MODE ghostrunPlaybackGameMode;
	
	public static bool hasShownButtonRef = false;
	
	private static string emptyString = string.Empty;
	
	/// <summary>
	/// Reads the store on every call rather than a cache. Only a stored 1 counts as true.
	/// </summary>
	public static bool GetShowEndingSequence()
	{
		return (HashPrefs.GetInt(prefStringShowEndingSequence, 0) == 1);
	}
	public static void SetShowEndingSequence(bool v)
	{
		HashPrefs.SetInt(prefStringShowEndingSequence, (v ? 1 : 0));
	}
	
	/// <summary>
	/// Reads the store on every call. Only a stored 1 counts as true; a missing key gives false.
	/// </summary>
	public static bool HasConfiguredDifficulty()
	{
		return (HashPrefs.GetInt(prefStringHasConfiguredDifficulty, 0) == 1);
	}
	static void SetHasConfiguredDifficulty(bool v)
	{
		HashPrefs.SetInt(prefStringHasConfiguredDifficulty, (v ? 1 : 0));
	}
	
	/// <summary>
	/// Marks difficulty as configured, stores the new value, then reloads all per-difficulty data.
	/// If a debug difficulty override is set, the reload replaces the value passed in with the
	/// override.
	/// </summary>
	public static void SetGameDifficulty(GAME_DIFFICULTY v)
	{
		SetHasConfiguredDifficulty(true);
		gameDifficulty = v;
		HashPrefs.SetInt(prefStringGameDifficulty, ((int)gameDifficulty));
		UpdateMemoryFromPlayerPrefs();
	}
	
	/// <summary>
	/// BUTTONS and SLIDING also need an accelerometer axis before they count as configured. STICK
	/// alone is enough, while NONE and any other type are not. It uses GetPlayerControlsType, so a
	/// debug override counts here.
	/// </summary>
	public static bool HasConfiguredControls()
	{
		switch (GetPlayerControlsType())
		{
		case PLAYER_CONTROLS_TYPE.NONE:
			return false;
		case PLAYER_CONTROLS_TYPE.BUTTONS:
			return (GetAccelerometerAxis() != ACCELEROMETER_AXIS.NONE);
		case PLAYER_CONTROLS_TYPE.SLIDING:
			return (GetAccelerometerAxis() != ACCELEROMETER_AXIS.NONE);
		case PLAYER_CONTROLS_TYPE.STICK:
			return true;
		default:
			return false;
		}
	}
	
	/// <summary>
	/// Resets only the sound and music keys, then reloads so that the cached values match.
	/// </summary>
	public static void ResetDefaults()
	{
		HashPrefs.SetInt(prefStringSoundFx, soundState_default);
		HashPrefs.SetInt(prefStringMenuMusic, ((int)menuMusicState_default));
		
		UpdateMemoryFromPlayerPrefs();
	}
	
	/// <summary>
	/// Lite builds get full skill. Full builds scale skill by the total of completed challenges, so
	/// 7 gives 0.35 and 25 clamps to 1. Each unlocked trick or grind is written into a fixed slot
	/// and counted; slot order, not check order, is what ChooseUnlockedTrick cycles through and
	/// CollectCollectable relies on.
	/// </summary>
	private static void UpdateUnlockedGrindsAndTricksAndXP()
	{
		// cap to 20 challenges total
		if (!IsFullVersion())
			xp = 1.0f;
		else
			xp = Mathf.Clamp01( ((float)GetNumCompletedChallengesTotal()) / 20.0f );
		
		//unlockedTricks
		numUnlockedTricks = 0;
		// The trick slots follow the order of the unlock thresholds: TABLETOP 0, CANCAN 1, BARSPIN
		// 2, NOHANDER 3, SUPERMANSEATGRAB 4, DECADE 5, TAILWHIP 6, THREESIXTY 7. So after n
		// unlocks, slot n−1 holds the newest trick.
		if (IsTrickUnlocked(BIKE_TRICK.TAILWHIP))
		{
			unlockedTricks[6] = BIKE_TRICK.TAILWHIP;
			numUnlockedTricks++;
		}
		if (IsTrickUnlocked(BIKE_TRICK.SUPERMANSEATGRAB))
		{
			unlockedTricks[4] = BIKE_TRICK.SUPERMANSEATGRAB;
			numUnlockedTricks++;
		}
		if (IsTrickUnlocked(BIKE_TRICK.THREESIXTY))
		{
			unlockedTricks[7] = BIKE_TRICK.THREESIXTY;
			numUnlockedTricks++;
		}
		if (IsTrickUnlocked(BIKE_TRICK.TABLETOP))
		{
			unlockedTricks[0] = BIKE_TRICK.TABLETOP;
			numUnlockedTricks++;
		}
		if (IsTrickUnlocked(BIKE_TRICK.BARSPIN))
		{
			unlockedTricks[2] = BIKE_TRICK.BARSPIN;
			numUnlockedTricks++;
		}
		if (IsTrickUnlocked(BIKE_TRICK.CANCAN))
		{
			unlockedTricks[1] = BIKE_TRICK.CANCAN;
			numUnlockedTricks++;
		}
		if (IsTrickUnlocked(BIKE_TRICK.NOHANDER))
		{
			unlockedTricks[3] = BIKE_TRICK.NOHANDER;
			numUnlockedTricks++;
		}
		if (IsTrickUnlocked(BIKE_TRICK.DECADE))
		{
			unlockedTricks[5] = BIKE_TRICK.DECADE;
			numUnlockedTricks++;
		}
		
		//unlockedGrinds
		numUnlockedGrinds = 0;
		// The grind slots follow their thresholds in the same way: FIFTYFIFTYGRIND 0 at 3
		// challenges, FEEBLEGRIND 1 at 7, SMITHGRIND 2 at 12, RAILRIDE 3 at 17.
		if (IsTrickUnlocked(BIKE_TRICK.FIFTYFIFTYGRIND))
		{
			unlockedGrinds[0] = BIKE_TRICK.FIFTYFIFTYGRIND;
			numUnlockedGrinds++;
		}
		if (IsTrickUnlocked(BIKE_TRICK.SMITHGRIND))
		{
			unlockedGrinds[2] = BIKE_TRICK.SMITHGRIND;
			numUnlockedGrinds++;
		}
		if (IsTrickUnlocked(BIKE_TRICK.FEEBLEGRIND))
		{
			unlockedGrinds[1] = BIKE_TRICK.FEEBLEGRIND;
			numUnlockedGrinds++;
		}
		if (IsTrickUnlocked(BIKE_TRICK.RAILRIDE))
		{
			unlockedGrinds[3] = BIKE_TRICK.RAILRIDE;
			numUnlockedGrinds++;
		}
	}
	
	// =====================================================
	// personalization accessors
	public static bool IsTrickUnlocked(BIKE_TRICK_FAMILY trickFamily)
	{
		//$debug
		if (dbgFullTricks)
			return true;
		
		// In a full build, the trick cheat unlocks every family. Otherwise each family opens at a
		// challenge total. For example, at 7 challenges TABLETOP, FIFTYFIFTYGRIND, CANCAN, BARSPIN
		// and FEEBLEGRIND are open, which is 3 tricks and 2 grinds.
		if (IsFullVersion())
		{
			if (GetUseTrickCheat())
				return true;
			
			switch (trickFamily)
			{
			case BIKE_TRICK_FAMILY.TABLETOP:
				return (GetNumCompletedChallengesTotal() >= 2);
			case BIKE_TRICK_FAMILY.FIFTYFIFTYGRIND:
				return (GetNumCompletedChallengesTotal() >= 3);
			case BIKE_TRICK_FAMILY.NOHANDER:
				return (GetNumCompletedChallengesTotal() >= 8);
			case BIKE_TRICK_FAMILY.SMITHGRIND:
				return (GetNumCompletedChallengesTotal() >= 12);
			case BIKE_TRICK_FAMILY.CANCAN:
				return (GetNumCompletedChallengesTotal() >= 4);
			case BIKE_TRICK_FAMILY.FEEBLEGRIND:
				return (GetNumCompletedChallengesTotal() >= 7);
			case BIKE_TRICK_FAMILY.BARSPIN:
				return (GetNumCompletedChallengesTotal() >= 6);
			case BIKE_TRICK_FAMILY.RAILRIDE:
				return (GetNumCompletedChallengesTotal() >= 17);
			case BIKE_TRICK_FAMILY.SUPERMANSEATGRAB:
				return (GetNumCompletedChallengesTotal() >= 11);
			case BIKE_TRICK_FAMILY.THREESIXTY:
				return (GetNumCompletedChallengesTotal() >= 18);
			case BIKE_TRICK_FAMILY.TAILWHIP:
				return (GetNumCompletedChallengesTotal() >= 16);
			case BIKE_TRICK_FAMILY.DECADE:
				return (GetNumCompletedChallengesTotal() >= 13);
			// Families with no threshold listed are always unlocked in a full build.
			default:
				return true;
			}
		}
		else
		{
			// Lite builds ignore challenge totals and the cheat, and leave the decision to
			// Constants.
			return Constants.IsTrickUnlockedInLiteVersion(trickFamily);
		}
	}
	
	/// <summary>
	/// Maps a single trick to its family through BikeTrick.GetBikeTrickFamily and applies the
	/// family rules.
	/// </summary>
	public static bool IsTrickUnlocked(BIKE_TRICK trick)
	{
		//$debug
		if (dbgFullTricks)
			return true;
		
		return IsTrickUnlocked(BikeTrick.GetBikeTrickFamily(trick));
	}
	
	/// <summary>
	/// AIRTRICK and GRINDTRICK use the counts from the last UpdateUnlockedGrindsAndTricksAndXP, so
	/// they lag until that runs. GROUNDTRICK depends only on auto-balance being off in GameMasterX.
	/// </summary>
	public static bool IsTrickUnlocked(BIKE_TRICK_TYPE trickType)
	{
		//$debug
		if (dbgFullTricks)
			return true;
		
		if (GetUseTrickCheat())
			return true;
		
		switch (trickType)
		{
		case BIKE_TRICK_TYPE.AIRTRICK:
			return (numUnlockedTricks > 0);
		case BIKE_TRICK_TYPE.GRINDTRICK:
			return (numUnlockedGrinds > 0);
		case BIKE_TRICK_TYPE.GROUNDTRICK:
			return !GameMasterX.Instance().GetUseAutoBalance();
		default:
			return false;
		}
	}

	/// <summary>
	/// The jump, balance and pedal getters share one rule: a debug switch or the skill cheat gives
	/// 1, and otherwise they return the shared xp.
	/// </summary>
	public static float GetJumpSkill()
	{
		//$debug
		if (dbgFullSkills)
			return 1.0f;
		
		if (GetUseSkillCheat())
		{
			return 1f;
		}
		else
		{
			return xp;
		}
	}
	public static float GetBalanceSkill()
	{
		//$debug
		if (dbgFullSkills)
			return 1.0f;
		
		if (GetUseSkillCheat())
		{
			return 1f;
		}
		else
		{
			return xp;
		}
	}
	public static float GetPedalSkill()
	{
		//$debug
		if (dbgFullSkills)
			return 1.0f;
		
		if (GetUseSkillCheat())
		{
			return 1f;
		}
		else
		{
			return xp;
		}
	}
	
	/// <summary>
	/// Only a stored 1 means on. The setter normalizes its input to 0 or 1 before storing.
	/// </summary>
	public static bool GetShowExtraHelp() { return (showExtraHelp == 1); }
	public static void SetShowExtraHelp(bool v)
	{
		showExtraHelp = (v ? 1 : 0);
		HashPrefs.SetInt(prefStringShowExtraHelp, showExtraHelp);
	}
	
	public static bool GetUseBlood() { return (useBlood == 1); }
	public static void SetUseBlood(bool v)
	{
		useBlood = (v ? 1 : 0);
		HashPrefs.SetInt(prefStringUseBlood, useBlood);
	}
	
	/// <summary>
	/// Stores only the raw choice. GetUseNinjaSkin also requires a full build and the bonus pack,
	/// so the stored 1 has no effect until both hold.
	/// </summary>
	public static void SetUseNinjaSkin(bool v)
	{
		useNinjaSkin = ((v ? true : false) ? 1 : 0);
		HashPrefs.SetInt(prefStringUseNinjaSkin, useNinjaSkin);
	}
	
	public static void SetUseSkillCheat(bool v)
	{
		useSkillCheat = ((v ? true : false) ? 1 : 0);
		HashPrefs.SetInt(prefStringUseSkillCheat, useSkillCheat);
	}
	
	/// <summary>
	/// Unlike the skill cheat, this one changes unlock results at once, so the unlock arrays and
	/// counts are rebuilt right away.
	/// </summary>
	public static void SetUseTrickCheat(bool v)
	{
		useTrickCheat = ((v ? true : false) ? 1 : 0);
		HashPrefs.SetInt(prefStringUseTrickCheat, useTrickCheat);
		UpdateUnlockedGrindsAndTricksAndXP();
	}
	
	/// <summary>
	/// All three cosmetic and cheat getters need a full build and the bonus pack on top of the
	/// stored flag.
	/// </summary>
	public static bool GetUseNinjaSkin()
	{
		return IsFullVersion() && GetDidPurchaseBonusPack() && (useNinjaSkin == 1);
	}
	public static bool GetUseSkillCheat()
	{
		return IsFullVersion() && GetDidPurchaseBonusPack() && (useSkillCheat == 1);
	}
	public static bool GetUseTrickCheat()
	{
		return IsFullVersion() && GetDidPurchaseBonusPack() && (useTrickCheat == 1);
	}
	
	/// <summary>
	/// Stores the encoded answer on purchase or an empty string on revoke, which
	/// UpdateMemoryFromPlayerPrefs reads back as true or false. Flush also saves any pending
	/// collectable masks.
	/// </summary>
	public static void SetDidPurchaseBonusPack(bool v)
	{
		didPurchaseBonusPack = v;
		if (didPurchaseBonusPack)
		{
			HashPrefs.SetString(prefStringPurchaseBonusPack, GetPurchaseBonusPackEncodedAnswer());
		}
		else
		{
			HashPrefs.SetString(prefStringPurchaseBonusPack, string.Empty);
		}
		
		// always flush
		Flush();
	}
	public static bool GetDidPurchaseBonusPack()
	{
		// always locked in the Lite build
		if (IsFullVersion())
			return didPurchaseBonusPack;
		return false;
	}
	/// <summary>
	/// Provides the value written at purchase and compared on load, so the two sides always agree.
	/// A different value here makes earlier stored purchases read as false.
	/// </summary>
	private static string GetPurchaseBonusPackEncodedAnswer()
	{
		string preFormat = "hash";
		
		return preFormat;
	}
	
	/// <summary>
	/// For STICK the text adds the hardware mode after a space; other control types give only their
	/// enum name.
	/// </summary>
	public static string GetControlsTypeAsString()
	{
		if (GetPlayerControlsType() == PLAYER_CONTROLS_TYPE.STICK)
			return string.Format("{0} {1}", GetPlayerControlsType(), GetControllerHardwareMode());
		return GetPlayerControlsType().ToString();
	}
	/// <summary>
	/// A non-NULL debug override wins over the stored controls type.
	/// </summary>
	public static PLAYER_CONTROLS_TYPE GetPlayerControlsType()
	{
		if (dbgOverrideControl != PLAYER_CONTROLS_TYPE.NULL)
			return dbgOverrideControl;
		
		return playerControlsType;
	}
	public static void SetPlayerControlsType(PLAYER_CONTROLS_TYPE t)
	{
		playerControlsType = t;
		HashPrefs.SetInt(prefStringPlayerControlsType, ((int)playerControlsType));
	}
	
	public static CONTROLLER_HARDWARE GetControllerHardwareMode()
	{
		return controllerHardware;
	}
	public static void SetControllerHardwareMode(CONTROLLER_HARDWARE t)
	{
		controllerHardware = t;
		HashPrefs.SetInt(prefStringControllerHardware, ((int)controllerHardware));
	}
	
	public static ACCELEROMETER_AXIS GetAccelerometerAxis()
	{
		return accelerometerAxis;
	}
	public static void SetAccelerometerAxis(ACCELEROMETER_AXIS t)
	{
		accelerometerAxis = t;
		HashPrefs.SetInt(prefStringAccelerometerAxis, ((int)accelerometerAxis));
	}
	
	/// <summary>
	/// The caller supplies the full store key. A missing key gives 0.
	/// </summary>
	public static float GetGhostRunScore(string fname) { return HashPrefs.GetFloat(fname, 0f); }
	public static void SetGhostRunScore(string fname, float score) { HashPrefs.SetFloat(fname, score); }
	
	/// <summary>
	/// Like GetGameMode, except that STORY on the BMXGAMES map is reported as COMPETITION. For
	/// example, a full build with mode STORY and map BMXGAMES gets COMPETITION here, but STORY from
	/// GetGameMode.
	/// </summary>
	public static GAME_MODE GetSmartGameMode()
	{
		if (dbgDoOverrideGameMode != GAME_MODE.NULL)
			return dbgDoOverrideGameMode;
		
		// Lite builds run every mode except PLAYBACK as TIMED.
		if (!(IsFullVersion()) && (gameMode != GAME_MODE.PLAYBACK))
		{
			return GAME_MODE.TIMED;
		}
		if (((gameMode == GAME_MODE.STORY) && (GetSelectedMapId() == MAP_ID.BMXGAMES)))
		{
			return GAME_MODE.COMPETITION;
		}
		
		return gameMode;
	}
	
	public static GAME_MODE GetGameMode()
	{
		if (dbgDoOverrideGameMode != GAME_MODE.NULL)
			return dbgDoOverrideGameMode;
		
		if (!(IsFullVersion()) && (gameMode != GAME_MODE.PLAYBACK))
		{
			return GAME_MODE.TIMED;
		}
		return gameMode;
	}
	
	/// <summary>
	/// For PLAYBACK the text also names the mode being played back, such as "PLAYBACK TIMED".
	/// </summary>
	public static string GetGameModeAsString()
	{
		if (GetGameMode() == GAME_MODE.PLAYBACK)
			return string.Format("{0} {1}", GetGameMode(), GetGhostrunPlaybackGameMode());
		return GetGameMode().ToString();
	}
	
	/// <summary>
	/// Stores the raw mode. Getters still apply the override and lite rules when it is read.
	/// </summary>
	public static void SetGameMode(GAME_MODE gm)
	{
		gameMode = gm;
		HashPrefs.SetInt(prefStringGameMode, ((int)gameMode));
	}
	
	public static GAME_DIFFICULTY GetGameDifficulty() { return gameDifficulty; }
	
	/// <summary>
	/// Priority order: debug override first, then lite builds always getting SCHOOL, then the
	/// stored selection.
	/// </summary>
	public static MAP_ID GetSelectedMapId()
	{
		if (dbgDoOverrideMap != MAP_ID.NONE)
			return dbgDoOverrideMap;
		
		if (!(IsFullVersion()))
		{
			return MAP_ID.SCHOOL;
		}
		return selectedMap;
	}
	/// <summary>
	/// Stored under the current difficulty's key, so the other difficulty keeps its own selection.
	/// </summary>
	public static void SetSelectedMap(MAP_ID i) { selectedMap = i; HashPrefs.SetInt(PrefStringSelectedMap(gameDifficulty), ((int)i)); }
	
	public static GOOGLE_PLAY_LOGIN GetGooglePlayLoginSetting() { return googlePlayLogin; }
	public static void SetGooglePlayLoginSetting(GOOGLE_PLAY_LOGIN v) { googlePlayLogin = v; HashPrefs.SetInt(prefStringGooglePlayLogin, ((int)v)); }
	
	public static MUSIC_OPTION GetMenuMusicState()
	{
		return menuMusicState;
	}
	public static void SetMenuMusicState(MUSIC_OPTION mo)
	{
		menuMusicState = mo;
		HashPrefs.SetInt(prefStringMenuMusic, ((int)mo));
	}
	
	public static bool GetSoundState()
	{
		return (soundState == 1);
	}
	public static void SetSoundState(bool on) { soundState = (on ? 1 : 0); HashPrefs.SetInt(prefStringSoundFx, soundState); }
	
	/// <summary>
	/// A non-NULL debug override wins over the stored playback mode.
	/// </summary>
	public static GAME_MODE GetGhostrunPlaybackGameMode() { return (dbgDoOverridePlaybackMode == GAME_MODE.NULL ? ghostrunPlaybackGameMode : dbgDoOverridePlaybackMode); }
	public static void SetGhostrunPlaybackGameMode(GAME_MODE v)
	{
		ghostrunPlaybackGameMode = v;
		HashPrefs.SetInt(prefStringGRPlaybackMode, ((int)ghostrunPlaybackGameMode));
	}
	
	/// <summary>
	/// Steps the cursor past NONE slots and wraps at the end. For example, with slots [TABLETOP,
	/// NONE, BARSPIN, NONE…] and cursor 1, it skips slot 1, returns BARSPIN and leaves the cursor
	/// at 3. The count check is relied on to mean that at least one slot is filled.
	/// </summary>
	public static BIKE_TRICK ChooseUnlockedTrick()
	{
		if (numUnlockedTricks > 0)
		{
			// Each unlocked one sits in its own fixed slot, so the empty slots are stepped over.
			do
			{
				if (nextChosenTrick >= unlockedTricks.Length)
				{
					nextChosenTrick = 0;
				}
			}
			while (unlockedTricks[nextChosenTrick++] == BIKE_TRICK.NONE);
			return unlockedTricks[nextChosenTrick - 1];
		}
		return BIKE_TRICK.NONE;
	}
	/// <summary>
	/// Works the same way as ChooseUnlockedTrick, over the four grind slots and their own cursor.
	/// </summary>
	public static BIKE_TRICK ChooseUnlockedGrind()
	{
		if (numUnlockedGrinds > 0)
		{
			// Each unlocked one sits in its own fixed slot, so the empty slots are stepped over.
			do
			{
				if (nextChosenGrind >= unlockedGrinds.Length)
				{
					nextChosenGrind = 0;
				}
			}
			while (unlockedGrinds[nextChosenGrind++] == BIKE_TRICK.NONE);
			return unlockedGrinds[nextChosenGrind - 1];
		}
		return BIKE_TRICK.NONE;
	}
	
	public static int GetNumUnlockedTricks()
	{
		return numUnlockedTricks;
	}
	public static int GetNumUnlockedGrinds()
	{
		return numUnlockedGrinds;
	}
	
	/// <summary>
	/// Clears the cached strings so that the next SetGhostRunItemVisibilityMaskFromString call
	/// decodes and refreshes even if its string matches the last one.
	/// </summary>
	public static void SetUseGhostRunItemVisibilityMasks(bool v)
	{
		ghostrunHealthPieceVisibilityMaskBase64 = emptyString;
		ghostrunTicketPieceVisibilityMaskBase64 = emptyString;
		ghostrunStarPieceVisibilityMaskBase64 = emptyString;
		ghostrunEasyChallengePieceVisibilityMaskBase64 = emptyString;
		ghostrunNormalChallengePieceVisibilityMaskBase64 = emptyString;
		useGhostRunItemVisibilityMasks = v;
	}
	public static bool GetUseGhostRunItemVisibilityMasks()
	{
		return useGhostRunItemVisibilityMasks;
	}
	
	/// <summary>
	/// Flushes first so that pending bits are saved under the previous map's key, then switches
	/// maps and clears the flags. Health is not stored and is reset to all bits set, or to zero
	/// when disabled. Enabled pieces decode the stored string, falling back to the default when the
	/// key is missing or the decode throws. Disabled pieces are zeroed.
	/// </summary>
	public static void InitRealItemVisibilityMasks(MAP_ID mapId)
	{
		Flush();
		
		realVisibilityMaskMapId = mapId;
		
		realTicketPieceVisibilityMaskIsChanged = false;
		realStarPieceVisibilityMaskIsChanged = false;
		realEasyChallengePieceVisibilityMaskIsChanged = false;
		realNormalChallengePieceVisibilityMaskIsChanged = false;
		
		if (GameMasterX.Instance().IsCollectablePiecesEnabled(COLLECTABLE_PIECE.HEALTH))
		{
			for (int i = 0; i < healthPieceVisibilityMaskLength; i++)
				realHealthPieceVisibilityMask[i] = 0xFF;
		}
		else
		{
			for (int i = 0; i < healthPieceVisibilityMaskLength; i++)
				realHealthPieceVisibilityMask[i] = 0x00;
		}
		if (GameMasterX.Instance().IsCollectablePiecesEnabled(COLLECTABLE_PIECE.TICKET))
		{
			try
			{
				// Convert.FromBase64String returns a new array, so this replaces the preallocated
				// one. Its length comes from the decoded string.
				realTicketPieceVisibilityMask = Convert.FromBase64String(HashPrefs.GetString(PrefStringTicketMask(gameDifficulty, mapId), ticketPieceVisibilityMaskDefault));
			}
			catch (Exception)
			{
				realTicketPieceVisibilityMask = Convert.FromBase64String(ticketPieceVisibilityMaskDefault);
			}
		}
		else
		{
			for (int i = 0; i < ticketPieceVisibilityMaskLength; i++)
				realTicketPieceVisibilityMask[i] = 0x00;
		}
		if (GameMasterX.Instance().IsCollectablePiecesEnabled(COLLECTABLE_PIECE.STAR))
		{
			try
			{
				realStarPieceVisibilityMask = Convert.FromBase64String(HashPrefs.GetString(PrefStringStarMask(gameDifficulty, mapId), starPieceVisibilityMaskDefault));
			}
			catch (Exception)
			{
				realStarPieceVisibilityMask = Convert.FromBase64String(starPieceVisibilityMaskDefault);
			}
		}
		else
		{
			for (int i = 0; i < starPieceVisibilityMaskLength; i++)
				realStarPieceVisibilityMask[i] = 0x00;
		}
		if (GameMasterX.Instance().IsCollectablePiecesEnabled(COLLECTABLE_PIECE.EASY_CHALLENGE))
		{
			try
			{
				realEasyChallengePieceVisibilityMask = Convert.FromBase64String(HashPrefs.GetString(PrefStringChallengeMask(gameDifficulty, mapId), easyChallengePieceVisibilityMaskDefault));
			}
			catch (Exception)
			{
				realEasyChallengePieceVisibilityMask = Convert.FromBase64String(easyChallengePieceVisibilityMaskDefault);
			}
		}
		else
		{
			for (int i = 0; i < easyChallengePieceVisibilityMaskLength; i++)
				realEasyChallengePieceVisibilityMask[i] = 0x00;
		}
		if (GameMasterX.Instance().IsCollectablePiecesEnabled(COLLECTABLE_PIECE.NORMAL_CHALLENGE))
		{
			try
			{
				// Reads the same key as the easy challenge mask, since both use
				// PrefStringChallengeMask.
				realNormalChallengePieceVisibilityMask = Convert.FromBase64String(HashPrefs.GetString(PrefStringChallengeMask(gameDifficulty, mapId), normalChallengePieceVisibilityMaskDefault));
			}
			catch (Exception)
			{
				realNormalChallengePieceVisibilityMask = Convert.FromBase64String(normalChallengePieceVisibilityMaskDefault);
			}
		}
		else
		{
			for (int i = 0; i < normalChallengePieceVisibilityMaskLength; i++)
				realNormalChallengePieceVisibilityMask[i] = 0x00;
		}
	}
	/// <summary>
	/// Decodes only when the string differs from the cached one. It then updates the cache and has
	/// GameMasterX refresh that piece type, with or without effects. An invalid string throws from
	/// Convert.FromBase64String before the cache changes, and unknown types are ignored.
	/// </summary>
	public static void SetGhostRunItemVisibilityMaskFromString(COLLECTABLE_PIECE type, string base64str, bool withEffects)
	{
		switch (type)
		{
		case COLLECTABLE_PIECE.HEALTH:
			if (ghostrunHealthPieceVisibilityMaskBase64 != base64str)
			{
				ghostrunHealthPieceVisibilityMask = Convert.FromBase64String(base64str);
				ghostrunHealthPieceVisibilityMaskBase64 = base64str;
				GameMasterX.Instance().RefreshVisibleCollectables(type, withEffects);
			}
			break;
		case COLLECTABLE_PIECE.TICKET:
			if (ghostrunTicketPieceVisibilityMaskBase64 != base64str)
			{
				ghostrunTicketPieceVisibilityMask = Convert.FromBase64String(base64str);
				ghostrunTicketPieceVisibilityMaskBase64 = base64str;
				GameMasterX.Instance().RefreshVisibleCollectables(type, withEffects);
			}
			break;
		case COLLECTABLE_PIECE.STAR:
			if (ghostrunStarPieceVisibilityMaskBase64 != base64str)
			{
				ghostrunStarPieceVisibilityMask = Convert.FromBase64String(base64str);
				ghostrunStarPieceVisibilityMaskBase64 = base64str;
				GameMasterX.Instance().RefreshVisibleCollectables(type, withEffects);
			}
			break;
		case COLLECTABLE_PIECE.EASY_CHALLENGE:
			if (ghostrunEasyChallengePieceVisibilityMaskBase64 != base64str)
			{
				ghostrunEasyChallengePieceVisibilityMask = Convert.FromBase64String(base64str);
				ghostrunEasyChallengePieceVisibilityMaskBase64 = base64str;
				GameMasterX.Instance().RefreshVisibleCollectables(type, withEffects);
			}
			break;
		case COLLECTABLE_PIECE.NORMAL_CHALLENGE:
			if (ghostrunNormalChallengePieceVisibilityMaskBase64 != base64str)
			{
				ghostrunNormalChallengePieceVisibilityMask = Convert.FromBase64String(base64str);
				ghostrunNormalChallengePieceVisibilityMaskBase64 = base64str;
				GameMasterX.Instance().RefreshVisibleCollectables(type, withEffects);
			}
			break;
		}
	}
	/// <summary>
	/// Encodes the real mask for Flush to store. Types not listed give null.
	/// </summary>
	public static string GetRealItemVisibilityMaskAsString(COLLECTABLE_PIECE type)
	{
		switch (type)
		{
		case COLLECTABLE_PIECE.HEALTH:
			return Convert.ToBase64String(realHealthPieceVisibilityMask);
		case COLLECTABLE_PIECE.TICKET:
			return Convert.ToBase64String(realTicketPieceVisibilityMask);
		case COLLECTABLE_PIECE.STAR:
			return Convert.ToBase64String(realStarPieceVisibilityMask);
		case COLLECTABLE_PIECE.EASY_CHALLENGE:
			return Convert.ToBase64String(realEasyChallengePieceVisibilityMask);
		case COLLECTABLE_PIECE.NORMAL_CHALLENGE:
			return Convert.ToBase64String(realNormalChallengePieceVisibilityMask);
		default:
			return null;
		}
	}
	
	public static string GetVersionNumber()
	{
		return (isFullVer ? fullVersionString : liteVersionString);
	}
	public static bool IsFullVersion()
	{
		return isFullVer;
	}
	
	/// <summary>
	/// Temporarily loads another map's masks, tests the item, then reloads the previous map. Each
	/// reload flushes first. Without a GameMasterX instance, no swap happens, and the test runs
	/// against whatever masks are loaded.
	/// </summary>
	public static bool DbgIsItemShowable(MAP_ID mapId, COLLECTABLE_PIECE type, int id, bool allowGhostRunVisibilityMask = true)
	{
		MAP_ID lastActiveMapId = realVisibilityMaskMapId;
		
		if (GameMasterX.HasInstance())
			InitRealItemVisibilityMasks(mapId);
		
		bool showable = IsItemShowable(type, id, allowGhostRunVisibilityMask);
		
		if (GameMasterX.HasInstance())
			InitRealItemVisibilityMasks(lastActiveMapId);
		
		return showable;
	}
	
	/// <summary>
	/// CollectCollectable sets change flags on the temporary map's masks. The restoring
	/// InitRealItemVisibilityMasks flushes them under that map's key before switching back.
	/// </summary>
	public static void DbgCollectCollectable(MAP_ID mapId, COLLECTABLE_PIECE type, int id)
	{
		MAP_ID lastActiveMapId = realVisibilityMaskMapId;
		
		if (GameMasterX.HasInstance())
			InitRealItemVisibilityMasks(mapId);
		
		CollectCollectable(type, id, false);
		
		if (GameMasterX.HasInstance())
			InitRealItemVisibilityMasks(lastActiveMapId);
	}
	
	/// <summary>
	/// An id picks a byte (id/8) and a bit (id%8). For example, id 13 tests bit 5 of byte 1,
	/// mask[1] &amp; 0x20. Ghost masks are used only when both the argument and the global switch
	/// allow it. An id past the array length throws, and unknown types give false.
	/// </summary>
	public static bool IsItemShowable(COLLECTABLE_PIECE type, int id, bool allowGhostRunVisibilityMask = true)
	{
		int arrayIdx = id / 8;
		int bitIdx = id % 8;
		if (allowGhostRunVisibilityMask && GetUseGhostRunItemVisibilityMasks())
		{
			switch (type)
			{
			case COLLECTABLE_PIECE.HEALTH:
				return (ghostrunHealthPieceVisibilityMask[arrayIdx] & (1 << bitIdx)) != 0;
			case COLLECTABLE_PIECE.TICKET:
				return (ghostrunTicketPieceVisibilityMask[arrayIdx] & (1 << bitIdx)) != 0;
			case COLLECTABLE_PIECE.STAR:
				return (ghostrunStarPieceVisibilityMask[arrayIdx] & (1 << bitIdx)) != 0;
			case COLLECTABLE_PIECE.EASY_CHALLENGE:
				return (ghostrunEasyChallengePieceVisibilityMask[arrayIdx] & (1 << bitIdx)) != 0;
			case COLLECTABLE_PIECE.NORMAL_CHALLENGE:
				return (ghostrunNormalChallengePieceVisibilityMask[arrayIdx] & (1 << bitIdx)) != 0;
			}
		}
		else
		{
			switch (type)
			{
			case COLLECTABLE_PIECE.HEALTH:
				return (realHealthPieceVisibilityMask[arrayIdx] & (1 << bitIdx)) != 0;
			case COLLECTABLE_PIECE.TICKET:
				return (realTicketPieceVisibilityMask[arrayIdx] & (1 << bitIdx)) != 0;
			case COLLECTABLE_PIECE.STAR:
				return (realStarPieceVisibilityMask[arrayIdx] & (1 << bitIdx)) != 0;
			case COLLECTABLE_PIECE.EASY_CHALLENGE:
				return (realEasyChallengePieceVisibilityMask[arrayIdx] & (1 << bitIdx)) != 0;
			case COLLECTABLE_PIECE.NORMAL_CHALLENGE:
				return (realNormalChallengePieceVisibilityMask[arrayIdx] & (1 << bitIdx)) != 0;
			}
		}
		return false;
	}
	/// <summary>
	/// The showable guard makes a repeat collection of the same id a no-op, so counts are never
	/// raised twice. The guard can consult ghost masks, but the bit cleared is always in the real
	/// mask.
	/// </summary>
	public static void CollectCollectable(COLLECTABLE_PIECE type, int id, bool isCheat = false)
	{
		if (!IsItemShowable(type, id))
			return;
		
		int arrayIdx = id / 8;
		int bitIdx = id % 8;
		switch (type)
		{
		case COLLECTABLE_PIECE.HEALTH:
			// ~(1 << bitIdx) has every bit set except the target, so the AND clears only that
			// item. For bit 5, the byte mask is 0xDF. Health has no change flag and is not saved
			// by Flush.
			realHealthPieceVisibilityMask[arrayIdx] &= (byte)(~(1 << bitIdx));
			break;
		case COLLECTABLE_PIECE.TICKET:
			realTicketPieceVisibilityMask[arrayIdx] &= (byte)(~(1 << bitIdx));
			realTicketPieceVisibilityMaskIsChanged = true;
			break;
		case COLLECTABLE_PIECE.STAR:
			realStarPieceVisibilityMask[arrayIdx] &= (byte)(~(1 << bitIdx));
			realStarPieceVisibilityMaskIsChanged = true;
			break;
		case COLLECTABLE_PIECE.EASY_CHALLENGE:
			realEasyChallengePieceVisibilityMask[arrayIdx] &= (byte)(~(1 << bitIdx));
			realEasyChallengePieceVisibilityMaskIsChanged = true;
			break;
		case COLLECTABLE_PIECE.NORMAL_CHALLENGE:
			realNormalChallengePieceVisibilityMask[arrayIdx] &= (byte)(~(1 << bitIdx));
			realNormalChallengePieceVisibilityMaskIsChanged = true;
			break;
		}
		
		switch (type)
		{
		case COLLECTABLE_PIECE.TICKET:
			// Counts go to realVisibilityMaskMapId rather than a map argument, so the masks must
			// already be loaded for the intended map.
			SetNumCollectedTicketTokens(realVisibilityMaskMapId, (GetNumCollectedTicketTokens(realVisibilityMaskMapId) + 1));
			if (!isCheat)
				Announcer.instance.AnnounceTicketCollected(string.Format(stringFormatTicketCollectedTallyMessage, GetNumCollectedTicketTokens(realVisibilityMaskMapId), GameMasterX.Instance().GetMapNumTickets()));
			break;
		case COLLECTABLE_PIECE.STAR:
			SetNumCollectedStars(realVisibilityMaskMapId, (GetNumCollectedStars(realVisibilityMaskMapId) + 1));
			if (!isCheat)
				Announcer.instance.AnnounceStarCollected(string.Format(stringFormatStarCollectedTallyMessage, GetNumCollectedStars(realVisibilityMaskMapId), GameMasterX.Instance().GetMapNumStars()));
			break;
		case COLLECTABLE_PIECE.EASY_CHALLENGE:
		case COLLECTABLE_PIECE.NORMAL_CHALLENGE:
			// A snapshot is taken before SetNumCollectedChallenges, because that call recomputes
			// xp and the unlock counts; the comparisons below detect what changed.
			float prevXp = xp;
			int prevNumTricks = numUnlockedTricks;
			int prevNumGrinds = numUnlockedGrinds;
			SetNumCollectedChallenges(realVisibilityMaskMapId, (GetNumCompletedChallenges(realVisibilityMaskMapId) + 1));
			
			if (!isCheat)
				Announcer.instance.AnnounceChallengeCompleted(string.Format(stringFormatChallengeCompletedTallyMessage, GetNumCompletedChallenges(realVisibilityMaskMapId), GameMasterX.Instance().GetMapNumChallenges()));
			
			if (!GetUseTrickCheat() && !isCheat)
			{
				// Because slots follow the unlock thresholds, slot numUnlocked−1 is the trick just
				// unlocked. Pointing the cursor there makes the next ChooseUnlockedTrick return it
				// first. If the thresholds or slots change, they must keep the same order.
				if (prevNumTricks < numUnlockedTricks)
				{
					nextChosenTrick = (numUnlockedTricks - 1);
					Announcer.instance.AnnounceTrickUnlocked(unlockedTricks[nextChosenTrick]);
					guiManager.HintTrickButtonPress(unlockedTricks[nextChosenTrick]);
				}
				else
				if (prevNumGrinds < numUnlockedGrinds)
				{
					nextChosenGrind = (numUnlockedGrinds - 1);
					Announcer.instance.AnnounceGrindUnlocked(unlockedGrinds[nextChosenGrind]);
					guiManager.HintGrindButtonPress(unlockedGrinds[nextChosenGrind]);
				}
			}
			
			// In a full build each challenge adds 0.05 to xp until the total reaches 20. After
			// that xp stays at 1, and no further upgrade is announced.
			if (!GetUseSkillCheat() && !isCheat)
				if (prevXp < xp)
					Announcer.instance.AnnounceSkillUpgrade(string.Format(stringFormatSkillUpgradeMessage, xp, GetXPString()));
			break;
		}
	}
	
	/// <summary>
	/// Checks from the top rank down. For example, 0.75 gives Expert, 0.45 gives Novice and
	/// anything under 0.4 gives Rookie.
	/// </summary>
	private static string GetXPString()
	{	
		if (xp >= 1.0f)
			return "Master";
		if (xp >= 0.8f)
			return "Elite";
		if (xp >= 0.7f)
			return "Expert";
		if (xp >= 0.5f)
			return "Amateur";
		if (xp >= 0.4f)
			return "Novice";
		return "Rookie";
	}
	
	/// <summary>
	/// Checks the star objective under the current difficulty for the six main maps. BMXGAMES and
	/// the bonus maps are not checked.
	/// </summary>
	public static bool HasCollectedAllStars()
	{
		return (
			IsObjectiveComplete(MAP_ID.BEACH, OBJECTIVE_TYPE.COLLECT_STAR)
			&&
			IsObjectiveComplete(MAP_ID.PARK, OBJECTIVE_TYPE.COLLECT_STAR)
			&&
			IsObjectiveComplete(MAP_ID.SCHOOL, OBJECTIVE_TYPE.COLLECT_STAR)
			&&
			IsObjectiveComplete(MAP_ID.CITY, OBJECTIVE_TYPE.COLLECT_STAR)
			&&
			IsObjectiveComplete(MAP_ID.HALFPIPE, OBJECTIVE_TYPE.COLLECT_STAR)
			&&
			IsObjectiveComplete(MAP_ID.MEGARAMP, OBJECTIVE_TYPE.COLLECT_STAR)
		);
	}
	
	public static bool IsStoryCompleted()
	{
		return IsStoryCompleted(gameDifficulty);
	}
	/// <summary>
	/// Story completion means the BMXGAMES story flag is set for that difficulty.
	/// </summary>
	public static bool IsStoryCompleted(GAME_DIFFICULTY difficulty)
	{
		return IsLevelStoryComplete(difficulty, MAP_ID.BMXGAMES);
	}
	/// <summary>
	/// Walks the main maps in fixed order, then the bonus maps from BEACH2 in enum order, and stops
	/// before the first map locked on both difficulties. A map counts when it is unlocked on either
	/// difficulty in story or free ride.
	/// </summary>
	public static MAP_ID GetHighestUnlockedLevel()
	{
		if (!IsLevelUnlocked(GAME_DIFFICULTY.EASY, MAP_ID.PARK) && !IsLevelUnlocked(GAME_DIFFICULTY.NORMAL, MAP_ID.PARK))
		{
			return MAP_ID.BEACH;
		}
		if (!IsLevelUnlocked(GAME_DIFFICULTY.EASY, MAP_ID.SCHOOL) && !IsLevelUnlocked(GAME_DIFFICULTY.NORMAL, MAP_ID.SCHOOL))
		{
			return MAP_ID.PARK;
		}
		if (!IsLevelUnlocked(GAME_DIFFICULTY.EASY, MAP_ID.CITY) && !IsLevelUnlocked(GAME_DIFFICULTY.NORMAL, MAP_ID.CITY))
		{
			return MAP_ID.SCHOOL;
		}
		if (!IsLevelUnlocked(GAME_DIFFICULTY.EASY, MAP_ID.HALFPIPE) && !IsLevelUnlocked(GAME_DIFFICULTY.NORMAL, MAP_ID.HALFPIPE))
		{
			return MAP_ID.CITY;
		}
		if (!IsLevelUnlocked(GAME_DIFFICULTY.EASY, MAP_ID.MEGARAMP) && !IsLevelUnlocked(GAME_DIFFICULTY.NORMAL, MAP_ID.MEGARAMP))
		{
			return MAP_ID.HALFPIPE;
		}
		if (!IsLevelUnlocked(GAME_DIFFICULTY.EASY, MAP_ID.BMXGAMES) && !IsLevelUnlocked(GAME_DIFFICULTY.NORMAL, MAP_ID.BMXGAMES))
		{
			return MAP_ID.MEGARAMP;
		}
		
		MAP_ID highestUnlocked = MAP_ID.BMXGAMES;
		for (MAP_ID i = MAP_ID.BEACH2; i < MAP_ID.COUNT; i++)
		{
			if (!IsLevelUnlocked(GAME_DIFFICULTY.EASY, i) && !IsLevelUnlocked(GAME_DIFFICULTY.NORMAL, i))
			{
				return highestUnlocked;
			}
			highestUnlocked = i;
		}
		return highestUnlocked;
	}
	public static bool IsLevelUnlocked(GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		return (IsLevelUnlocked(GAME_MODE.STORY, difficulty, mapId) || IsLevelUnlocked(GAME_MODE.FREERIDE, difficulty, mapId));
	}
	public static bool IsLevelUnlocked(GAME_MODE mode, GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		// The debug all-maps switch opens every map in every mode.
		if (dbgAllMaps)
			return true;
		
		if (mode == GAME_MODE.STORY)
		{
			// In story mode a map whose story and star objective are both done reports locked, so
			// finished maps drop out of the story list. Bonus maps are not in the switch and end
			// up at the final false.
			if (IsLevelStoryComplete(difficulty, mapId) && IsObjectiveComplete(difficulty, mapId, OBJECTIVE_TYPE.COLLECT_STAR))
				return false;
			
			switch (mapId)
			{
			case MAP_ID.BEACH:
				return true;
			case MAP_ID.PARK:
				return (IsLevelStoryComplete(difficulty, MAP_ID.BEACH));
			case MAP_ID.SCHOOL:
				return (IsLevelStoryComplete(difficulty, MAP_ID.PARK));
			case MAP_ID.CITY:
				return (IsLevelStoryComplete(difficulty, MAP_ID.SCHOOL));
			case MAP_ID.HALFPIPE:
				return (IsLevelStoryComplete(difficulty, MAP_ID.CITY));
			case MAP_ID.MEGARAMP:
				return (IsLevelStoryComplete(difficulty, MAP_ID.HALFPIPE));
			case MAP_ID.BMXGAMES:
				// BMXGAMES opens after MEGARAMP and closes again once its own story is complete.
				return ((IsLevelStoryComplete(difficulty, MAP_ID.MEGARAMP)) && !IsLevelStoryComplete(difficulty, mapId));
			}
		}
		else
		if ((mode == GAME_MODE.TIMED) || (mode == GAME_MODE.FREERIDE))
		{
			// The bonus pack opens every map in timed and free ride. Without it, a main map needs
			// its story completed or its competition won, and the other maps follow the bonus
			// chain.
			if (GetDidPurchaseBonusPack())
				return true;
			
			switch (mapId)
			{
			case MAP_ID.BEACH:
			case MAP_ID.PARK:
			case MAP_ID.SCHOOL:
			case MAP_ID.CITY:
			case MAP_ID.BMXGAMES:
			case MAP_ID.HALFPIPE:
			case MAP_ID.MEGARAMP:
				// player must complete story or win competition to unlock free ride
				return (IsLevelStoryComplete(difficulty, mapId) || IsLevelCompetitionWon(difficulty, mapId));
			}
			return IsBonusLevelUnlocked(difficulty, mapId);
		}
		else
		if (mode == GAME_MODE.COMPETITION)
		{
			// Without the bonus pack, all main-map competitions open together once BMXGAMES story
			// is complete or its competition is won.
			if (GetDidPurchaseBonusPack())
				return true;
			
			switch (mapId)
			{
			case MAP_ID.BEACH:
			case MAP_ID.PARK:
			case MAP_ID.SCHOOL:
			case MAP_ID.CITY:
			case MAP_ID.BMXGAMES:
			case MAP_ID.HALFPIPE:
			case MAP_ID.MEGARAMP:
				return ((IsLevelStoryComplete(difficulty, MAP_ID.BMXGAMES)) || IsLevelCompetitionWon(difficulty, MAP_ID.BMXGAMES));
			}
			return IsBonusLevelUnlocked(difficulty, mapId);
		}
		return false;
	}
	/// <summary>
	/// BEACH2 needs a medal on all seven main maps. Each later bonus map needs a medal on the
	/// previous one, so PARK2, for example, needs a medal on BEACH4.
	/// </summary>
	private static bool IsBonusLevelUnlocked(GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		if (GetDidPurchaseBonusPack())
			return true;
		
		switch (mapId)
		{
		case MAP_ID.BEACH2:
			if (!HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.BEACH))
				return false;
			if (!HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.PARK))
				return false;
			if (!HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.SCHOOL))
				return false;
			if (!HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.CITY))
				return false;
			if (!HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.HALFPIPE))
				return false;
			if (!HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.MEGARAMP))
				return false;
			if (!HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.BMXGAMES))
				return false;
			return true;
		case MAP_ID.BEACH3:
			return HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.BEACH2);
		case MAP_ID.BEACH4:
			return HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.BEACH3);
		case MAP_ID.PARK2:
			return HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.BEACH4);
		case MAP_ID.PARK3:
			return HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.PARK2);
		case MAP_ID.PARK4:
			return HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.PARK3);
		case MAP_ID.SCHOOL2:
			return HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.PARK4);
		case MAP_ID.SCHOOL3:
			return HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.SCHOOL2);
		case MAP_ID.SCHOOL4:
			return HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.SCHOOL3);
		case MAP_ID.CITY2:
			return HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.SCHOOL4);
		case MAP_ID.CITY3:
			return HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.CITY2);
		case MAP_ID.CITY4:
			return HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.CITY3);
		case MAP_ID.BMXGAMES2:
			return HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.CITY4);
		case MAP_ID.BMXGAMES3:
			return HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.BMXGAMES2);
		case MAP_ID.BMXGAMES4:
			return HasLevelCompetitionMedalPlacing(difficulty, MAP_ID.BMXGAMES3);
		}
		return false;
	}
	
	/// <summary>
	/// Always stores the flag, but marks achievements only for a real win. DbgPretendLevelCompleted
	/// leaves isCheat false, so its wins do mark achievements.
	/// </summary>
	public static void SetLevelCompetitionWon(MAP_ID mapId, bool complete, bool isCheat = false)
	{
		HashPrefs.SetInt(PrefStringCompetitionWon(gameDifficulty, mapId), (complete ? 1 : 0));
		
		if (complete && !isCheat)
		{
			switch (mapId)
			{
			case MAP_ID.BEACH:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_BEACH, true);
				break;
			case MAP_ID.PARK:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_PARK, true);
				break;
			case MAP_ID.SCHOOL:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_SCHOOL, true);
				break;
			case MAP_ID.CITY:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_CITY, true);
				break;
			case MAP_ID.BMXGAMES:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_BMXGAMES, true);
				break;
			case MAP_ID.HALFPIPE:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_HALFPIPE, true);
				break;
			case MAP_ID.MEGARAMP:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_MEGARAMP, true);
				break;
			case MAP_ID.BEACH2:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_BEACH2, true);
				break;
			case MAP_ID.BEACH3:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_BEACH3, true);
				break;
			case MAP_ID.BEACH4:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_BEACH4, true);
				break;
			case MAP_ID.PARK2:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_PARK2, true);
				break;
			case MAP_ID.PARK3:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_PARK3, true);
				break;
			case MAP_ID.PARK4:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_PARK4, true);
				break;
			case MAP_ID.SCHOOL2:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_SCHOOL2, true);
				break;
			case MAP_ID.SCHOOL3:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_SCHOOL3, true);
				break;
			case MAP_ID.SCHOOL4:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_SCHOOL4, true);
				break;
			case MAP_ID.CITY2:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_CITY2, true);
				break;
			case MAP_ID.CITY3:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_CITY3, true);
				break;
			case MAP_ID.CITY4:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_CITY4, true);
				break;
			case MAP_ID.BMXGAMES2:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_BMXGAMES2, true);
				break;
			case MAP_ID.BMXGAMES3:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_BMXGAMES3, true);
				break;
			case MAP_ID.BMXGAMES4:
				Scoreboard.instance.MarkAchievement(ACHIEVEMENT.WIN_COMPETITION_BMXGAMES4, true);
				break;
			}
		}
	}
	public static void SetLevelCompetitionPlacing(MAP_ID mapId, int placing)
	{
		// A positive placing is stored only when none is recorded or it is better, meaning lower.
		// For example, a stored 3 stays 3 after a 5, and becomes 2 after a 2. Once the competition
		// is won the current placing reads as 1, so no positive value replaces it.
		if (placing > 0)
		{
			int curPlacing = GetLevelCompetitionPlacing(gameDifficulty, mapId);
			if (
				(curPlacing == 0)
				||
				(placing < curPlacing)
			)
			{
				HashPrefs.SetInt(PrefStringCompetitionPlacing(gameDifficulty, mapId), placing);
			}
		}
		else
		{
			// Zero or negative values overwrite the stored placing unconditionally. RelockMap
			// relies on this to clear a placing.
			HashPrefs.SetInt(PrefStringCompetitionPlacing(gameDifficulty, mapId), placing);
		}
	}
	/// <summary>
	/// A won competition always reports 1, whatever placing is stored.
	/// </summary>
	public static int GetLevelCompetitionPlacing(GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		if (IsLevelCompetitionWon(difficulty, mapId))
		{
			return 1;
		}
		return HashPrefs.GetInt(PrefStringCompetitionPlacing(difficulty, mapId), 0);
	}
	/// <summary>
	/// A medal means a win or a placing from 1 to 3; 0, meaning no placing, does not count.
	/// </summary>
	public static bool HasLevelCompetitionMedalPlacing(GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		return (
			(IsLevelCompetitionWon(difficulty, mapId))
			||
			(
				(GetLevelCompetitionPlacing(difficulty, mapId) >= 1)
				&&
				(GetLevelCompetitionPlacing(difficulty, mapId) <= 3)
			)
		);
	}
	
	/// <summary>
	/// Only story and competition have a completion flag; every other mode reports false.
	/// </summary>
	public static bool IsLevelComplete(GAME_MODE mode, GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		switch (mode)
		{
		case GAME_MODE.STORY:
			return IsLevelStoryComplete(difficulty, mapId);
		case GAME_MODE.COMPETITION:
			return IsLevelCompetitionWon(difficulty, mapId);
		}
		return false;
	}
	public static bool IsLevelCompetitionWon(GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		return (HashPrefs.GetInt(PrefStringCompetitionWon(difficulty, mapId), 0) == 1);
	}
	public static void SetLevelStoryComplete(MAP_ID mapId, bool complete, bool isCheat = false)
	{
		// The analytics calls run before the flag is written, so the "not yet complete" check sees
		// the old value. BMXGAMES reports the finished story on every call, while other maps
		// report only their first completion.
		if (complete)
		{
			if (mapId == MAP_ID.BMXGAMES)
				Flurry.OnStoryCompleted();
			else
			if (!IsLevelStoryComplete(mapId))
				Flurry.OnStoryLevelCompleted();
			
			if (!isCheat)
			{
				switch (mapId)
				{
				case MAP_ID.BEACH:
					Scoreboard.instance.MarkAchievement(ACHIEVEMENT.COMPLETE_STORY_BEACH, true);
					break;
				case MAP_ID.PARK:
					Scoreboard.instance.MarkAchievement(ACHIEVEMENT.COMPLETE_STORY_PARK, true);
					break;
				case MAP_ID.SCHOOL:
					Scoreboard.instance.MarkAchievement(ACHIEVEMENT.COMPLETE_STORY_SCHOOL, true);
					break;
				case MAP_ID.CITY:
					Scoreboard.instance.MarkAchievement(ACHIEVEMENT.COMPLETE_STORY_CITY, true);
					break;
				case MAP_ID.HALFPIPE:
					Scoreboard.instance.MarkAchievement(ACHIEVEMENT.COMPLETE_STORY_HALFPIPE, true);
					break;
				case MAP_ID.MEGARAMP:
					Scoreboard.instance.MarkAchievement(ACHIEVEMENT.COMPLETE_STORY_MEGARAMP, true);
					break;
				}
			}
		}
		// Written under the current difficulty even when complete is false. RelockMap uses this
		// path.
		HashPrefs.SetInt(PrefStringStoryComplete(gameDifficulty, mapId), (complete ? 1 : 0));
	}
	public static bool IsLevelStoryComplete(MAP_ID mapId)
	{
		return IsLevelStoryComplete(gameDifficulty, mapId);
	}
	public static bool IsLevelStoryComplete(GAME_DIFFICULTY difficulty, MAP_ID mapId)
	{
		return (HashPrefs.GetInt(PrefStringStoryComplete(difficulty, mapId), 0) == 1);
	}
	
	public static void SetObjectiveComplete(MAP_ID mapId, OBJECTIVE_TYPE type, bool complete = true)
	{
		// Only completing the star objective triggers an analytics event. Clearing it, or any
		// other objective type, only writes the flag.
		if (complete && type == OBJECTIVE_TYPE.COLLECT_STAR)
			Flurry.OnStarObjectiveCompleted();
		
		HashPrefs.SetInt(PrefStringStoryObjectiveComplete(gameDifficulty, mapId, type), (complete ? 1 : 0));
	}
	public static bool IsObjectiveComplete(MAP_ID mapId, OBJECTIVE_TYPE type)
	{
		return IsObjectiveComplete(gameDifficulty, mapId, type);
	}
	public static bool IsObjectiveComplete(GAME_DIFFICULTY difficulty, MAP_ID mapId, OBJECTIVE_TYPE type)
	{
		return (HashPrefs.GetInt(PrefStringStoryObjectiveComplete(difficulty, mapId, type), 0) == 1);
	}
	
	/// <summary>
	/// First relocks this map's story progress, with competition results kept, then recurses into
	/// the previous map. The whole chain is therefore completed from BEACH upward before this map's
	/// own writes. Fixed item counts are then collected through DbgCollectCollectable, and all
	/// caches are reloaded at the end.
	/// </summary>
	public static void DbgPretendLevelCompleted(MAP_ID mapId)
	{
		RelockMap(mapId, true, false);
		int numTickets = 0;
		int numChallenges = 0;
		int numStars = 0;
		bool complete_Story = false;
		bool complete_Competition = false;
		switch (mapId)
		{
		case MAP_ID.BEACH:
			numTickets = 0;
			numChallenges = 5;
			numStars = 50;
			complete_Story = true;
			complete_Competition = false;
			break;
		
		case MAP_ID.PARK:
			numTickets = 3;
			numChallenges = 5;
			numStars = 50;
			complete_Story = true;
			complete_Competition = false;
			
			DbgPretendLevelCompleted(MAP_ID.BEACH);
			break;
		
		case MAP_ID.SCHOOL:
			numTickets = 3;
			numChallenges = 5;
			numStars = 50;
			complete_Story = true;
			complete_Competition = false;
			
			DbgPretendLevelCompleted(MAP_ID.PARK);
			break;
		
		case MAP_ID.CITY:
			numTickets = 3;
			numChallenges = 5;
			numStars = 50;
			complete_Story = true;
			complete_Competition = false;
			
			DbgPretendLevelCompleted(MAP_ID.SCHOOL);
			break;
		
		case MAP_ID.HALFPIPE:
			numTickets = 0;
			numChallenges = 2;
			numStars = 30;
			complete_Story = true;
			complete_Competition = false;
			
			DbgPretendLevelCompleted(MAP_ID.CITY);
			break;
		
		case MAP_ID.MEGARAMP:
			numTickets = 0;
			numChallenges = 1;
			numStars = 30;
			complete_Story = true;
			complete_Competition = false;
			
			DbgPretendLevelCompleted(MAP_ID.HALFPIPE);
			break;
		
		case MAP_ID.BMXGAMES:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = true;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.MEGARAMP);
			break;
		
		case MAP_ID.BEACH2:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = false;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.BMXGAMES);
			break;
		
		case MAP_ID.BEACH3:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = false;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.BEACH2);
			break;
		
		case MAP_ID.BEACH4:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = false;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.BEACH3);
			break;
		
		case MAP_ID.PARK2:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = false;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.BEACH4);
			break;
		
		case MAP_ID.PARK3:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = false;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.PARK2);
			break;
		
		case MAP_ID.PARK4:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = false;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.PARK3);
			break;
		
		case MAP_ID.SCHOOL2:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = false;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.PARK4);
			break;
		
		case MAP_ID.SCHOOL3:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = false;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.SCHOOL2);
			break;
		
		case MAP_ID.SCHOOL4:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = false;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.SCHOOL3);
			break;
		
		case MAP_ID.CITY2:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = false;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.SCHOOL4);
			break;
		
		case MAP_ID.CITY3:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = false;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.CITY2);
			break;
		
		case MAP_ID.CITY4:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = false;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.CITY3);
			break;
		
		case MAP_ID.BMXGAMES2:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = false;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.CITY4);
			break;
		
		case MAP_ID.BMXGAMES3:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = false;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.BMXGAMES2);
			break;
		
		case MAP_ID.BMXGAMES4:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			complete_Story = false;
			complete_Competition = true;
			
			DbgPretendLevelCompleted(MAP_ID.BMXGAMES3);
			break;
		}
		
		if (complete_Story)
		{
			SetLevelStoryComplete(mapId, true);
		}
		if (complete_Competition)
		{
			SetLevelCompetitionWon(mapId, true);
			SetLevelCompetitionPlacing(mapId, 1);
		}
		// Marks every objective type from FINISH up to COUNT, which relies on FINISH being the
		// first real objective value.
		for (OBJECTIVE_TYPE type = OBJECTIVE_TYPE.FINISH; type < OBJECTIVE_TYPE.COUNT; type++)
		{
			SetObjectiveComplete(mapId, type);
		}
		
		for (int i = 0; i < numTickets; i++)
			DbgCollectCollectable(mapId, COLLECTABLE_PIECE.TICKET, i);
		// The challenge bits go to the mask matching the current difficulty. Both masks share one
		// store key.
		if (gameDifficulty == GAME_DIFFICULTY.EASY)
		{
			for (int i = 0; i < numChallenges; i++)
				DbgCollectCollectable(mapId, COLLECTABLE_PIECE.EASY_CHALLENGE, i);
		}
		else
		{
			for (int i = 0; i < numChallenges; i++)
				DbgCollectCollectable(mapId, COLLECTABLE_PIECE.NORMAL_CHALLENGE, i);
		}
		for (int i = 0; i < numStars; i++)
			DbgCollectCollectable(mapId, COLLECTABLE_PIECE.STAR, i);
		
		UpdateMemoryFromPlayerPrefs();
	}
	
	/// <summary>
	/// Runs the story skip on EASY and then NORMAL, switching difficulty through SetGameDifficulty
	/// so that each pass reloads the matching counts and keys. The original difficulty is restored
	/// afterwards, and the difficulty is also marked as configured.
	/// </summary>
	public static void DbgCheatModeSkipStory()
	{
		GAME_DIFFICULTY prevDiff = gameDifficulty;
		
		SetGameDifficulty(GAME_DIFFICULTY.EASY);
		DbgCheatModeSkipStory(MAP_ID.BMXGAMES);
		SetGameDifficulty(GAME_DIFFICULTY.NORMAL);
		DbgCheatModeSkipStory(MAP_ID.BMXGAMES);
		
		SetGameDifficulty(prevDiff);
		Flush();
		UpdateMemoryFromPlayerPrefs();
	}
	/// <summary>
	/// Follows the same chain as DbgPretendLevelCompleted, but passes isCheat as true, so no
	/// achievements or announcements fire. It also swaps the real masks once around all collections
	/// instead of once per item.
	/// </summary>
	private static void DbgCheatModeSkipStory(MAP_ID mapId)
	{
		RelockMap(mapId, true, false);
		int numTickets = 0;
		int numChallenges = 0;
		int numStars = 0;
		switch (mapId)
		{
		case MAP_ID.BEACH:
			numTickets = 0;
			numChallenges = 5;
			numStars = 50;
			break;
		
		case MAP_ID.PARK:
			numTickets = 3;
			numChallenges = 5;
			numStars = 50;
			
			DbgCheatModeSkipStory(MAP_ID.BEACH);
			break;
		
		case MAP_ID.SCHOOL:
			numTickets = 3;
			numChallenges = 5;
			numStars = 50;
			
			DbgCheatModeSkipStory(MAP_ID.PARK);
			break;
		
		case MAP_ID.CITY:
			numTickets = 3;
			numChallenges = 5;
			numStars = 50;
			
			DbgCheatModeSkipStory(MAP_ID.SCHOOL);
			break;
		
		case MAP_ID.HALFPIPE:
			numTickets = 0;
			numChallenges = 2;
			numStars = 30;
			
			DbgCheatModeSkipStory(MAP_ID.CITY);
			break;
		
		case MAP_ID.MEGARAMP:
			numTickets = 0;
			numChallenges = 1;
			numStars = 30;
			
			DbgCheatModeSkipStory(MAP_ID.HALFPIPE);
			break;
		
		case MAP_ID.BMXGAMES:
			numTickets = 0;
			numChallenges = 0;
			numStars = 0;
			
			DbgCheatModeSkipStory(MAP_ID.MEGARAMP);
			break;
		}
		
		SetLevelStoryComplete(mapId, true, true);
		for (OBJECTIVE_TYPE type = OBJECTIVE_TYPE.FINISH; type < OBJECTIVE_TYPE.COUNT; type++)
		{
			SetObjectiveComplete(mapId, type);
		}
		
		MAP_ID lastActiveMapId = realVisibilityMaskMapId;
		if (GameMasterX.HasInstance())
			InitRealItemVisibilityMasks(mapId);
		
		for (int i = 0; i < numTickets; i++)
			CollectCollectable(COLLECTABLE_PIECE.TICKET, i, true);
		if (gameDifficulty == GAME_DIFFICULTY.EASY)
		{
			for (int i = 0; i < numChallenges; i++)
				CollectCollectable(COLLECTABLE_PIECE.EASY_CHALLENGE, i, true);
		}
		else
		{
			for (int i = 0; i < numChallenges; i++)
				CollectCollectable(COLLECTABLE_PIECE.NORMAL_CHALLENGE, i, true);
		}
		for (int i = 0; i < numStars; i++)
			CollectCollectable(COLLECTABLE_PIECE.STAR, i, true);
		
		// The previous masks are reloaded only if a map had been loaded before. Otherwise the
		// masks stay on this map.
		if (GameMasterX.HasInstance() && (lastActiveMapId != MAP_ID.NONE))
			InitRealItemVisibilityMasks(lastActiveMapId);
	}
	
	/// <summary>
	/// Clears the change flags first so that pending collections are dropped rather than written
	/// back over the deleted keys by a later Flush. It then resets achievements and relocks every
	/// map on both difficulties, resets each difficulty's selected map, and restores the previous
	/// difficulty.
	/// </summary>
	public static void RelockEverything()
	{
		GAME_DIFFICULTY prevDiff = gameDifficulty;
		
		realTicketPieceVisibilityMaskIsChanged = false;
		realStarPieceVisibilityMaskIsChanged = false;
		realEasyChallengePieceVisibilityMaskIsChanged = false;
		realNormalChallengePieceVisibilityMaskIsChanged = false;
		
		Scoreboard.instance.ResetAchievements();
		
		SetGameDifficulty(GAME_DIFFICULTY.EASY);
		for (MAP_ID i = MAP_ID.NONE + 1; i < MAP_ID.COUNT; i++)
		{
			RelockMap(i);
		}
		HashPrefs.SetInt(PrefStringSelectedMap(GAME_DIFFICULTY.EASY), ((int)(selectedMap_default)));
		
		SetGameDifficulty(GAME_DIFFICULTY.NORMAL);
		for (MAP_ID i = MAP_ID.NONE + 1; i < MAP_ID.COUNT; i++)
		{
			RelockMap(i);
		}
		HashPrefs.SetInt(PrefStringSelectedMap(GAME_DIFFICULTY.NORMAL), ((int)(selectedMap_default)));
		
		SetGameDifficulty(prevDiff);
		// Must follow SetGameDifficulty, because that call marks difficulty as configured again.
		SetHasConfiguredDifficulty(false);
		
		// With controls set to NONE, HasConfiguredControls reports false until controls are set
		// again, unless a debug override applies.
		SetPlayerControlsType(PLAYER_CONTROLS_TYPE.NONE);
		
		// Reloads the current map's masks from the now-deleted keys, so they fall back to their
		// defaults.
		if (realVisibilityMaskMapId != MAP_ID.NONE)
			InitRealItemVisibilityMasks(realVisibilityMaskMapId);
		
		UpdateMemoryFromPlayerPrefs();
		
		Flush();
	}
	/// <summary>
	/// The story part clears the story flag, every objective flag and the three counts, and deletes
	/// the stored masks for the current difficulty. The competition part clears the win and writes
	/// placing 0, which SetLevelCompetitionPlacing stores without comparing.
	/// </summary>
	private static void RelockMap(MAP_ID mapId, bool relockStoryMode = true, bool relockCompetitionMode = true)
	{
		if (relockStoryMode)
		{
			SetLevelStoryComplete(mapId, false);
			for (OBJECTIVE_TYPE type = OBJECTIVE_TYPE.FINISH; type < OBJECTIVE_TYPE.COUNT; type++)
			{
				SetObjectiveComplete(mapId, type, false);
			}
			SetNumCollectedTicketTokens(mapId, 0);
			SetNumCollectedStars(mapId, 0);
			SetNumCollectedChallenges(mapId, 0);
			
			HashPrefs.DeleteKey(PrefStringTicketMask(gameDifficulty, mapId));
			HashPrefs.DeleteKey(PrefStringStarMask(gameDifficulty, mapId));
			HashPrefs.DeleteKey(PrefStringChallengeMask(gameDifficulty, mapId));
		}
		if (relockCompetitionMode)
		{
			SetLevelCompetitionWon(mapId, false);
			SetLevelCompetitionPlacing(mapId, 0);
		}
	}
	
	/// <summary>
	/// The count setters write to the cache and to the current difficulty's key, so they assume the
	/// caches were loaded for that difficulty.
	/// </summary>
	private static void SetNumCollectedTicketTokens(MAP_ID mapId, int count)
	{
		numCollectedTicketTokens[(int)mapId] = count;
		HashPrefs.SetInt(PrefStringNumCollectedTickets(gameDifficulty, mapId), count);
	}
	private static void SetNumCollectedStars(MAP_ID mapId, int count)
	{
		numCollectedStars[(int)mapId] = count;
		HashPrefs.SetInt(PrefStringNumCollectedStars(gameDifficulty, mapId), count);
	}
	private static void SetNumCollectedChallenges(MAP_ID mapId, int count)
	{
		numCollectedChallenges[(int)mapId] = count;
		HashPrefs.SetInt(PrefStringNumCompletedChallenges(gameDifficulty, mapId), count);
		// A new challenge count can change xp and unlocks, so both are recomputed here. The ticket
		// and star setters do not do this.
		UpdateUnlockedGrindsAndTricksAndXP();
	}
	/// <summary>
	/// The getters read only the caches. They need UpdateMemoryFromPlayerPrefs to have allocated
	/// the arrays, and a map id below COUNT.
	/// </summary>
	public static int GetNumCollectedTicketTokens(MAP_ID mapId)
	{
		return numCollectedTicketTokens[(int)mapId];
	}
	public static int GetNumCollectedStars(MAP_ID mapId)
	{
		return numCollectedStars[(int)mapId];
	}
	public static int GetNumCompletedChallenges(MAP_ID mapId)
	{
		return numCollectedChallenges[(int)mapId];
	}
	/// <summary>
	/// The totals sum every map after NONE for the current difficulty only.
	/// GetNumCompletedChallengesTotal feeds xp and the trick thresholds.
	/// </summary>
	public static int GetNumCollectedTicketTokensTotal()
	{
		int result = 0;
		for (int i = ((int)MAP_ID.NONE) + 1; i < ((int)MAP_ID.COUNT); i++)
		{
			result += GetNumCollectedTicketTokens((MAP_ID)i);
		}
		return result;
	}
	public static int GetNumCollectedStarsTotal()
	{
		int result = 0;
		for (int i = ((int)MAP_ID.NONE) + 1; i < ((int)MAP_ID.COUNT); i++)
		{
			result += GetNumCollectedStars((MAP_ID)i);
		}
		return result;
	}
	public static int GetNumCompletedChallengesTotal()
	{
		int result = 0;
		for (int i = ((int)MAP_ID.NONE) + 1; i < ((int)MAP_ID.COUNT); i++)
		{
			result += GetNumCompletedChallenges((MAP_ID)i);
		}
		return result;
	}
}
