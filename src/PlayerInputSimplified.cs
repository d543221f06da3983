/// <summary>
/// The standard buttons, but the trick and grind buttons always take the next unlocked trick or grind.
/// </summary>
public class PlayerInputSimplified : PlayerInputButtons
{
	protected override bool IsSimplified()
	{
		return true;
	}
}
