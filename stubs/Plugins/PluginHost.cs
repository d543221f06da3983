// Plain stand-in for the plug-ins' native side: holds what the host sets (the signed-in user's name) and hands
// the plug-ins' answers back to the game on the next frame, as the native plug-ins do (answers left from an
// engine reset are dropped).
using System.Collections.Generic;
using UnityEngine;

public class PluginHost : MonoBehaviour
{
	public static string UserName = "Player";

	static PluginHost runner;
	static List<System.Action> pending = new List<System.Action>();

	internal static void Later(System.Action answer)
	{
		if (runner == null)
		{
			pending.Clear();
			GameObject go = new GameObject("PluginHost");
			DontDestroyOnLoad(go);
			runner = go.AddComponent<PluginHost>();
		}
		pending.Add(answer);
	}

	void Update()
	{
		List<System.Action> now = pending;
		pending = new List<System.Action>();
		foreach (System.Action answer in now)
			answer();
	}
}
