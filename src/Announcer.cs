/*
 * Collects every on-screen message of a run behind one scene singleton, which the instance
 * property finds lazily with FindObjectOfType. Callers use Announce* and ShowPopupTitle* methods,
 * which set colour and text on Inspector-assigned TimedFadeText fields, swap popup title sprites
 * or push icon-and-text tallies onto a TimedTextQueue. Awake must run before anything else, either
 * from Unity or from the instance lookup, because it clears every text and requires them assigned.
 * Popup titles are hidden again by a delayed Invoke. Countdown ticks and the low-time warning play
 * through soundFXManager. The combo methods also copy their strings into GhostRun.dataHolder.
 */
using UnityEngine;
using System;

public class Announcer : MonoBehaviour
{
	/// <summary>
	/// Brings in popupSpritesPanel when a popup title is shown and dismisses it when the title is
	/// hidden.
	/// </summary>
	public UIPanelManager popupPanelManager;
	public UIPanel popupSpritesPanel;
	/// <summary>
	/// Parent of all popup title objects. It is deactivated recursively at Start and on every hide,
	/// and only its root is reactivated before one title is switched on.
	/// </summary>
	public GameObject popupSpritesSubGO;
	public GameObject popupSpriteAllObjectivesComplete;
	public GameObject popupSpriteMainObjectivesComplete;
	public GameObject popupSpriteChallengeComplete;
	public GameObject popupSpriteChallengeFailed;
	public GameObject popupSpriteEndOfRun;
	public GameObject popupSpriteGameOver;
	public GameObject popupSpriteGo;
	public GameObject popupSpriteTimeUp;
	public GameObject popupSpriteAwesome;
	public GameObject popupSpriteIncredible;
	public GameObject popupSpriteNiceCombo;
	public GameObject popupSpriteRad;
	public GameObject popupSpriteWow;
	public GameObject popupSpriteReplay;

	public SoundFXManager soundFXManager;

	/// <summary>
	/// Colours used by the combo methods: comboLost and comboWon for the last-combo texts,
	/// comboPending and comboPendingTrick for the current combo.
	/// </summary>
	public Color comboLost;
	public Color comboPending;
	public Color comboPendingTrick;
	public Color comboWon;
	public float startBlinkingTime;
	public TimedFadeText generalText;
	public TimedFadeText hintText;
	public TimedFadeText socialNetworkingText;
	public TimedFadeText simulationButtonInputText;
	public TimedFadeText simulationTiltInputText;
	public TimedFadeText timeMessageText;
	public TimedFadeText heightMessageText;
	public TimedFadeText powerupActivatedText;
	public TimedFadeText challengeComboText;

	/// <summary>
	/// Current combo texts come in a right set and a left set; AnnounceCurrentCombo fills one set
	/// and clears the other.
	/// </summary>
	public TimedFadeText currentComboScoreMessageTextR;
	public TimedFadeText currentComboStringMessageTextR;
	public TimedFadeText currentTrickStringMessageTextR;
	public TimedFadeText currentComboScoreMessageTextL;
	public TimedFadeText currentComboStringMessageTextL;
	public TimedFadeText currentTrickStringMessageTextL;
	
	/// <summary>
	/// Shared by the won and lost variants of the last-combo methods, which differ only in colour
	/// and in the data holder field they write.
	/// </summary>
	public TimedFadeText lastComboScoreMessageText;
	public TimedFadeText lastComboStringMessageText;
	public TimedFadeText lastTrickStringMessageText;
	
	/// <summary>
	/// Competition texts are optional; ClearAnnouncements skips all of them when
	/// competitionRunMessageText is unassigned.
	/// </summary>
	public TimedFadeText competitionRunMessageText;
	public TimedFadeText competitorNamesMessageText;
	public TimedFadeText competitorScoresRun1MessageText;
	public TimedFadeText competitorScoresRun2MessageText;
	public TimedFadeText competitorScoresRun3MessageText;
	public TimedFadeText competitorScoresTotalMessageText;

	public TimedFadeText competitionScoreStyleMessageText;
	public TimedFadeText competitionScoreVarietyMessageText;
	public TimedFadeText competitionScoreConsistencyMessageText;
	public TimedFadeText competitionScoreFinalMessageText;
	public TimedFadeText competitionScoreJudgementSuggestionMessageText;

	public AutoSpriteBase tallyIconTicketSprite;
	public AutoSpriteBase tallyIconCheckPointSprite;
	public AutoSpriteBase tallyIconStarSprite;
	public AutoSpriteBase tallyIconChallengeSprite;
	public AutoSpriteBase tallyIconXPSprite;
	public AutoSpriteBase tallyIconAchievementSprite;
	public AutoSpriteBase tallyIconTrickUnlockedSprite;
	public AutoSpriteBase tallyIconGrindUnlockedSprite;

	/// <summary>
	/// Receives tally messages, each made of an icon, a text and an integer type id.
	/// </summary>
	public TimedTextQueue tallyTextQueue;
	
	
	/// <summary>
	/// Next type id for tally messages that must each stay distinct. ClearAnnouncements resets it
	/// to TallyTextType.length (5), so three achievements in a row get 5, 6 and 7 and never collide
	/// with the fixed ids 0 to 4.
	/// </summary>
	int uniqueTallyTypeId;
	

	
	
	/// <summary>
	/// Fixed type ids for recurring pickups. length is the count of those ids and is the first
	/// value handed out through uniqueTallyTypeId.
	/// </summary>
	enum TallyTextType
	{
		COLLECTED_TICKET,
		COLLECTED_STAR,
		COLLECTED_CHECKPOINT,
		COLLECTED_CHALLENGE,
		SKILL_UPGRADE,
		
		length
	}
	
	/// <summary>
	/// Scratch TimeSpan rebuilt from the seconds value on each AnnounceTimeRemaining call, so the
	/// value can be split into minutes and seconds.
	/// </summary>
	TimeSpan timeRemaining = new TimeSpan();
	/// <summary>
	/// Seconds a popup title stays up before HidePopupTitle runs; showing a new title restarts this
	/// delay.
	/// </summary>
	public float popupTitleTTL = 2.0f;
	float remainingTime=0.0f;
	public float remainingTimeUpdateInterval=0.2f;
	float remainingTimeLastInterval=0.0f;
	/// <summary>
	/// Latches after the low-time warning sound plays, so the sound fires once each time the value
	/// drops below ten seconds.
	/// </summary>
	bool didPlayWarning=false;
	/// <summary>
	/// Last countdown value a tick sound was played for. It starts at 0, so a first countdown call
	/// with 0 plays no tick.
	/// </summary>
	int latestTimeTickPlayed;
	
	/// <summary>
	/// Guards Awake so its setup runs once, whether Unity calls it first or the instance lookup
	/// does.
	/// </summary>
	protected bool m_awake;
	
	/// <summary>
	/// Two zero-padded integer fields, minutes then seconds; for example 3 and 7 give 03:07.
	/// </summary>
	string strRemainingTimeFormat = "{0:D2}:{1:D2}";
	/// <summary>
	/// Shared empty value assigned to the data holder strings when the current combo is cleared.
	/// </summary>
	string emptyString = string.Empty;
	
	/// <summary>
	/// Cached singleton. It is set by Awake or by a scene search, and reset to null in OnDestroy so
	/// the next lookup searches the scene again.
	/// </summary>
	static Announcer s_Instance = null;
	public static Announcer instance
	{
		// When nothing is cached, this searches the scene and runs the found object's Awake at
		// once, so its texts are reset before first use. It then caches the result. If no
		// Announcer is found, null is returned, and in the editor a warning is logged.
		get
		{
			// auto-instantiate
			if(s_Instance == null)
			{
				Announcer localInstance = FindObjectOfType(typeof(Announcer)) as Announcer;
				if(localInstance != null)
				{
					localInstance.Awake();			
				}
				s_Instance = localInstance;
				if(s_Instance == null && Application.isEditor)
				{
					Debug.LogWarning("Could not locate an Announcer object.");
				}
			}
			return s_Instance;
		}
	}
	
	/// <summary>
	/// This function can be used to test if the instance exists without automatically instantiating the instance.
	/// </summary>
	public static bool Exists()
	{
		// Do not auto-instantiate
		if(s_Instance == null)
		{
			// Performs the same scene search and early Awake as the instance property when nothing
			// is cached, but logs no warning, then reports whether an instance is now cached.
			Announcer localInstance = FindObjectOfType(typeof(Announcer)) as Announcer;
			if(localInstance != null)
			{
				localInstance.Awake();			
			}
			s_Instance = localInstance;
		}
		return s_Instance != null;
	}

	public void OnDestroy()
	{
		// Clearing the static lets a later lookup find a replacement Announcer instead of
		// returning this destroyed one.
		s_Instance = null;
		soundFXManager = null;
		generalText = null;
		hintText = null;
		socialNetworkingText = null;
		simulationButtonInputText = null;
		simulationTiltInputText = null;
		timeMessageText = null;
		heightMessageText = null;
		powerupActivatedText = null;
		challengeComboText = null;
		
		currentComboScoreMessageTextR = null;
		currentComboStringMessageTextR = null;
		currentTrickStringMessageTextR = null;
		currentComboScoreMessageTextL = null;
		currentComboStringMessageTextL = null;
		currentTrickStringMessageTextL = null;
		
		lastComboScoreMessageText = null;
		lastComboStringMessageText = null;
		lastTrickStringMessageText = null;
		
		competitionRunMessageText = null;
		competitorNamesMessageText = null;
		competitorScoresRun1MessageText = null;
		competitorScoresRun2MessageText = null;
		competitorScoresRun3MessageText = null;
		competitorScoresTotalMessageText = null;

		competitionScoreStyleMessageText = null;
		competitionScoreVarietyMessageText = null;
		competitionScoreConsistencyMessageText = null;
		competitionScoreFinalMessageText = null;
		competitionScoreJudgementSuggestionMessageText = null;

		tallyIconTicketSprite = null;
		tallyIconCheckPointSprite = null;
		tallyIconStarSprite = null;
		tallyIconChallengeSprite = null;
		tallyIconXPSprite = null;
		tallyIconAchievementSprite = null;
		tallyIconTrickUnlockedSprite = null;
		tallyIconGrindUnlockedSprite = null;
		tallyTextQueue = null;
	}
	
	public void Awake()
	{
		if(m_awake)
		{
			return;
		}
		
		m_awake = true;
		
		// A second Announcer logs an error and leaves the existing one cached, but it still clears
		// its own texts below.
		if(s_Instance != null)
		{
			Debug.LogError("You can only have one instance of this singleton object in existence.");
		}
		else
		{
			s_Instance = this;
		}
		
		// Every non-competition text, every tally icon and the tally queue must be assigned in the
		// Inspector, because ClearAnnouncements dereferences each one without a null check.
		ClearAnnouncements();
	}
	
	public void Start()
	{
		// turn off the popup manager sub GO 
		popupSpritesSubGO.SetActiveRecursively(false);
	}
	
#region Restart
	
	public void Restart()
	{
		ClearAnnouncements();
	}

	public void ClearAnnouncements()
	{
		uniqueTallyTypeId = (int)TallyTextType.length;

		ClearTallyIcons();
		tallyTextQueue.Clear();
		
		challengeComboText.ClearMessage();
		hintText.ClearMessage();
		
		simulationButtonInputText.ClearMessage();
		simulationTiltInputText.ClearMessage();
		generalText.ClearMessage();
		socialNetworkingText.ClearMessage();
	
		timeMessageText.ClearMessage();
		heightMessageText.ClearMessage();
		powerupActivatedText.ClearMessage();
	
		currentComboScoreMessageTextR.ClearMessage();
		currentComboStringMessageTextR.ClearMessage();
		currentTrickStringMessageTextR.ClearMessage();
		currentComboScoreMessageTextL.ClearMessage();
		currentComboStringMessageTextL.ClearMessage();
		currentTrickStringMessageTextL.ClearMessage();
	
		lastComboScoreMessageText.ClearMessage();
		lastComboStringMessageText.ClearMessage();
		lastTrickStringMessageText.ClearMessage();
		
		// competition texts
		if(competitionRunMessageText)
		{
			// The other ten competition texts are cleared without their own checks, so they must
			// be assigned whenever competitionRunMessageText is.
			competitionRunMessageText.ClearMessage();
			competitorNamesMessageText.ClearMessage();
			competitorScoresRun1MessageText.ClearMessage();
			competitorScoresRun2MessageText.ClearMessage();
			competitorScoresRun3MessageText.ClearMessage();
			competitorScoresTotalMessageText.ClearMessage();
			
			competitionScoreStyleMessageText.ClearMessage();
			competitionScoreVarietyMessageText.ClearMessage();
			competitionScoreConsistencyMessageText.ClearMessage();
			competitionScoreFinalMessageText.ClearMessage();
			competitionScoreJudgementSuggestionMessageText.ClearMessage();
		}
	}
	
#endregion
	
#region PopuTitle Sprites
	
	public void ShowPopupTitleForAllObjectivesComplete()
	{
		ShowPopupTitle(popupSpriteAllObjectivesComplete);
	}

	public void ShowPopupTitleForMainObjectivesComplete()
	{
		ShowPopupTitle(popupSpriteMainObjectivesComplete);
	}

	public void ShowPopupTitleForChallengeComplete()
	{
		ShowPopupTitle(popupSpriteChallengeComplete);
	}

	public void ShowPopupTitleForChallengeFailed()
	{
		ShowPopupTitle(popupSpriteChallengeFailed);
	}

	public void ShowPopupTitleForEndOfRun()
	{
		ShowPopupTitle(popupSpriteEndOfRun);
	}
	
	public void ShowPopupTitleForGameOver()
	{
		ShowPopupTitle(popupSpriteGameOver);
	}
	
	public void ShowPopupTitleForGo()
	{
		ShowPopupTitle(popupSpriteGo);
	}
	
	public void ShowPopupTitleForTimeUp()
	{
		ShowPopupTitle(popupSpriteTimeUp);
	}

	public void ShowPopupTitleForNiceCombo()
	{
		ShowPopupTitle(popupSpriteNiceCombo);
	}

	float lastRandomComplimentTime=0;
	
	public void ShowPopupTitleForRandomCompliment()
	{
		// Limits compliments to one per five seconds of game time. Because the timestamp starts at
		// 0, calls during the first five seconds after load show nothing.
		if(Time.time - lastRandomComplimentTime > 5.0f)
		{
			lastRandomComplimentTime=Time.time;
			
			// Random.Range with int arguments excludes the upper bound, so the values 0 to 3 pick
			// each of the four compliment sprites with equal chance.
			switch(UnityEngine.Random.Range(0,4))
			{
					case 0: ShowPopupTitle(popupSpriteAwesome); break;
					case 1: ShowPopupTitle(popupSpriteIncredible); break;
					case 2: ShowPopupTitle(popupSpriteRad); break;
					case 3: ShowPopupTitle(popupSpriteWow); break;
			}
		}
	}
	public void ShowPopupTitleForAwesome()
	{
		ShowPopupTitle(popupSpriteAwesome);
	}
	public void ShowPopupTitleForIncredible()
	{
		ShowPopupTitle(popupSpriteIncredible);
	}
	public void ShowPopupTitleForRad()
	{
		ShowPopupTitle(popupSpriteRad);
	}
	public void ShowPopupTitleForWow()
	{
		ShowPopupTitle(popupSpriteWow);
	}

	/// <summary>
	/// Shows exactly one title, brings the popup panel in and schedules the title to hide after
	/// popupTitleTTL seconds.
	/// </summary>
	void ShowPopupTitle(GameObject popupTitle)
	{
		popupPanelManager.Dismiss();
		popupPanelManager.BringIn(popupSpritesPanel);

		// Deactivating the whole sub-object tree and then reactivating only its root hides any
		// title shown earlier, so only popupTitle is visible after the next line.
		popupSpritesSubGO.SetActiveRecursively(false);
		popupSpritesSubGO.SetActive(true);
		popupTitle.SetActiveRecursively(true);

		SpriteBase[] sprites =  popupTitle.GetComponentsInChildren<SpriteBase>();
		// iterate each sprite in array
        foreach (SpriteBase sprite in sprites)
        {
			// Every child sprite is set to opaque white, replacing any tint or alpha these sprites
			// carried before.
			sprite.Color = Color.white;
		}

		// Cancelling the pending hide before scheduling a new one makes the delay count from the
		// latest title. With popupTitleTTL 2, titles at t=0 and t=1.5 hide at t=3.5, not at t=2.
		CancelInvoke("HidePopupTitle");
		Invoke("HidePopupTitle", popupTitleTTL);
	}
	
	/// <summary>
	/// ShowPopupTitle invokes this method by its name string, so renaming it stops the delayed hide
	/// from running.
	/// </summary>
	public void HidePopupTitle()
	{
		popupPanelManager.Dismiss();
		popupSpritesSubGO.SetActiveRecursively(false);
	}	
#endregion	
	
#region Countdown
	
	public void AnnounceCountDown(int run, int rTime)
	{
		generalText.SetColor(Color.white);
		generalText.SetMessage("[#44ff88ff]Run " + run  + "\n[#ffffffff]Go in " +  rTime.ToString());

		// Callers may report the same countdown value many times. The tick sound plays only when
		// the value changes, so the sequence 3, 3, 3, 2 ticks twice.
		if(latestTimeTickPlayed != rTime)
		{
			soundFXManager.PlayTimeTickFX();
		}

		latestTimeTickPlayed=rTime;
	}
	/// <summary>
	/// Uses the same tick rule as the overload above, but shows no run number line.
	/// </summary>
	public void AnnounceCountDown(int rTime)
	{
		generalText.SetColor(Color.white);
		generalText.SetMessage("Go in " +  rTime.ToString());
		
		if(latestTimeTickPlayed != rTime)
		{
			soundFXManager.PlayTimeTickFX();
		}
		
		latestTimeTickPlayed=rTime;
	}	
	
#endregion

#region Replay
	public void AnnounceReplay()
	{
		ShowPopupTitle(popupSpriteReplay);
	}
#endregion
	
#region Demo
	public void AnnounceDemo()
	{
			generalText.SetColor(Color.red);
			generalText.SetMessage("Demo");
	}	
#endregion
	
#region General Text

	public void ClearGeneralText()
	{
		generalText.ClearMessage();

	}
	
#endregion
	
#region Height
	public void AnnounceHeight(float h)
	{
	}
#endregion
	
#region Hints/Instructions
	/// <summary>
	/// All hint helpers go through here, so the latest hint replaces any earlier one on the single
	/// hintText.
	/// </summary>
	public void AnnounceHint(string str, Color col)
	{
			hintText.SetColor(col);
			hintText.SetMessage(str);
	}
	
	public void AnnounceCantDoTrickHint(string str)
	{
		AnnounceHint(str, Color.white);
	}
	
	public void AnnounceCheckPointInstruction(string str)
	{
		AnnounceHint(str, Color.white);
	}

#endregion
	
#region SimulationInput

	public void AnnounceSimulationButtonInput(string str, Color col)
	{
		simulationButtonInputText.SetColor(col);
		simulationButtonInputText.SetMessage(str);
	}
	
	public void AnnounceSimulationTiltInput(string str, Color col)
	{
		simulationTiltInputText.SetColor(col);
		simulationTiltInputText.SetMessage(str);
	}
	
	public void AnnounceSocialNetworkingStatus(string str, Color col)
	{
		socialNetworkingText.SetColor(col);
		socialNetworkingText.SetMessage(str);
	}
	
#endregion
	
#region Tallies
	
	/// <summary>
	/// Hides all eight tally icon objects. ClearAnnouncements calls it alongside clearing the tally
	/// queue.
	/// </summary>
	void ClearTallyIcons()
	{
		tallyIconTicketSprite.gameObject.active=false;
		tallyIconStarSprite.gameObject.active=false;
		tallyIconCheckPointSprite.gameObject.active=false;
		tallyIconChallengeSprite.gameObject.active=false;
		tallyIconXPSprite.gameObject.active=false;
		tallyIconAchievementSprite.gameObject.active=false;
		tallyIconTrickUnlockedSprite.gameObject.active=false;
		tallyIconGrindUnlockedSprite.gameObject.active=false;
	}
	
	/// <summary>
	/// Every pickup of the same kind uses the same fixed type id, unlike achievements and unlocks
	/// below, which each take a new id.
	/// </summary>
	public void AnnounceTicketCollected(string str)
	{
		tallyTextQueue.AddMessage(tallyIconTicketSprite, str, (int)TallyTextType.COLLECTED_TICKET);	
	}
	
	public void AnnounceStarCollected(string str)
	{
		tallyTextQueue.AddMessage(tallyIconStarSprite, str, (int)TallyTextType.COLLECTED_STAR);	
	}
	
	public void AnnounceCheckPointCollected(string str)
	{
		tallyTextQueue.AddMessage(tallyIconCheckPointSprite, str, (int)TallyTextType.COLLECTED_CHECKPOINT);	
	}
	
	public void AnnounceChallengeCompleted(string str)
	{
		tallyTextQueue.AddMessage(tallyIconChallengeSprite, str, (int)TallyTextType.COLLECTED_CHALLENGE);	
	}
	
	public void AnnounceSkillUpgrade(string str)
	{
		tallyTextQueue.AddMessage(tallyIconXPSprite, str, (int)TallyTextType.SKILL_UPGRADE);	
	}
	
	public void AnnounceAchievement(string str)
	{
		// Each achievement takes the current unique id and then advances it, so no two
		// achievements share an id, and none shares one with the fixed pickup ids.
		tallyTextQueue.AddMessage(tallyIconAchievementSprite, string.Format("Achievement:\n{0}", str), uniqueTallyTypeId++);	
	}
	
	public void AnnounceTrickUnlocked(BIKE_TRICK trick)
	{
		// The trick name comes from BikeTrick.GetTrickString in its long style. Like achievements,
		// each unlock takes a fresh id.
		tallyTextQueue.AddMessage(tallyIconTrickUnlockedSprite, 
			
			string.Format("Unlocked:\n{0}", BikeTrick.GetTrickString(trick, BIKE_TRICK_STRING_STYLE.LONG)), 
			
			uniqueTallyTypeId++);	
	}
	
	public void AnnounceGrindUnlocked(BIKE_TRICK trick)
	{
		// Differs from AnnounceTrickUnlocked only in the icon it passes to the queue.
		tallyTextQueue.AddMessage(tallyIconGrindUnlockedSprite, 
			string.Format("Unlocked:\n{0}", BikeTrick.GetTrickString(trick, BIKE_TRICK_STRING_STYLE.LONG)), 
			uniqueTallyTypeId++);	
	}
	
#endregion
	
#region ChallengeCombo
	public void AnnounceChallengeCombo(string str)
	{
		challengeComboText.SetMessage(str);
	}
	
#endregion
	
#region PowerupActivated
	public void AnnouncePowerupActivated(string str)
	{
		powerupActivatedText.SetMessage(str);
	}
#endregion

#region Time

	/// <summary>
	/// Shows the formatted time first, then appends suffix to that same text.
	/// </summary>
	public void AnnounceTimeRemaining(float rTime, string suffix)
	{
		AnnounceTimeRemaining(rTime);
		// Reads back whatever the overload just wrote and keeps the colour it chose. A negative
		// time therefore gives the suffix after Time Up!.
		timeMessageText.SetMessage(timeMessageText.GetMessage()+suffix);
	}

	public void ClearTimeRemaining()
	{
		timeMessageText.ClearMessage();
	}
	
	/// <summary>
	/// A non-negative input is shown as mm:ss, built from the TimeSpan Minutes and Seconds
	/// components. Fractions are dropped and whole hours are not shown: 75.8 gives 01:15, and 3725
	/// gives 02:05.
	/// </summary>
	public void AnnounceTimeRemaining(float rTime)
	{
		if(rTime >=0)
		{
			remainingTime = rTime;
			timeRemaining = System.TimeSpan.FromSeconds(remainingTime);

			// The warning sound plays on the first call below ten seconds. It can play again only
			// after a call at ten seconds or more clears the flag.
			if(rTime < 10f)
			{
				if(!didPlayWarning) 
				{ 
					soundFXManager.PlayTimeWarningFX();
					didPlayWarning = true;
				}
			}else
			{
				didPlayWarning = false;
			}
		

			// The red threshold is the same ten seconds as the warning sound.
			timeMessageText.SetColor(rTime < 10f ? Color.red : Color.white);
			timeMessageText.SetMessage(string.Format(strRemainingTimeFormat, timeRemaining.Minutes,
				timeRemaining.Seconds));
		}
		else
		{
			// A negative time shows Time Up! in red and leaves the warning flag untouched.
			timeMessageText.SetColor(Color.red);
			timeMessageText.SetMessage("Time Up!");
		}
	}	
#endregion

#region Competition

	// CURRENT Combo
	public void ClearCurrentCombo()
	{
		// Clears the copies in GhostRun.dataHolder as well as both on-screen sides, so any reader
		// of the data holder also sees no current combo.
		GhostRun.dataHolder.comboString = emptyString;
		GhostRun.dataHolder.trickString = emptyString;
		GhostRun.dataHolder.comboScoreString = emptyString;
			
		this.currentComboStringMessageTextL.ClearMessage();
		this.currentTrickStringMessageTextL.ClearMessage();
		this.currentComboScoreMessageTextL.ClearMessage();
		
		this.currentComboStringMessageTextR.ClearMessage();
		this.currentTrickStringMessageTextR.ClearMessage();
		this.currentComboScoreMessageTextR.ClearMessage();
	}
	
	public void AnnounceCurrentCombo(bool useLeftSide, string combo, string trick, string score)
	{
		// The data holder copy is written before the display is updated, whichever side is chosen.
		GhostRun.dataHolder.comboString = combo;
		GhostRun.dataHolder.trickString = trick;
		GhostRun.dataHolder.comboScoreString = score;
		
		// Only one side is shown at a time: the opposite side's three texts are cleared, so the
		// two sides never show together.
		if(useLeftSide) 
		{
			// back off the right timer
			currentComboStringMessageTextR.ClearMessage();
			currentTrickStringMessageTextR.ClearMessage();
			currentComboScoreMessageTextR.ClearMessage();

			// The combo and score lines use comboPending, while the trick line uses
			// comboPendingTrick.
			this.currentComboStringMessageTextL.SetColor(comboPending);
			this.currentComboScoreMessageTextL.SetColor(comboPending);
			this.currentTrickStringMessageTextL.SetColor(comboPendingTrick);

			this.currentComboStringMessageTextL.SetMessage(combo);
			this.currentTrickStringMessageTextL.SetMessage(trick);
			this.currentComboScoreMessageTextL.SetMessage(score);
		}
		else
		{
			this.currentComboStringMessageTextR.SetColor(comboPending);
			this.currentComboScoreMessageTextR.SetColor(comboPending);
			this.currentTrickStringMessageTextR.SetColor(comboPendingTrick);

			this.currentComboStringMessageTextR.SetMessage(combo);
			this.currentTrickStringMessageTextR.SetMessage(trick);			
			this.currentComboScoreMessageTextR.SetMessage(score);

			// back off the left timer
			currentComboStringMessageTextL.ClearMessage();
			currentTrickStringMessageTextL.ClearMessage();
			currentComboScoreMessageTextL.ClearMessage();
		}
	}
	
	// LAST Combo
	
	
	
	public void AnnounceLastComboStringWon(string combo)
	{	
		// Won and lost announcements write separate data holder fields but share one text object,
		// so the latest call of either kind decides what is shown and in which colour.
		GhostRun.dataHolder.lastComboStringWon = combo;
		
		this.lastComboStringMessageText.SetColor(comboWon);
		this.lastComboStringMessageText.SetMessage(combo);			
	}
	
	public void AnnounceLastTrickStringWon(string trick)
	{
		GhostRun.dataHolder.lastTrickStringWon = trick;
		
		this.lastTrickStringMessageText.SetColor(comboWon);
		this.lastTrickStringMessageText.SetMessage(trick);			
	}
	
	public void AnnounceLastComboScoreWon(string score)
	{
		GhostRun.dataHolder.lastComboScoreWon = score;
		
		this.lastComboScoreMessageText.SetColor(comboWon);
		this.lastComboScoreMessageText.SetMessage(score);			
	}
	
	public void AnnounceLastComboStringLost(string combo)
	{
		GhostRun.dataHolder.lastComboStringLost = combo;
		
		this.lastComboStringMessageText.SetColor(comboLost);
		this.lastComboStringMessageText.SetMessage(combo);			
	}
	
	public void AnnounceLastTrickStringLost(string trick)
	{
		GhostRun.dataHolder.lastTrickStringLost = trick;
		
		this.lastTrickStringMessageText.SetColor(comboLost);
		this.lastTrickStringMessageText.SetMessage(trick);			
	}
	
	public void AnnounceLastComboScoreLost(string score)
	{
		GhostRun.dataHolder.lastComboScoreLost = score;
		
		this.lastComboScoreMessageText.SetColor(comboLost);
		this.lastComboScoreMessageText.SetMessage(score);			
	}

	
	public void AnnounceCompetitionRun(int run)
	{
		// For run 2 this shows "Run 2 Scores".
		competitionRunMessageText.SetMessage("Run " + run + " Scores");
	}
	
	public void AnnounceCompetitionScores(	string names, string run1, 			string run2, 			string run3, 			string total)
	{
		// Each column arrives as its own prebuilt string and is set as given; no alignment or
		// formatting happens here.
		competitorNamesMessageText.SetMessage(names);
		competitorScoresRun1MessageText.SetMessage(run1);
		competitorScoresRun2MessageText.SetMessage(run2);
		competitorScoresRun3MessageText.SetMessage(run3);
		competitorScoresTotalMessageText.SetMessage(total);
	}
	
	/// <summary>
	/// Each judged score part goes to its own text, with no colour change, unlike the combo texts.
	/// </summary>
	public void AnnounceCompetitionScoreStyle(string score)
	{
		competitionScoreStyleMessageText.SetMessage(score);
	}
	
	public void AnnounceCompetitionScoreVariety(string score)
	{
		competitionScoreVarietyMessageText.SetMessage(score);
	}
	
	public void AnnounceCompetitionScoreConsistency(string score)
	{
		competitionScoreConsistencyMessageText.SetMessage(score);
	}
	
	public void AnnounceCompetitionJudgementSuggestion(string suggestion)
	{
		competitionScoreJudgementSuggestionMessageText.SetMessage(suggestion);
	}
	
	public void AnnounceCompetitionScoreTotal(string score)
	{
		competitionScoreFinalMessageText.SetMessage(score);
	}
	
#endregion
}
