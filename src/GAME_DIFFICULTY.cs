/// <summary>
/// Difficulty levels; EASY gives auto balance and the easy challenge count.
/// </summary>
public enum GAME_DIFFICULTY
{
	NULL = 0,
	EASY,
	NORMAL
}
