// Small working replacement for EZ GUI: UIManager, the list of cameras whose ray masks decide which layers take input.
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public Camera rayCamera;
	public LayerMask rayMask = ~(1 << EZHost.NothingLayer);

	// The layer masks of the cameras that cast input rays, in camera order; none until a camera is added.
	readonly List<int> masks = new List<int>();

	public void AddCamera(Camera cam, LayerMask mask, float depth, int index)
	{
		masks.Insert(Mathf.Clamp(index, 0, masks.Count), mask.value);
	}

	public void RemoveCamera(int index)
	{
		if (index >= 0 && index < masks.Count) masks.RemoveAt(index);
	}

	// True when one of the cameras' masks takes this layer.
	internal bool HitsLayer(int layer)
	{
		foreach (int m in masks)
			if ((m & (1 << layer)) != 0) return true;
		return false;
	}
}
