/*
 * Marks the player's bike stationary while a collider named Rider stays in its trigger; it stays
 * active only in ghost recorder mode.
 */
using UnityEngine;

public class StopMarker : MonoBehaviour {
	
	public	Bicycle		playerBMX;	
	
	// Use this for initialization
	void Start ()
	{
		if ( GameMasterX.Instance().GetGameMode() != GAME_MODE.GHOST_RECORDER )
		{
			gameObject.active = false;
		}
	}

    void OnTriggerStay(Collider c)
    {			
		if ( c.gameObject.name == "Rider" && !playerBMX.IsPedaling() && !playerBMX.IsJumping() && !playerBMX.IsCompressing() && !playerBMX.IsTricking() )
		{
			playerBMX.SetStationary(true);
		}        
    }	
}
