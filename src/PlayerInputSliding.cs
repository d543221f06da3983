/// <summary>
/// The sliding schemes: a touch slid right pedals and left brakes, the lean from the device tilt.
/// </summary>
public abstract class PlayerInputSliding : PlayerInput
{
	protected override void ReadControls()
	{
		SlidePedal(ReadTouch().x);
		lean = ReadTilt();
	}
}
