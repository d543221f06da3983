//------------------------------------------------------------------------------
//  DO NOT modify this enum without also updating BIKEANDROID_THREE_AXIS_FAKE_BMX_Options.java
//  in the Driod Plugin project.
//------------------------------------------------------------------------------
public enum ACCELEROMETER_AXIS {
	/// <summary>
	/// The integer values have to match the Java option list named above, so keep the order fixed.
	/// </summary>
	NONE,
	X,
	INVERSE_X,
	Y,
	INVERSE_Y,
	Z,
	INVERSE_Z
}
