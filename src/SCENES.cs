/// <summary>
/// Two named values: MAIN_MENU is 0 and IN_GAME is 1.
/// </summary>
public enum SCENES
{
	MAIN_MENU = 0,
	IN_GAME = 1
}
