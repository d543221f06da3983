using UnityEngine;

/// <summary>
/// While a trigger touches the ray, the wheel's local rotation is copied onto the bicycle.
/// </summary>
public class WheelRay : MonoBehaviour {
	public Bicycle bicycle;
	// used by the design tool to show wheel rotation when nudging wheels up and down.
	public bool isRear = true;
	
	private Transform myTransform;
	
	void Awake()
	{
		myTransform = transform;
	}
	
	public void OnTriggerEnter() {
		bicycle.SetWheelLocalRotation(myTransform.localRotation, isRear);
	}
	
	public void OnTriggerStay() {
		bicycle.SetWheelLocalRotation(myTransform.localRotation, isRear);
	}
}
