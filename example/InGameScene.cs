// The in-game scene (SCENES.IN_GAME). Filled in by issue 7 "GameMaster, GameMasterX and the in-game scene".
using UnityEngine;

public static class InGameScene
{
	public static void Register()
	{
		Host.RegisterScene((int)SCENES.IN_GAME, () => { });
	}
}
