/*
 * Runs a three-round timed competition that ranks the player's judged score against four computer
 * competitors with random scores. OnReadyToBegin sets the countdown and run clocks, and Update
 * counts them down and starts the run. EndGame is reached on time out, death or level exit; it
 * scores the round and calls End three seconds later, which saves the ghost run and shows the
 * end-run screen. NextRound then steps through a row-by-row scoreboard reveal before moving to the
 * next round or, after round three, to the podium. Every score array is indexed by competitor,
 * with the player at index 0.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameMasterCompetition : GameMaster
{
	/// <summary>
	/// When set, PrepareGame jumps straight to round 3 so the ending can be tried; Awake logs it as
	/// an error while it is on.
	/// </summary>
	public bool dbgTestEnding = false;
	/// <summary>
	/// Any value above 0 replaces the placing returned by both GetCurrentPlacing and
	/// GetRoundPlacing.
	/// </summary>
	public int dbgTestPlacing = 0;
	
	/// <summary>
	/// Run length in seconds, used only when neither GlobalGameOptions.dbgGameLength nor the
	/// level's competitionLengthOverride is non-zero (see GetGameLength).
	/// </summary>
	public float gameLength = 60;
	/// <summary>
	/// Seconds of countdown before each run; Update counts countdownTime down from this value.
	/// </summary>
	public float countdownLength = 3;
	
	/// <summary>
	/// Seconds left in the current run; set from GetGameLength in OnReadyToBegin and also used by
	/// GetTricksPerSecond to work out elapsed time.
	/// </summary>
	private float gameTime;
	private float countdownTime;
	
	/// <summary>
	/// Scoreboard state driven by NextRound and Update: showScores starts the row-by-row reveal,
	/// showScoresDone becomes true once all five rows are shown, and showScoresTimer counts seconds
	/// since the reveal began.
	/// </summary>
	private bool showScores = false;
	private bool showScoresDone = false;
	private float showScoresTimer = 0;
	
	/// <summary>
	/// Competitor names; index 0 is the player and 1 to 4 are computer competitors.
	/// </summary>
	private string[] competitorNames;
	/// <summary>
	/// Range for each computer competitor's random score in a round.
	/// </summary>
	private float minBotScore = 5;
	private float maxBotScore = 9;
	
	/// <summary>
	/// Per-round scores and running totals for the five competitors, allocated once and reset to 0
	/// in every PrepareGame.
	/// </summary>
	private float[] competitorScoresR1;
	private float[] competitorScoresR2;
	private float[] competitorScoresR3;
	private float[] competitorScoresTotal;
	/// <summary>
	/// Boxed float totals sorted high to low in DisplayCompetitorScores; each entry is overwritten
	/// with -1 once it has been matched to a competitor.
	/// </summary>
	private ArrayList competitorScoreSorted;
	/// <summary>
	/// One string per visible scoreboard row, in ranked order; the row count tells
	/// DisplayCompetitorScores how many rows are already shown.
	/// </summary>
	private ArrayList competitionScoreboardNames;
	private ArrayList competitionScoreboardRun1;
	private ArrayList competitionScoreboardRun2;
	private ArrayList competitionScoreboardRun3;
	private ArrayList competitionScoreboardTotal;
	
	/// <summary>
	/// Whether the story was already complete when the game was prepared; the podium only gets the
	/// story-completed flag when this was false and the story is complete now.
	/// </summary>
	private bool alreadyClocked = false;

	// Analytics/debug test
	private bool flurrySessionStarted = false;
	private bool kamcordStarted = false;
	
	public override void Awake()
	{
		base.Awake();
		
		if (dbgTestEnding)
		{
			Debug.LogError("dbgTestEnding is on");
		}
		if (dbgTestPlacing > 0)
		{
			Debug.LogError("dbgTestPlacing is on");
		}
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		if (flurrySessionStarted)
		{
			// Closes the analytics session opened in PrepareGame, only if one was started.
			Flurry.EndCompetitionSession();
		}
		
		competitorNames = null;
		competitorScoresR1 = null;
		competitorScoresR2 = null;
		competitorScoresR3 = null;
		competitorScoresTotal = null;
		competitorScoreSorted = null;
		competitionScoreboardNames = null;
		competitionScoreboardRun1 = null;
		competitionScoreboardRun2 = null;
		competitionScoreboardRun3 = null;
		competitionScoreboardTotal = null;
	}
	
	/// <summary>
	/// Each call advances one step. The first press starts the timed reveal, and a second press
	/// before the reveal finishes shows all five rows at once. Once all rows are shown, it ends the
	/// competition after round 3 or hands over to the base class for the next round.
	/// </summary>
	public override void NextRound()
	{
		if (!showScores)
		{
			showScores = true;
			showScoresTimer = 0;
		}
		else if (!showScoresDone)
		{
			// Setting the timer past 4 seconds keeps Update at the full count: (int)10 + 1 = 11,
			// clamped to 5, which matches the rows already shown, so Update does nothing more.
			showScoresTimer = 10;
			DisplayCompetitorScores(5);
		}
		else if (round == 3)
		{
			// Log placing
			if (GetCurrentPlacing() >= 1 && GetCurrentPlacing() <= 3)
			{
				// Only podium places 1 to 3 are stored. A win also marks the level as won and, in
				// story mode, as story-complete, which can change IsStoryCompleted before the
				// podium call below.
				GlobalGameOptions.SetLevelCompetitionPlacing(GetMapId(), GetCurrentPlacing());
				if (GetCurrentPlacing() == 1)
				{
					GlobalGameOptions.SetLevelCompetitionWon(GetMapId(), true);
					
					if (GlobalGameOptions.GetGameMode() == GAME_MODE.STORY)
					{
						GlobalGameOptions.SetLevelStoryComplete(GetMapId(), true);
					}
				}
			}
			
			// The second argument is true only if the story was incomplete when this game was
			// prepared and is complete now, for example when this win is the one that completed
			// it.
			guiManager.ShowEndCompetitionPodiumScreen(GetCurrentPlacing(), !alreadyClocked  && GlobalGameOptions.IsStoryCompleted());
		}
		else
		{
			// Rounds 1 and 2 continue through the base class once the full scoreboard has been
			// shown.
			base.NextRound();
		}
	}
	
	protected override void PrepareRound()
	{
		base.PrepareRound();
		
		// Clears the reveal flags so a new round does not reopen the previous scoreboard.
		showScores = false;
		showScoresDone = false;
	}
	
	protected override void PrepareGame()
	{
		base.PrepareGame();
		
		// Starts the analytics session once per object; OnDestroy ends it.
		if (!flurrySessionStarted)
		{
			flurrySessionStarted = true;
			Flurry.StartCompetitionSession();
		}
		
		// Cancels an End still pending from a previous EndGame so it cannot fire during the new
		// game.
		CancelInvoke("End");
		
		// Allocation happens once; later games reuse the arrays and only reset their contents
		// below.
		if (competitorNames == null)
		{
			// init arrays
			
			competitorNames = new string[5];
			competitorScoresR1 = new float[5];
			competitorScoresR2 = new float[5];
			competitorScoresR3 = new float[5];
			competitorScoresTotal = new float[5];
			competitorScoreSorted = new ArrayList();
			competitionScoreboardNames = new ArrayList();
			competitionScoreboardRun1 = new ArrayList();
			competitionScoreboardRun2 = new ArrayList();
			competitionScoreboardRun3 = new ArrayList();
			competitionScoreboardTotal = new ArrayList();
		}
		
		// Index 0 is always the player; the colour choice and both placing methods rely on this.
		competitorNames[0] = "You";
		competitorNames[1] = "Tony";
		competitorNames[2] = "Alex";
		competitorNames[3] = "Bill";
		competitorNames[4] = "Jane";
		
		competitorScoresR1[0] = 0;
		competitorScoresR1[1] = 0;
		competitorScoresR1[2] = 0;
		competitorScoresR1[3] = 0;
		competitorScoresR1[4] = 0;
		
		competitorScoresR2[0] = 0;
		competitorScoresR2[1] = 0;
		competitorScoresR2[2] = 0;
		competitorScoresR2[3] = 0;
		competitorScoresR2[4] = 0;
		
		competitorScoresR3[0] = 0;
		competitorScoresR3[1] = 0;
		competitorScoresR3[2] = 0;
		competitorScoresR3[3] = 0;
		competitorScoresR3[4] = 0;

		competitorScoresTotal[0] = 0;
		competitorScoresTotal[1] = 0;
		competitorScoresTotal[2] = 0;
		competitorScoresTotal[3] = 0;
		competitorScoresTotal[4] = 0;
		
		// Debug stuff
		if (dbgTestEnding)
		{
			// Jumps to the final round so the next EndGame scores round 3 and NextRound then leads
			// to the podium.
			round = 3;
		}
		
		// Snapshot used for the podium's story-completed flag in NextRound.
		alreadyClocked = GlobalGameOptions.IsStoryCompleted();
	}
	
	protected override void OnReadyToBegin()
	{
		base.OnReadyToBegin();
		// Both clocks are reset here, so each round starts with a full countdown and a full run
		// length.
		gameTime = GetGameLength();
		countdownTime = countdownLength;
	}
	
	protected override void StartGame()
	{
		base.StartGame();
		
		// Starts recording the ghost run that End later finishes.
		ghostRun.StartGhostRun();
		soundFXManager.PlayTimeStartFX();
	}
	
	public void Update()
	{
		// While paused, quitting or loading, both clocks and the reveal stand still, since nothing
		// below runs.
		if (IsPaused() || IsQuiting() || IsLoading())
		{
			return;
		}
		
		if (!IsGameOn())
		{
			if (showScores)
			{
				// Reveals one more row per second: a timer of 0.0 to 0.99 gives 1 row, 1.0 to 1.99
				// gives 2, and so on up to 5 rows from 4 seconds on.
				showScoresTimer += Time.deltaTime;
				
				DisplayCompetitorScores((int)showScoresTimer+1);
			}
			else if (countdownTime > 0)
			{
				// This branch runs only between rounds while countdownTime is positive; EndGame
				// sets it to 0 so a finished run does not start again.
				countdownTime -= Time.deltaTime;
				
				if (countdownTime <= 0)
				{
					Announcer.instance.ClearAnnouncements();
					Announcer.instance.ShowPopupTitleForGo();
					StartGame();
				}
				else
				{
					// CeilToInt shows whole seconds counting down; for example, 2.4 seconds left
					// shows 3.
					Announcer.instance.AnnounceCountDown(round, Mathf.CeilToInt(countdownTime));
				}
			}
			
			return;
		}
		
		// Running out of time ends the run the same way as death or leaving the level.
		gameTime -= Time.deltaTime;
		Announcer.instance.AnnounceTimeRemaining(gameTime);

		if (gameTime <= 0)
		{
			EndGame();
			return;
		}
	}
	
	/// <summary>
	/// Builds the scoreboard from the first howMany competitors, ranked by total score, and sends
	/// five newline-joined columns to the Announcer. Competitors come in index order, so the
	/// player's row always appears first. Update calls this every frame during the reveal, so it
	/// returns early when the row count is unchanged.
	/// </summary>
	private void DisplayCompetitorScores(int howMany)
	{
		howMany = Mathf.Clamp(howMany, 1, 5);
		if (competitionScoreboardNames.Count == howMany)
			return;
		
		// Only a full five-row board counts as done, which lets NextRound move on.
		showScoresDone = (howMany == 5);
		
		guiManager.ShowEndRunHeadings();
		
		competitionScoreboardNames.Clear();
		competitionScoreboardRun1.Clear();
		competitionScoreboardRun2.Clear();
		competitionScoreboardRun3.Clear();
		competitionScoreboardTotal.Clear();
		competitorScoreSorted.Clear();
		
		for (int x = 0; x < howMany; x++)
		{
			competitionScoreboardNames.Add(emptyString);
			competitionScoreboardRun1.Add(emptyString);
			competitionScoreboardRun2.Add(emptyString);
			competitionScoreboardRun3.Add(emptyString);
			competitionScoreboardTotal.Add(emptyString);
			
			// Only the competitors being revealed are ranked, so rows can reorder as more are
			// added.
			competitorScoreSorted.Add(competitorScoresTotal[x]);
		}
		
		// Sort then Reverse puts the highest total first.
		competitorScoreSorted.Sort();
		competitorScoreSorted.Reverse();
		
		string colourTag;
		// The player's rows use the player tags. The highlight variants mark runs that do not
		// count toward the total and runs not yet ridden.
		string defaultColourTag = "[#ffffffff]";
		string playerColourTag = "[#ff4400ff]";
		string defaultHighlightColourTag = "[#ffffff55]";
		string playerHighlightColourTag = "[#ff440055]";
		
		for (int x = 0; x < howMany; x++)
		{
			for (int y = 0; y < howMany; y++)
			{
				// For competitor x, this finds the first row y holding an equal total. That slot
				// is set to -1, so a second competitor with the same total lands in the next row.
				// Totals are averages of 0 to 10 scores, so -1 never matches one.
				if (competitorScoresTotal[x] == (float)competitorScoreSorted[y])
				{
					competitorScoreSorted[y] = -1f;
					
					colourTag = (x == 0) ? playerColourTag : defaultColourTag;
					
					competitionScoreboardNames[y] = colourTag + competitorNames[x] ;
					
					// Uses the same test as GenerateCompetitorScores for whether run 1 counts
					// toward the total, so a dropped run gets the highlight tag.
					if (competitorScoresR1[x] >= competitorScoresR2[x] || 
					    competitorScoresR1[x] >= competitorScoresR3[x])
					{
						colourTag = (x == 0) ? playerColourTag : defaultColourTag;
					}
					else
					{
						colourTag = (x == 0) ? playerHighlightColourTag : defaultHighlightColourTag;
					}
					competitionScoreboardRun1[y] = colourTag + string.Format("{0:0.00}", competitorScoresR1[x]);
					
					// Runs not yet ridden show a dash instead of their zero score.
					if (round >= 2)
					{
						if (competitorScoresR2[x] > competitorScoresR1[x] || 
							competitorScoresR2[x] >= competitorScoresR3[x])
						{
							colourTag = (x == 0) ? playerColourTag : defaultColourTag;
						}
						else
						{
							colourTag = (x == 0) ? playerHighlightColourTag : defaultHighlightColourTag;
						}
						competitionScoreboardRun2[y] = colourTag + string.Format("\t{0:0.00}", competitorScoresR2[x]);
					}
					else
					{
						colourTag = (x == 0) ? playerHighlightColourTag : defaultHighlightColourTag;
						competitionScoreboardRun2[y] = colourTag + "\t  -  ";
					}
					
					if (round >= 3)
					{
						if (competitorScoresR3[x] > competitorScoresR1[x] || 
							competitorScoresR3[x] > competitorScoresR2[x])
						{
							colourTag = (x == 0) ? playerColourTag : defaultColourTag;
						}
						else
						{
							colourTag = (x == 0) ? playerHighlightColourTag : defaultHighlightColourTag;
						}
						competitionScoreboardRun3[y] = colourTag + string.Format("\t{0:0.00}", competitorScoresR3[x]);
					}
					else
					{
						colourTag = (x == 0) ? playerHighlightColourTag : defaultHighlightColourTag;
						competitionScoreboardRun3[y] = colourTag + "\t  -  ";
					}
					
					colourTag = (x == 0) ? playerColourTag : defaultColourTag;
					competitionScoreboardTotal[y] = colourTag + string.Format("\t\t{0:0.00}", competitorScoresTotal[x]);
					break;
				}
			}
		}
		
		string names = emptyString;
		string totalRuns1 = emptyString;
		string totalRuns2 = emptyString;
		string totalRuns3 = emptyString;
		string totalScores = emptyString;
		
		// Joins each column into one newline-separated string, one line per row, in ranked order.
		for (int x = 0; x < competitionScoreboardNames.Count; x++)
		{
			names = names + competitionScoreboardNames[x] + "\n";
			totalRuns1 = totalRuns1 + competitionScoreboardRun1[x] + "\n";
			totalRuns2 = totalRuns2 + competitionScoreboardRun2[x] + "\n";
			totalRuns3 = totalRuns3 + competitionScoreboardRun3[x] + "\n";
			totalScores = totalScores + competitionScoreboardTotal[x] + "\n";
		}
		
		// Blanks the judgement suggestion shown by ShowEndRunScreen before the scores are sent.
		Announcer.instance.AnnounceCompetitionJudgementSuggestion(emptyString);
		Announcer.instance.AnnounceCompetitionScores(names, totalRuns1, totalRuns2, totalRuns3, totalScores);
	}
	
	/// <summary>
	/// Picks the first non-zero of the debug length, the level's override and then gameLength. For
	/// example, with no debug value and an override of 90, a run lasts 90 seconds.
	/// </summary>
	public override float GetGameLength()
	{
		if (GlobalGameOptions.dbgGameLength != 0)
		{
			return GlobalGameOptions.dbgGameLength;
		}
		if (levelAttributes != null && levelAttributes.competitionLengthOverride != 0)
		{
			return levelAttributes.competitionLengthOverride;
		}
		return gameLength;
	}
	
	public override void OnPlayerDie()
	{
		base.OnPlayerDie();
		// Death ends the run at once.
		EndGame();
	}
	
	public override void OnLevelExit()
	{
		base.OnLevelExit();
		EndGame();
	}
	
	public override void OnGhostRunPlaybackFinished()
	{
		base.OnGhostRunPlaybackFinished();
		
		// Playback finishing during a live run is ignored; between runs it returns to the end-run
		// screen.
		if (!IsGameOn())
		{
			ShowEndRunScreen();
		}
	}
	
	/// <summary>
	/// Guarded by IsGameOn, so when several triggers (time out, death, level exit) fire in one run,
	/// the round is scored only once. GenerateCompetitorScores must run here, before End and
	/// NextRound read the placings.
	/// </summary>
	protected override void EndGame()
	{
		if (IsGameOn())
		{
			base.EndGame();
			
			GenerateCompetitorScores();
			
			Announcer.instance.ShowPopupTitleForEndOfRun();
			
			// set scoreboard entry
			Scoreboard.instance.UpdateCompetitionScores(GetGameMode(), GetGameDifficulty(), 
				GetMapId(), GetJudgementScore());
			
			Announcer.instance.AnnounceLastTrickStringWon(string.Format("Score: {0:0.00}", GetJudgementScore()));
			Announcer.instance.AnnounceLastComboStringWon(string.Format("Style: {0:0.00}  Variety: {1:0.00}  Consistency: {2:0.00}", 
				GetJudgementScoreForStyle(), GetJudgementScoreForVariety(), GetJudgementScoreForConsistency()));
			Announcer.instance.AnnounceLastComboScoreWon(emptyString);
			
			Flurry.OnEndCompetitionRun(playerBMX, bikeTrick, GetJudgementScore());
			// Keeps Update's countdown branch from restarting the run between rounds.
			countdownTime = 0;
			
			// End runs three seconds later, unless PrepareGame cancels it because a new game has
			// started first.
			Invoke("End", 3);
		}
	}
	
	private void End()
	{
		// The ghost run is finished with true and the score only when HasExistingGhostRunForLevel
		// returns false for this mode, difficulty, map and score; otherwise it gets false and 0.
		if (!GhostRun.HasExistingGhostRunForLevel(GetGameMode(), GetGameDifficulty(), 
			GetMapId(), GetJudgementScore()))
		{
			ghostRun.FinishGhostRun(true, GetJudgementScore());
		}
		else
		{
			ghostRun.FinishGhostRun(false, 0);
		}
		
		// A flawless run means first place in this round with no crashes.
		if (GetRoundPlacing() == 1 && numCrashes == 0)
		{
			Scoreboard.instance.MarkAchievement(ACHIEVEMENT.FLAWLESS_RUN, true);
		}
		
		// Shows any new achievements first, then calls ShowEndRunScreen.
		guiManager.ShowNewAchievements(ShowEndRunScreen, true);
	}
	
	/// <summary>
	/// Place is 1 plus the number of computer competitors with a strictly higher total, so ties go
	/// in the player's favour. For example, the player's 7.5 against 8, 7.5, 6 and 9 gives place 3.
	/// </summary>
	private int GetCurrentPlacing()
	{
		int placing = 1;
		
		if (competitorScoresTotal[0] < competitorScoresTotal[1]) placing++;
		if (competitorScoresTotal[0] < competitorScoresTotal[2]) placing++;
		if (competitorScoresTotal[0] < competitorScoresTotal[3]) placing++;
		if (competitorScoresTotal[0] < competitorScoresTotal[4]) placing++;
		
		if (dbgTestPlacing > 0)
		{
			placing = dbgTestPlacing;
		}
		
		return placing;
	}
	
	/// <summary>
	/// Same rule as GetCurrentPlacing, but applied to the current round's scores; any round other
	/// than 1 or 2 reads the round 3 array.
	/// </summary>
	private int GetRoundPlacing()
	{
		float[] competitorScoresRx;
		
		if (round == 1)
		{
			competitorScoresRx = competitorScoresR1;
		}
		else if (round == 2)
		{
			competitorScoresRx = competitorScoresR2;
		}
		else
		{
			competitorScoresRx = competitorScoresR3;
		}
		
		int placing = 1;
		
		if (competitorScoresRx[0] < competitorScoresRx[1]) placing++;
		if (competitorScoresRx[0] < competitorScoresRx[2]) placing++;
		if (competitorScoresRx[0] < competitorScoresRx[3]) placing++;
		if (competitorScoresRx[0] < competitorScoresRx[4]) placing++;
		
		if (dbgTestPlacing > 0)
		{
			placing = dbgTestPlacing;
		}
		
		return placing;
	}
	
	protected override bool ShowStartLevelScreen()
	{
		base.ShowStartLevelScreen();
		// Titles the start screen with the map name and passes the run length.
		guiManager.ShowStartCompetitionScreen(string.Format("{0} Competition", GetMapTitle()), GetGameLength());
		Announcer.instance.ClearAnnouncements();
		return true;
	}
	
	private void ShowEndRunScreen()
	{
		// Resets the reveal flags so the next NextRound starts the scoreboard reveal from the
		// first row.
		showScores = false;
		showScoresDone = false;
		guiManager.ShowEndRunScreen();
		Announcer.instance.ClearAnnouncements();
		Announcer.instance.AnnounceCompetitionRun(round);
		Announcer.instance.AnnounceCompetitionScoreConsistency(string.Format("{0:0.00}", GetJudgementScoreForConsistency()));
		Announcer.instance.AnnounceCompetitionScoreStyle(string.Format("{0:0.00}", GetJudgementScoreForStyle()));
		Announcer.instance.AnnounceCompetitionScoreVariety(string.Format("{0:0.00}", GetJudgementScoreForVariety()));
		Announcer.instance.AnnounceCompetitionScoreTotal(string.Format("{0:0.00}", GetJudgementScore()));
		Announcer.instance.AnnounceCompetitionJudgementSuggestion( GetJudgementSuggestion() );
	}
	
	/// <summary>
	/// Records the player's score for the current round and draws a random score for each computer
	/// competitor, then updates the totals. In round 1 the total is the run score, in round 2 it is
	/// the mean of two runs, and in round 3 it is the mean of the two best of three.
	/// </summary>
	private void GenerateCompetitorScores()
	{
		if (round == 1)
		{
			competitorScoresR1[0] = GetJudgementScore();
			// Random.Range with float arguments returns a value between minBotScore and
			// maxBotScore, here 5 to 9.
			competitorScoresR1[1] = UnityEngine.Random.Range(minBotScore, maxBotScore);
			competitorScoresR1[2] = UnityEngine.Random.Range(minBotScore, maxBotScore);
			competitorScoresR1[3] = UnityEngine.Random.Range(minBotScore, maxBotScore);
			competitorScoresR1[4] = UnityEngine.Random.Range(minBotScore, maxBotScore);
			
			competitorScoresTotal[0] = competitorScoresR1[0];
			competitorScoresTotal[1] = competitorScoresR1[1];
			competitorScoresTotal[2] = competitorScoresR1[2];
			competitorScoresTotal[3] = competitorScoresR1[3];
			competitorScoresTotal[4] = competitorScoresR1[4];
		}
		else if (round == 2)
		{
			competitorScoresR2[0] = GetJudgementScore();
			competitorScoresR2[1] = UnityEngine.Random.Range(minBotScore, maxBotScore);
			competitorScoresR2[2] = UnityEngine.Random.Range(minBotScore, maxBotScore);
			competitorScoresR2[3] = UnityEngine.Random.Range(minBotScore, maxBotScore);
			competitorScoresR2[4] = UnityEngine.Random.Range(minBotScore, maxBotScore);
			
			// For example, runs of 6.00 and 8.00 give a total of 7.00.
			competitorScoresTotal[0] = (competitorScoresR1[0]+competitorScoresR2[0])/2;
			competitorScoresTotal[1] = (competitorScoresR1[1]+competitorScoresR2[1])/2;
			competitorScoresTotal[2] = (competitorScoresR1[2]+competitorScoresR2[2])/2;
			competitorScoresTotal[3] = (competitorScoresR1[3]+competitorScoresR2[3])/2;
			competitorScoresTotal[4] = (competitorScoresR1[4]+competitorScoresR2[4])/2;
		}
		else if (round == 3)
		{
			competitorScoresR3[0] = GetJudgementScore();
			competitorScoresR3[1] = UnityEngine.Random.Range(minBotScore, maxBotScore);
			competitorScoresR3[2] = UnityEngine.Random.Range(minBotScore, maxBotScore);
			competitorScoresR3[3] = UnityEngine.Random.Range(minBotScore, maxBotScore);
			competitorScoresR3[4] = UnityEngine.Random.Range(minBotScore, maxBotScore);

			// Each run is added only if it passes its test against the other two. For example,
			// with runs 7, 8 and 6, run 1 counts (7 >= 6), run 2 counts (8 > 7) and run 3 does not
			// (6 is below both), so the total is (7 + 8) / 2 = 7.5. With three equal runs, runs 1
			// and 2 count and run 3 is dropped.
			for (int x = 0; x < 5; x++)
			{
				competitorScoresTotal[x] = 0;
				
				if (competitorScoresR1[x] >= competitorScoresR2[x] || 
				    competitorScoresR1[x] >= competitorScoresR3[x])
				{
					competitorScoresTotal[x] += competitorScoresR1[x];
				}
				
				if (competitorScoresR2[x] > competitorScoresR1[x] || 
					competitorScoresR2[x] >= competitorScoresR3[x])
				{
					competitorScoresTotal[x] += competitorScoresR2[x];
				}
				
				if (competitorScoresR3[x] > competitorScoresR1[x] ||
					competitorScoresR3[x] > competitorScoresR2[x])
				{
					competitorScoresTotal[x] += competitorScoresR3[x];
				}
				
				competitorScoresTotal[x] /= 2;
			}
		}
	}
	
	/// <summary>
	/// Mean of the three category scores, rounded to two decimals; for example, 7, 8 and 6.5 give
	/// 7.1666, which rounds to 7.17.
	/// </summary>
	private float GetJudgementScore()
	{
		float score = (GetJudgementScoreForConsistency() + GetJudgementScoreForStyle() + 
			GetJudgementScoreForVariety()) / 3;
		
		score = Mathf.RoundToInt(score * 100) / 100f;
		return score;
	}
	
	private string GetJudgementSuggestion()
	{
		string suggestion = emptyString;
		
		// Below 8, the hint targets the lowest category, with ties going to consistency and then
		// to style. A category whose sub-scores are all at least 6.5 adds nothing, which leaves
		// the suggestion empty.
		if (GetJudgementScore() < 8)
		{
			if (GetJudgementScoreForConsistency() <= GetJudgementScoreForStyle() && 
			    GetJudgementScoreForConsistency() <= GetJudgementScoreForVariety())
			{
				if (GetJudgementScoreForConsistency() < 6.5f)
				{
					suggestion += "You are not consistent in performing tricks without crashing. ";
				}
			}
			else if (GetJudgementScoreForStyle() <= GetJudgementScoreForConsistency() && 
			    GetJudgementScoreForStyle() <= GetJudgementScoreForVariety())
			{
				if (GetScoreForAvgComboLength() < 6.5f)
				{
					suggestion += "Your combos are too short. Try doing more tricks per combo. ";
				}
				
				if (GetScoreForTrickRate() < 6.5f)
				{
					suggestion += "You are not active enough. Go hard or go home! ";
				}
			}
			else
			{
				bool hasSuggestionForVariety = false;
				if (GetScoreForTotalVariety() < 6.5f)
				{
					suggestion += "Boring. Stop doing the same tricks. ";
					hasSuggestionForVariety = true;
				}
				
				if (GetScoreForAvgComboVariety() < 6.5f)
				{
					suggestion += "Do combos with as many different tricks as you can. ";
					hasSuggestionForVariety = true;
				}
				
				if (hasSuggestionForVariety)
				{
					// Appends the four least used tricks reported by bikeTrick.
					suggestion += "Least used tricks: " + bikeTrick.GetLeastPopular(4);
				}
			}
		}
		else
		{
			suggestion = "Awesome!";
		}
		
		return suggestion;
	}
	
	/// <summary>
	/// Rates that earn a full 10. Mathf.Lerp clamps its factor to 0 to 1, so each sub-score runs
	/// from 0 to 10 and anything above the target still scores 10.
	/// </summary>
	private float tricksPerCrashFor10 = 15;
	private float tricksPerSecondFor10 = 0.5f;
	private float avgComboLengthFor10 = 5;
	private float avgComboVarietyFor10 = 5;
	
	private float GetJudgementScoreForConsistency()
	{
		// For example, 12 tricks with 1 crash gives 12 / 2 = 6 tricks per crash; 6 / 15 = 0.4, for
		// a score of 4.00.
		float score = Mathf.Lerp(0, 10, GetTricksPerCrash() / tricksPerCrashFor10);
		score = Mathf.RoundToInt(score * 100) / 100f;
		return score;
	}
	
	private float GetTricksPerCrash()
	{
		// Adding 1 to the crash count avoids dividing by zero; a crash-free run counts its full
		// number of tricks.
		return bikeTrick.GetNumberOfTricks() / (numCrashes+1f);
	}
	
	private float GetJudgementScoreForStyle()
	{
		float score = (GetScoreForAvgComboLength() + GetScoreForTrickRate()) / 2;
		score = Mathf.RoundToInt(score * 100) / 100f;
		return score;
	}
	
	private float GetScoreForAvgComboLength()
	{
		return Mathf.Lerp(0, 10, bikeTrick.GetAverageComboLength() / avgComboLengthFor10);
	}
	
	private float GetScoreForTrickRate()
	{
		return Mathf.Lerp(0, 10, GetTricksPerSecond() / tricksPerSecondFor10);
	}
	
	private float GetTricksPerSecond()
	{
		// Elapsed seconds are GetGameLength minus the time left, floored at 1. For example, 20
		// tricks after 60 seconds is 0.33 per second, and 0.33 / 0.5 gives 6.67 in
		// GetScoreForTrickRate.
		return bikeTrick.GetNumberOfTricks() / Mathf.Max(1, GetGameLength() - gameTime);
	}
	
	private float GetJudgementScoreForVariety()
	{
		float score = (GetScoreForTotalVariety() + GetScoreForAvgComboVariety()) / 2;
		score = Mathf.RoundToInt(score * 100) / 100f;
		return score;
	}
	
	private float GetScoreForTotalVariety()
	{
		// The cast keeps the fraction of possible tricks used from being truncated when both
		// counts are integers.
		return Mathf.Lerp(0, 10, (float)bikeTrick.GetVarietyUsed() / bikeTrick.GetVarietyPossible());
	}
	
	private float GetScoreForAvgComboVariety()
	{
		return Mathf.Lerp(0, 10, bikeTrick.GetAverageComboVariety() / avgComboVarietyFor10);
	}
}
