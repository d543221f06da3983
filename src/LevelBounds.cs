using UnityEngine;

/// <summary>
/// World-space edges of a level, used to keep the camera inside it.
/// </summary>
public class LevelBounds : MonoBehaviour
{
	public Rect bounds;
}
