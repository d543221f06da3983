// Plain stand-in for the Unity engine: the host entry that does the Unity player's part (scenes, frames, input, prefs, log).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Drives the stub from outside: Frame advances one fixed frame, Reset restores engine lists,
	/// time, input, the zero-seeded Random and prefs, and Pause and Quit send the application
	/// messages to awake behaviours.
	/// </summary>
	public static class Host
	{
		internal static string pendingClick;

		public static string PrefsPath;
		public static string PersistentDataPath = "";
		internal const float FrameTime = 1f / 30f;
		public static Action<string> Log = Console.WriteLine;
		public static List<string> OpenedUrls = new List<string>();
		public static List<string> GuiLabels = new List<string>();	// drawn in the last OnGUI pass, on one line each
		public static List<Exception> Exceptions = new List<Exception>();

		public static Vector3 Acceleration { get { return Input.acceleration; } set { Input.acceleration = value; } }

		public static void Reset()
		{
			Engine.Reset();
			Resources.assets.Clear();
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = Time.timeSinceLevelLoad = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Input.list.Clear();
			Input.acceleration = Vector3.zero;
			Application.loadedLevel = Application.pendingLevel = -1;
			Random.rng = new System.Random(0);
			pendingClick = null;
			GuiLabels = new List<string>();
			OpenedUrls.Clear();
			Exceptions.Clear();
			PlayerPrefs.Reload();
		}

		public static void RegisterScene(int index, Action build)
		{
			Engine.scenes[index] = build;
		}

		public static void RegisterAsset(string path, Object asset)
		{
			Resources.assets[path] = asset;
		}

		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.asset = true;
			return go;
		}

		public static void LoadScene(int index)
		{
			Engine.LoadScene(index);
		}

		public static void Frame()
		{
			Engine.Frame();
		}

		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in Engine.Live().ToArray())
				if (b.awoken && !b.destroyed) Engine.Call(b, "OnApplicationPause", paused);
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in Engine.Live().ToArray())
				if (b.awoken && !b.destroyed) Engine.Call(b, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void ClickGui(string label)
		{
			pendingClick = GUI.Normalise(label);
		}

		// The one finger's touch.
		public static void SetTouch(TouchPhase phase, Vector2 position)
		{
			Touch touch = new Touch { position = position, phase = phase };
			if (Input.list.Count > 0) touch.deltaPosition = position - Input.list[0].position;
			Input.list.Clear();
			Input.list.Add(touch);
		}

		public static void SetScreenSize(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static T[] AllLive<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || go.IsAsset) continue;
				if (go is T g) found.Add(g);
				found.AddRange(go.components.OfType<T>());
			}
			return found.ToArray();
		}
	}
}
