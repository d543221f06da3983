using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows effects that are child objects found by name. An effect stays active until effectTime
/// passes without another call, so calling it every frame keeps it running.
/// </summary>
public class TimedEffects : MonoBehaviour
{
	private const float effectTime = 0.25f;
	
	private Dictionary<string, float> shownUntil = new Dictionary<string, float>();
	private List<string> expired = new List<string>();
	
	void Update()
	{
		foreach (KeyValuePair<string, float> entry in shownUntil)
		{
			if (Time.time >= entry.Value)
			{
				expired.Add(entry.Key);
			}
		}
		foreach (string name in expired)
		{
			shownUntil.Remove(name);
			transform.Find(name).gameObject.SetActive(false);
		}
		expired.Clear();
	}
	
	protected void Show(string name)
	{
		Transform fx = transform.Find(name);
		if (fx == null) return;
		
		fx.gameObject.SetActive(true);
		shownUntil[name] = Time.time + effectTime;
	}
	
	protected void Show(string name, Vector3 position)
	{
		Transform fx = transform.Find(name);
		if (fx == null) return;
		
		fx.position = position;
		Show(name);
	}
	
	protected bool IsShown(string name)
	{
		return shownUntil.ContainsKey(name);
	}
}
