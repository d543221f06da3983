// Plain stand-in for the Unity engine: Resources, TextAsset, Material, Texture, AudioClip.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// Host-registered assets, else the shipped text file Resources/<path>.txt as a TextAsset.
		public static Object Load(string path)
		{
			if (assets.TryGetValue(path, out Object asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file)) return null;
			return assets[path] = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}

		/// <summary>
		/// This does nothing here; in Unity it frees assets nothing references any more and returns
		/// an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets()
		{
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; }
	}

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class AudioClip : Object
	{
		public AudioClip(string name, float length) { this.name = name; this.length = length; }

		public float length { get; }
	}
}
