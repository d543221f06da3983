using UnityEngine;

/// <summary>
/// The crash body, shown where the rider crashed.
/// </summary>
public class DeadPlayer : MonoBehaviour
{
	public void Show(Vector3 position, Quaternion rotation)
	{
		transform.position = position;
		transform.rotation = rotation;
		gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
