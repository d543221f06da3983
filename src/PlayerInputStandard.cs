/// <summary>
/// Pedal, brake, jump, trick and grind buttons; tilt to lean.
/// </summary>
public class PlayerInputStandard : PlayerInputButtons
{
}
