// Small working replacement for EZ GUI: EZHost, what the host (example program, tests) uses to touch and read the UI.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static class EZHost
{
	// The game's Layers.NOTHING (src/Layers.cs): controls on it take no input.
	public const int NothingLayer = 31;

	// A control held down (Press): where its touch went down and where it is now.
	class Hold
	{
		public EZControl control;
		public Vector3 down, at;
	}

	// The controls held, in press order.
	static readonly List<Hold> held = new List<Hold>();

	// The live control named so (or "Parent/Child" for a child of that parent), else the list row whose title
	// (its text's first line, colour tags left out) is that; one that takes input, else one active in the
	// hierarchy, is preferred. Null if none.
	public static EZControl Find(string name)
	{
		return Find<EZControl>(c => Named(c.transform, name)) ?? Find<UIListItemContainer>(r => Regex.Replace(r.Text.Split('\n')[0], @"\[#[0-9a-fA-F]{8}\]", "").Trim() == name);
	}

	static T Find<T>(Func<T, bool> match) where T : EZControl
	{
		T best = null;
		foreach (T c in Host.AllLive<T>())
		{
			if (!match(c)) continue;
			if (Takes(c)) return c;
			if (best == null || (!best.gameObject.activeInHierarchy && c.gameObject.activeInHierarchy)) best = c;
		}
		return best;
	}

	static bool Named(Transform t, string path)
	{
		int slash = path.LastIndexOf('/');
		if (slash < 0) return t.gameObject.name == path;
		return t.gameObject.name == path.Substring(slash + 1) && t.parent != null && Named(t.parent, path.Substring(0, slash));
	}

	// A tap on the control's position: PRESS, the finger held while 'held' runs (the host's frames, so the game sees
	// the press, as on a device), then TAP. False if there is no such control or it takes no input; a control that
	// hides itself on PRESS gets no TAP.
	public static bool Tap(string name, Action held = null)
	{
		EZControl c = Find(name);
		if (c == null) return false;
		Vector3 at = c.transform.position;
		if (!Send(c, POINTER_INFO.INPUT_EVENT.PRESS, at, at)) return false;
		if (held != null) held();
		Send(c, POINTER_INFO.INPUT_EVENT.TAP, at, at);
		return true;
	}

	// Touch down on the control (PRESS) and hold it; Release lets it go. Several can be held.
	public static bool Press(string name)
	{
		EZControl c = Find(name);
		if (c == null || !Send(c, POINTER_INFO.INPUT_EVENT.PRESS, c.transform.position, c.transform.position)) return false;
		held.RemoveAll(t => t.control == c);
		held.Add(new Hold { control = c, down = c.transform.position, at = c.transform.position });
		return true;
	}

	// Moves the touch of the held control named so (null: the one held last) 'by' from where it went down.
	// False if none is held.
	public static bool Drag(string name, Vector2 by)
	{
		Hold t = Held(name);
		if (t != null) t.at = t.down + (Vector3)by;
		return t != null;
	}

	// Lifts the touch of the held control named so (null or "": the one held last) where it is now: RELEASE.
	// False if none is held.
	public static bool Release(string name)
	{
		Hold t = Held(name);
		if (t == null) return false;
		held.Remove(t);
		Send(t.control, POINTER_INFO.INPUT_EVENT.RELEASE, t.down, t.at);
		return true;
	}

	static Hold Held(string name)
	{
		return held.FindLast(t => t.control && (string.IsNullOrEmpty(name) || Named(t.control.transform, name)));
	}

	// Types text into the named UITextField with the on-screen keyboard and commits it.
	public static bool Type(string name, string text)
	{
		UITextField f = Find(name) as UITextField;
		if (f == null || !Takes(f)) return false;
		f.Commit(text);
		return true;
	}

	// The CurrentPanel of every live UIPanelManager (GameObject names).
	public static List<string> Panels()
	{
		List<string> names = new List<string>();
		foreach (UIPanelManager m in Host.AllLive<UIPanelManager>())
			if (m.CurrentPanel != null) names.Add(m.CurrentPanel.gameObject.name);
		return names;
	}

	// Every non-empty SpriteText / UITextField that is active in the hierarchy (and not switched off by
	// its renderer), with its GameObject name.
	public static List<KeyValuePair<string, string>> Texts()
	{
		List<KeyValuePair<string, string>> texts = new List<KeyValuePair<string, string>>();
		foreach (MonoBehaviour b in Host.AllLive<MonoBehaviour>())
		{
			string s = b is SpriteText ? ((SpriteText)b).Text : b is UITextField ? ((UITextField)b).Text : null;
			if (string.IsNullOrEmpty(s) || !b.gameObject.activeInHierarchy) continue;
			if (b.renderer != null && !b.renderer.enabled) continue;
			texts.Add(new KeyValuePair<string, string>(b.gameObject.name, s));
		}
		return texts;
	}

	// Takes input: enabled (a button not drawn disabled), active, not on NOTHING, and on a layer a UIManager
	// camera casts rays into (when there is a UIManager).
	public static bool Takes(EZControl c)
	{
		if (!c.TakesInput) return false;
		bool any = false;
		foreach (UIManager m in Host.AllLive<UIManager>())
		{
			if (m.HitsLayer(c.gameObject.layer)) return true;
			any = true;
		}
		return !any;
	}

	// The pointer hits the control (for a list row: its first child control); the event goes to the hit
	// control's delegate, or to its row's when it has none.
	static bool Send(EZControl c, POINTER_INFO.INPUT_EVENT evt, Vector3 orig, Vector3 dev)
	{
		EZControl hit = c, receiver = c;
		if (c is UIListItemContainer)
		{
			foreach (Transform t in c.transform)
			{
				EZControl child = t.GetComponent<EZControl>();
				if (child != null && Takes(child))
				{
					hit = child;
					break;
				}
			}
		}
		else if (!c.HasInputDelegate && c.transform.parent != null)
		{
			UIListItemContainer row = c.transform.parent.GetComponent<UIListItemContainer>();
			if (row != null) receiver = row;
		}
		if (!Takes(hit) || !receiver.controlIsEnabled) return false;
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = evt;
		ptr.origPos = orig;
		ptr.devicePos = dev;
		ptr.targetObj = hit;
		receiver.OnInput(ref ptr);
		return true;
	}
}
