using UnityEngine;

public class PlayerInputSimplified : MonoBehaviour
{
	private const string notYet = "issue 9: Bicycle, crash body and the five control schemes";
	
	public void Restart()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public bool IsSimulationMode()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void SetSimulationMode(bool simulation)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void HintTrickButtonPress(BIKE_TRICK trick)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void HintGrindButtonPress(BIKE_TRICK trick)
	{
		throw new System.NotImplementedException(notYet);
	}
}
