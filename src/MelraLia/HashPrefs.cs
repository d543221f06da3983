/* Dependencies:
 * PlayerPrefs
 * Hashtable
 */
using UnityEngine;
using System.Collections;

namespace MelraLia
{
	public static class HashPrefs
	{
		/// <summary>
		/// In-memory layer in front of PlayerPrefs; the Set methods write only here, so values that
		/// are not flushed are lost when the process ends.
		/// </summary>
		static Hashtable playerPrefsHashtable = new Hashtable();

		public static bool HasKey(string key)
		{
			// A key counts as present if it is cached or already stored in PlayerPrefs.
			return (playerPrefsHashtable.ContainsKey(key) || PlayerPrefs.HasKey(key));
		}
		public static void DeleteKey(string key)
		{
			playerPrefsHashtable.Remove(key);
			// Removing from both layers keeps a stored copy from reappearing once the cached one
			// is gone.
			PlayerPrefs.DeleteKey(key);
		}
		public static void DeleteAll()
		{
			playerPrefsHashtable.Clear();
			PlayerPrefs.DeleteAll();
		}
		
		public static void SetString(string key, string value)
		{
			if (!playerPrefsHashtable.ContainsKey(key))
				playerPrefsHashtable.Add(key, value);
			else
				playerPrefsHashtable[key] = value;
		}
		public static void SetInt(string key, int value)
		{
			if (!playerPrefsHashtable.ContainsKey(key))
				playerPrefsHashtable.Add(key, value);
			else
				playerPrefsHashtable[key] = value;
		}
		public static void SetFloat(string key, float value)
		{
			if (!playerPrefsHashtable.ContainsKey(key))
				playerPrefsHashtable.Add(key, value);
			else
				playerPrefsHashtable[key] = value;
		}
		
		public static string GetString(string key, string defaultValue = null)
		{
			// The cached value wins over the stored one, so reads see unflushed writes; ToString
			// means SetInt("a", 5) reads back here as "5".
			if(playerPrefsHashtable.ContainsKey(key))
				return playerPrefsHashtable[key].ToString();
			return PlayerPrefs.GetString(key, defaultValue);
		}
		public static int GetInt(string key, int defaultValue = 0)
		{	
			// The cast unboxes, so a key cached through SetFloat or SetString throws
			// InvalidCastException when read here.
			if(playerPrefsHashtable.ContainsKey(key))
				return (int)playerPrefsHashtable[key];
			return PlayerPrefs.GetInt(key, defaultValue);
		}
		public static float GetFloat(string key, float defaultValue = 0.0f)
		{
			if(playerPrefsHashtable.ContainsKey(key))
				return (float)playerPrefsHashtable[key];
			return PlayerPrefs.GetFloat(key, defaultValue);
		}

		//Writes almost all data to PlayerPrefs.cs (will work with no errors if this function is not called, but it's recommended so data is not lost)
		public static void Flush()
		{
			IDictionaryEnumerator enumerator = playerPrefsHashtable.GetEnumerator();
			while(enumerator.MoveNext())
			{
				// Types are matched exactly, and each value goes to PlayerPrefs through the setter
				// for its own type.
				if(enumerator.Value.GetType() == typeof(int))
					PlayerPrefs.SetInt(enumerator.Key.ToString(), (int)enumerator.Value);
				else if(enumerator.Value.GetType() == typeof(string))
					PlayerPrefs.SetString(enumerator.Key.ToString(), (string)enumerator.Value);
				else if(enumerator.Value.GetType() == typeof(float))
					PlayerPrefs.SetFloat(enumerator.Key.ToString(), (float)enumerator.Value);
			}
			// After clearing, reads fall through to PlayerPrefs, which now holds the flushed
			// values.
			playerPrefsHashtable.Clear();
		}
	}
}
