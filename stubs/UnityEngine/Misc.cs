// Plain stand-in for the Unity engine: yield instructions, attributes, immediate-mode GUI.Button.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	/// <summary>
	/// GUI.Button only records its label and reports a click requested through Host.ClickGui; it
	/// draws nothing and ignores its rectangle, unlike Unity.
	/// </summary>
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame
	{
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float resumeAt;
		internal int frame, endPhase;
		internal bool done;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public static class GUI
	{
		internal static string click;
		internal static readonly List<string> labels = new List<string>();

		// True in the OnGUI pass after Host.ClickGui(label).
		public static bool Button(Rect position, string text)
		{
			labels.Add(text);
			if (click == null || click != Normalise(text)) return false;
			click = null;
			return true;
		}

		internal static string Normalise(string s)
		{
			return Regex.Replace(s ?? "", @"\s+", " ").Trim();
		}
	}
}
