// The Unity player's part, for a text console: registers the scenes and placeholder assets, loads the menu scene,
// runs frames at a fixed step and turns the typed commands of ../shared/DESIGN.md into touches, taps and waits.
// After every frame it prints what the screen shows that changed: the panels in, texts set (by field name),
// prefab copies and sprites shown or hidden; the game's and stand-ins' log lines and opened URLs come through Host.Log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Player
{
	public readonly List<string> Output = new List<string>();
	public bool Running { get; private set; }

	readonly Action<string> echo;
	List<string> panels = new List<string>();
	HashSet<string> texts = new HashSet<string>();
	HashSet<GameObject> shown = new HashSet<GameObject>();
	readonly HashSet<GameObject> scenery = new HashSet<GameObject>();
	Vector2 touch;
	bool touching;
	int built;

	public Player(Action<string> echo = null)
	{
		this.echo = echo;
	}

	public void Start()
	{
		Host.Log = Print;
		SceneBuilder.RegisterFonts();
		MenuScene.Register();
		InGameScene.Register();
		Host.LoadScene((int)SCENES.MAIN_MENU);
		Running = true;
		Changes();
	}

	// Runs one command line; returns what it printed.
	public string Execute(string line)
	{
		int from = Output.Count;
		string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = w.Length > 1 ? w[1].Trim() : "";
		string[] a = arg.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (!Running || w.Length == 0) return "";
		try
		{
			Run(w[0], arg, a, line.Trim());
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			Print("bad command: " + line.Trim());
		}
		return string.Join("\n", Output.Skip(from));
	}

	void Run(string command, string arg, string[] a, string line)
	{
		switch (command)
		{
			case "tap":
				if (EZHost.Find(arg) != null) Tap(arg);
				else if (Host.GuiLabels.Contains(arg))
				{
					Host.ClickGui(arg);
					Frame();
				}
				else Missing(arg);
				break;
			case "press":
				if (EZHost.Press(arg)) Frame();
				else Missing(arg);
				break;
			case "release":
				if (EZHost.Release(arg)) Frame();
				else Print(arg == "" ? "nothing pressed" : arg + " is not pressed");
				break;
			case "tilt":
				Host.Acceleration = new Vector3(Number(arg), -1f, 0f);
				Frame();
				break;
			case "touch":
			case "drag":
				string[] d = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				Vector2 to = new Vector2(Number(d[d.Length - 2]), Number(d[d.Length - 1]));
				if (d.Length > (command == "drag" ? 3 : 2)) throw new FormatException();
				// drag NAME X Y, or drag X Y with no screen touch down, moves the touch of a held control.
				if (command == "drag" && (d.Length == 3 || !touching) && EZHost.Drag(d.Length == 3 ? d[0] : null, to)) Frame();
				else if (d.Length == 3) Print(d[0] + " is not pressed");
				else
				{
					touch = to;
					touching = true;
					Host.SetTouch(command == "touch" ? TouchPhase.Began : TouchPhase.Moved, touch);
					Frame();
				}
				break;
			case "lift":
				touching = false;
				Host.SetTouch(TouchPhase.Ended, touch);
				Frame();
				break;
			case "type":
				if (EZHost.Type(a[0], a.Length > 1 ? a[1] : "")) Frame();
				else Missing(a[0]);
				break;
			case "wait":
				Wait(Number(arg));
				break;
			case "show":
				Show();
				break;
			case "leave":
			case "return":
				Host.Pause(command == "leave");
				Changes();
				break;
			case "quit":
				Host.Quit();
				Running = false;
				Print("quit");
				break;
			default:
				Print("unknown command: " + line);
				break;
		}
	}

	// A finger's tap: the control is held down about this long before it is let go, as on a device.
	const float tapTime = 0.15f;

	void Tap(string name)
	{
		bool tapped = EZHost.Tap(name, () => Wait(tapTime));
		Frame();
		if (!tapped) Missing(name);
	}

	// Frames until that much game time has passed (real time while the game's clock is stopped).
	void Wait(float seconds)
	{
		float end = Time.time + seconds, realEnd = Time.realtimeSinceStartup + seconds;
		while (Running && Time.time < end - 1e-4f && (Time.timeScale > 0f || Time.realtimeSinceStartup < realEnd - 1e-4f))
			Frame();
	}

	void Frame()
	{
		Host.Frame();
		Changes();
	}

	void Changes()
	{
		bool loaded = SceneBuilder.Built != built;
		if (loaded) Print("scene: " + (SCENES)Application.loadedLevel);
		built = SceneBuilder.Built;
		List<string> now = EZHost.Panels();
		if (!now.SequenceEqual(panels)) Print("panels: " + (now.Count == 0 ? "none" : string.Join(", ", now)));
		panels = now;
		List<string> t = EZHost.Texts().Select(Text).ToList();
		foreach (string s in t)
			if (!texts.Contains(s)) Print(s);
		texts = new HashSet<string>(t);
		// Prefab copies at the root, sprites that are not controls (popup titles, lives, overlays), what the GUI draws
		// through a renderer alone (the podium's medals) and the crash body, as they come on screen and go (the
		// sprites a scene starts with are its scenery until hidden).
		if (loaded) scenery.Clear();
		GameObject[] all = Host.AllLive<GameObject>();
		HashSet<GameObject> seen = new HashSet<GameObject>(all.Where(Visible));
		foreach (GameObject go in all)
			if (seen.Contains(go) && !shown.Contains(go))
			{
				if (loaded && !go.name.EndsWith("(Clone)")) scenery.Add(go);
				else Print("shown: " + go.name);
			}
			else if (shown.Contains(go) && !seen.Contains(go) && !scenery.Remove(go)) Print("hidden: " + go.name);
		shown = seen;
	}

	static bool Visible(GameObject go)
	{
		if (!go.activeInHierarchy || go.renderer != null && !go.renderer.enabled) return false;
		if (go.transform.parent == null && go.name.EndsWith("(Clone)")) return true;
		SpriteBase sprite = go.GetComponent<SpriteBase>();
		if (sprite != null) return !(sprite is EZControl);
		// The crash body, and what the GUI draws through its renderer alone (the balance bar, the podium's medals).
		return go.GetComponent<DeadPlayer>() != null || go.renderer != null && go.GetComponent<SpriteText>() == null && go.GetComponent<UIPanelBase>() == null;
	}

	// The current panels with their controls, the other controls on screen, every visible text and GUI button.
	void Show()
	{
		Print("panels: " + (panels.Count == 0 ? "none" : string.Join(", ", panels)));
		List<string> loose = new List<string>();
		Dictionary<string, List<string>> inPanel = new Dictionary<string, List<string>>();
		foreach (EZControl c in Host.AllLive<EZControl>())
		{
			if (!c.gameObject.activeInHierarchy || c.gameObject.layer == EZHost.NothingLayer) continue;
			Transform p = c.transform.parent;
			while (p != null && p.gameObject.GetComponent<UIPanelBase>() == null) p = p.parent;
			string key = p != null ? p.name : "controls";
			if (!inPanel.ContainsKey(key)) inPanel[key] = new List<string>();
			inPanel[key].Add(Describe(c));
		}
		foreach (KeyValuePair<string, List<string>> p in inPanel)
			Print(p.Key + ": " + string.Join(", ", p.Value));
		foreach (string s in texts)
			Print(s);
		if (Host.GuiLabels.Count > 0) Print("gui: " + string.Join(", ", Host.GuiLabels));
	}

	static string Describe(EZControl c)
	{
		string s = c.name;
		if (c is UIStateToggleBtn) s += "[" + ((UIStateToggleBtn)c).StateNum + "]";
		if (c is UIRadioBtn) s += ((UIRadioBtn)c).Value ? "[x]" : "[ ]";
		return EZHost.Takes(c) ? s : s + " (disabled)";
	}

	static string Text(KeyValuePair<string, string> t)
	{
		return t.Key + ": " + t.Value.Replace("\n", "\\n").Replace("\t", "\\t");
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	void Missing(string name)
	{
		Print(EZHost.Find(name) != null ? name + " takes no input" : "no control " + name);
	}

	void Print(string line)
	{
		Output.Add(line);
		if (echo != null) echo(line);
	}
}
