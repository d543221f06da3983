using UnityEngine;

public class GameMasterNone : GameMaster
{
	protected override void StartGame()
	{
		base.StartGame();
		isGameOn = false;	// so game never really begins
	}
	
	/// <summary>
	/// The player can never control the bike in this mode.
	/// </summary>
	public override bool CanAcceptPlayerInput()
	{
		return false;
	}
}
