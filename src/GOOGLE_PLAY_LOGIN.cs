/// <summary>
/// A login state with three values; NONE is zero, the enum's default.
/// </summary>
public enum GOOGLE_PLAY_LOGIN
{
	NONE = 0,
	TRUE,
	FALSE
}
