/// <summary>
/// A hardware enum whose only member is NONE, valued zero.
/// </summary>
public enum CONTROLLER_HARDWARE
{
	NONE = 0
}
