using UnityEngine;

/// <summary>
/// The button schemes: pedal and brake buttons held down, the lean from the device tilt.
/// </summary>
public abstract class PlayerInputButtons : PlayerInput
{
	public UIButton pedalButton;
	public UIButton brakeButton;
	
	public override void Awake()
	{
		base.Awake();
		pedalButton.SetInputDelegate(PedalButtonDelegate);
		brakeButton.SetInputDelegate(BrakeButtonDelegate);
	}
	
	void PedalButtonDelegate(ref POINTER_INFO ptr)
	{
		pedal = IsDown(ptr) || pedal && !IsUp(ptr);
	}
	
	void BrakeButtonDelegate(ref POINTER_INFO ptr)
	{
		brake = IsDown(ptr) || brake && !IsUp(ptr);
	}
	
	protected override void ReadControls()
	{
		lean = ReadTilt();
	}
}
