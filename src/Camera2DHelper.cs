/*
 * Holds velocity, altitude and a look-ahead switch that Camera2D reads.
 */
using UnityEngine;

public class Camera2DHelper : MonoBehaviour
{
	public Vector3 velocity = new Vector3(0, 0, 0);
	public float altitude = 0;
	public bool allowLookAhead = true;
}
