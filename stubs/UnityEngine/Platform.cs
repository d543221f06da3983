// Plain stand-in for the Unity engine: Time, Screen, Input, Application, SystemInfo, Debug (state set by the Host).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Values here change only when the host sets them, not per frame or from a device, and
	/// LoadLevel only records the index in pendingLevel, where Unity loads that level.
	/// </summary>
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum ScreenOrientation { LandscapeLeft, LandscapeRight, AutoRotation }

	public enum DeviceOrientation { LandscapeLeft, LandscapeRight }

	public static class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
		public static ScreenOrientation orientation { get; set; }
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		/// <summary>
		/// Never set, so every touch has finger id 0, unlike Unity, where ids tell the fingers
		/// apart.
		/// </summary>
		public int fingerId { get; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		internal static readonly List<Touch> list = new List<Touch>();

		public static int touchCount { get { return list.Count; } }
		public static Vector3 acceleration { get; internal set; }
		public static DeviceOrientation deviceOrientation { get; } = DeviceOrientation.LandscapeLeft;

		public static Touch GetTouch(int index)
		{
			return list[index];
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		internal static int pendingLevel = -1;

		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string persistentDataPath { get { return Host.PersistentDataPath; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int loadedLevel { get; internal set; } = -1;

		public static void LoadLevel(int index)
		{
			pendingLevel = index;
		}

		public static void OpenURL(string url)
		{
			Host.OpenedUrls.Add(url);
			Host.Log("OpenURL: " + url);
		}
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS"; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Host.Log(message?.ToString() ?? "Null"); }
		public static void LogWarning(object message) { Host.Log("Warning: " + message); }
		public static void LogError(object message) { Host.Log("Error: " + message); }
	}
}
