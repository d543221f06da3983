// Plain stand-in for the Prime31 helper types the game names: P31Error, HTTPVerb, Utils.logObject, and the
// P31RestKit namespace (GuiManager.cs has `using P31RestKit;`); Json writes results and parameters for the console.
using System.Collections;
using System.Collections.Generic;

namespace Prime31
{
	public class P31Error
	{
	}

	public enum HTTPVerb { POST }

	public static class Utils
	{
		public static void logObject(object obj)
		{
			UnityEngine.Debug.Log(P31RestKit.Json.Encode(obj));
		}
	}
}

namespace P31RestKit
{
	static class Json
	{
		internal static string Encode(object o)
		{
			if (o == null)
				return "null";
			if (o is string)
				return "\"" + o + "\"";
			List<string> parts = new List<string>();
			if (o is IDictionary)
			{
				foreach (DictionaryEntry e in (IDictionary)o)
					parts.Add("\"" + e.Key + "\":" + Encode(e.Value));
				return "{" + string.Join(",", parts) + "}";
			}
			if (o is IList)
			{
				foreach (object v in (IList)o)
					parts.Add(Encode(v));
				return "[" + string.Join(",", parts) + "]";
			}
			return o.ToString();
		}
	}
}
