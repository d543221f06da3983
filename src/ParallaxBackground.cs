using UnityEngine;

/// <summary>
/// A background layer; the camera moves it across the level, keeping half its size inside each edge.
/// </summary>
public class ParallaxBackground : MonoBehaviour
{
	public Rect dimensions;
}
