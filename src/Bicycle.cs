using UnityEngine;

/// <summary>
/// The player's bike.
/// </summary>
public class Bicycle : MonoBehaviour
{
	private const string notYet = "issue 9: Bicycle, crash body and the five control schemes";
	
	public void AddScoreToPowerUpTime(int score)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public float GetHeight()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void SetWheelLocalRotation(Quaternion rotation, bool isRear)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public int GetBulletTimeCount()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public int GetTurboTimeCount()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void ActivateBulletTime()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void ActivateTurboTime()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public bool IsPedaling()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public bool IsJumping()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public bool IsCompressing()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public bool IsTricking()
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void SetStationary(bool stationary)
	{
		throw new System.NotImplementedException(notYet);
	}
	
	public void Disable()
	{
		throw new System.NotImplementedException(notYet);
	}
}
