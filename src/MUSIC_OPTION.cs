/// <summary>
/// A two-value music setting, where ON is 0 and OFF is 1.
/// </summary>
public enum MUSIC_OPTION
{
	ON,
	OFF
}
