/// <summary>
/// Gives layer 31 the name NOTHING, its only member.
/// </summary>
public enum Layers
{
	NOTHING = 31
}
