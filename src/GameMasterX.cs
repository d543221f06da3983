/// <summary>
/// Static access to the scene's GameMaster.
/// </summary>
public static class GameMasterX
{
	public static GameMaster Instance()
	{
		throw new System.NotImplementedException("issue 7: GameMaster, GameMasterX and the in-game scene");
	}
	
	public static bool HasInstance()
	{
		throw new System.NotImplementedException("issue 7: GameMaster, GameMasterX and the in-game scene");
	}
}
