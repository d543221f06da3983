using UnityEngine;

/// <summary>
/// An on-screen stick, used by both stick modes: right pedals, left brakes, up leans back and down leans forward;
/// jump, trick and grind buttons.
/// </summary>
public class PlayerInputStick : PlayerInput
{
	protected override void ReadControls()
	{
		Vector2 stick = ReadTouch();
		SlidePedal(stick.x);
		lean = Mathf.Abs(stick.y) > 0.1f ? -stick.y : 0f;
	}
}
