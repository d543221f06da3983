/// <summary>
/// Slide a touch to pedal or brake; jump, trick and grind buttons; tilt to lean.
/// </summary>
public class PlayerInputStandardSliding : PlayerInputSliding
{
}
