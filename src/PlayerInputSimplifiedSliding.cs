/// <summary>
/// The sliding controls, but the trick and grind buttons always take the next unlocked trick or grind.
/// </summary>
public class PlayerInputSimplifiedSliding : PlayerInputSliding
{
	protected override bool IsSimplified()
	{
		return true;
	}
}
