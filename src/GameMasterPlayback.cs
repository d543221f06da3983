/*
 * Replays the saved ghost run for the current level with player input off and the player and GUI
 * hidden, then shows the end-playback screen when it finishes.
 */
using UnityEngine;

public class GameMasterPlayback : GameMaster
{
	public override bool CanAcceptPlayerInput()
	{
		return false;
	}
	
	protected override void OnReadyToBegin()
	{
		base.OnReadyToBegin();
		EnablePlayerCamera();
		SetSpeedToNormal();
		
		playerBMX.Disable();
		deadPlayer.Hide();
		guiManager.HidePanels();
		guiManager.HideGameControls();
		// The mode comes from the global options rather than this game master.
		ghostRun.PlayGhostRunForLevel(GlobalGameOptions.GetGhostrunPlaybackGameMode(), 
			GetGameDifficulty(), GetMapId());
	}
	
	public override void OnGhostRunPlaybackFinished()
	{
		base.OnGhostRunPlaybackFinished();
		
		guiManager.ShowEndPlaybackLevelScreen();
		Announcer.instance.ClearAnnouncements();
	}
}
