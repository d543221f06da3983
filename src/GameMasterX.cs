using UnityEngine;

/// <summary>
/// Static access to the scene's GameMaster. In the in-game scene the first call makes it, of the class that
/// runs GlobalGameOptions.GetSmartGameMode(); elsewhere there is none.
/// </summary>
public static class GameMasterX
{
	private static GameMaster instance;
	
	public static GameMaster Instance()
	{
		if (!HasInstance() && Application.loadedLevel == (int)SCENES.IN_GAME)
		{
			GameObject go = new GameObject("GameMaster");
			switch (GlobalGameOptions.GetSmartGameMode())
			{
			case GAME_MODE.TIMED:
				instance = go.AddComponent<GameMasterTimed>();
				break;
			case GAME_MODE.STORY:
				instance = go.AddComponent<GameMasterChallenge>();
				break;
			case GAME_MODE.COMPETITION:
				instance = go.AddComponent<GameMasterCompetition>();
				break;
			case GAME_MODE.FREERIDE:
				instance = go.AddComponent<GameMasterFreeride>();
				break;
			case GAME_MODE.PLAYBACK:
				instance = go.AddComponent<GameMasterPlayback>();
				break;
			case GAME_MODE.GHOST_RECORDER:
				instance = go.AddComponent<GameMasterGhostRecorder>();
				break;
			default:
				instance = go.AddComponent<GameMasterNone>();
				break;
			}
		}
		return instance;
	}
	
	public static bool HasInstance()
	{
		if (instance == null)
		{
			instance = Object.FindObjectOfType(typeof(GameMaster)) as GameMaster;
		}
		return instance != null;
	}
}
