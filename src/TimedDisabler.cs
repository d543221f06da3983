/*
 * Deactivates its GameObject once timeout seconds of frame time pass; each enable restarts the
 * count.
 */
using UnityEngine;

public class TimedDisabler : MonoBehaviour
{
	private	float 			timer = default(float);
	public 	float 			timeout = 3f;
	
	void OnEnable ()
	{
		timer = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		timer += Time.deltaTime;
		
		if ( timer >= timeout )
		{
			gameObject.active = false;
		}
	}
}
