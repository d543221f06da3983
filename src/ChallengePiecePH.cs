/// <summary>
/// The BMX Ninja's placeholder. The level sets the combo its challenge asks for: each trick with its
/// count, seconds or metres (the param BikeTrick gives the trick), in the order they are to be done.
/// </summary>
public class ChallengePiecePH : CollectablePiecePH
{
	public BIKE_TRICK[] combo = new BIKE_TRICK[0];
	public float[] comboParams = new float[0];
}
