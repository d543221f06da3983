/*
 * Runs a free-ride session with no countdown or timer: the run starts as soon as the level is
 * ready and ends when the player dies. End then shows new achievements, followed by a summary of
 * trick counts and the most and least used tricks. An analytics session opens on the first
 * PrepareGame and closes in OnDestroy.
 */
using UnityEngine;

public class GameMasterFreeride : GameMaster
{
	private bool flurrySessionStarted = false;
	
	protected override void PrepareGame()
	{
		base.PrepareGame();
		
		if (!flurrySessionStarted)
		{
			flurrySessionStarted = true;
			Flurry.StartFreerideSession();
		}
		
		// Cancels an End still pending from the previous run.
		CancelInvoke("End");
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();

		if (flurrySessionStarted)
		{
			Flurry.EndFreerideSession();
		}
	}
	
	protected override void OnReadyToBegin()
	{
		base.OnReadyToBegin();
		Announcer.instance.ClearAnnouncements();
		
		// Starts straight away, with no countdown.
		StartGame();
	}
	
	public override bool ShouldShowComboScore()
	{
		return true;
	}
	
	public override bool ShouldShowBestComboScore()
	{
		return true;
	}

	public override void OnPlayerDie()
	{
		base.OnPlayerDie();
		EndGame();
	}
	
	protected override void EndGame()
	{
		base.EndGame();
		// With no lives left it shows game over; otherwise it just marks the end of this run.
		if (numLives == 0)
		{
			Announcer.instance.ShowPopupTitleForGameOver();
		}
		else
		{
			Announcer.instance.ShowPopupTitleForEndOfRun();
		}
		// Three-second delay before the achievements and summary appear.
		Invoke("End", 3);
	}
	
	private void End()
	{
		guiManager.ShowNewAchievements(ShowEndLevelScreen, true);
	}
	
	protected override bool ShowStartLevelScreen()
	{
		base.ShowStartLevelScreen();
		
		// The bool tests use Unity's check for destroyed objects, so a missing GUI or announcer is
		// skipped instead of throwing.
		if (guiManager)
		{
			guiManager.ShowStartFreerideScreen(string.Format("{0} - Free Ride", GetMapTitle()));
		}
		if (Announcer.instance)
		{
			Announcer.instance.ClearAnnouncements();
		}
		
		return true;
	}
	
	public override string GetPausedMenuText()
	{
		string status = emptyString;
		
		status += string.Format("\nTotal Tricks: {0:0}", bikeTrick.GetNumberOfTricks());
		status += string.Format("\nTotal Variety: {0:0}", bikeTrick.GetVarietyUsed());
		// {0:0.#} shows at most one decimal place, so 2.46 shows as 2.5 and 3.0 as 3.
		status += string.Format("\nAvg Combo Length: {0:0.#}", bikeTrick.GetAverageComboLength());
		status += string.Format("\nAvg Combo Variety: {0:0.#}", bikeTrick.GetAverageComboVariety());
		status += string.Format("\nMost Used Trick:\n{0}", bikeTrick.GetMostPopular(1));
		status += string.Format("\nLeast Used Trick:\n{0}", bikeTrick.GetLeastPopular(1));
		
		return status;
	}
	
	private void ShowEndLevelScreen()
	{
		string statusFront = emptyString;
		string statusBack = emptyString;
		
		statusFront += string.Format("\nTotal Tricks: {0:0}", bikeTrick.GetNumberOfTricks());
		statusFront += string.Format("\nTotal Variety: {0:0}", bikeTrick.GetVarietyUsed());
		statusFront += string.Format("\nAvg Combo Length: {0:0.#}", bikeTrick.GetAverageComboLength());
		statusFront += string.Format("\nAvg Combo Variety: {0:0.#}", bikeTrick.GetAverageComboVariety());
		
		// The five most and five least used tricks follow the front stats, separated by a blank
		// line.
		statusBack += string.Format("Most Used Tricks:\n{0}", bikeTrick.GetMostPopular(5));
		statusBack += string.Format("\n\nLeast Used Tricks:\n{0}", bikeTrick.GetLeastPopular(5));
		
		guiManager.ShowEndFreerideLevelScreen(statusFront + "\n\n" + statusBack);
		Announcer.instance.ClearAnnouncements();
	}
}
