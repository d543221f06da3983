// Plain stand-in for the Unity engine: Resources, TextAsset, Material, Texture, AudioClip.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// Host-registered assets first, else a shipped file Resources/<path>.<ext> as a TextAsset.
		public static Object Load(string path)
		{
			if (registered.TryGetValue(path, out Object asset) || loaded.TryGetValue(path, out asset)) return asset;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
			{
				if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path)) continue;
				TextAsset text = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				loaded[path] = text;
				return text;
			}
			return null;
		}

		public static void UnloadUnusedAssets()
		{
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		public TextAsset(byte[] bytes) { m_bytes = bytes ?? new byte[0]; }
		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }

		public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }
		public string text { get { return new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8, true).ReadToEnd(); } }
	}

	public class Texture : Object
	{
		public virtual int width { get; internal set; }
		public virtual int height { get; internal set; }
	}

	public class Material : Object
	{
		public Texture mainTexture;

		public Material() { }

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
		}
	}

	public class AudioClip : Object
	{
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }

		public float length { get; private set; }
	}
}
