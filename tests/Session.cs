// The shared fixture: starts the program the way example/Program.cs does, as a fresh process would (the game's and
// the plug-in stand-ins' static state back to its start values, Host.Reset, a temporary prefs file kept across
// Restart), and drives it through example's Player, i.e. the same commands `dotnet run --project example` reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session : IDisposable
{
	public readonly string Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	Player player;

	// A program start (quitting the running one first, so the prefs file carries over).
	public void Start(int width = 1024, int height = 768, string user = "Player")
	{
		if (player != null && player.Running) player.Execute("quit");
		FreshStatics();
		Directory.CreateDirectory(Dir);
		Host.PrefsPath = Path.Combine(Dir, "prefs.txt");
		Host.PersistentDataPath = Dir;
		Host.SetScreenSize(width, height);
		PluginHost.UserName = user;
		Host.Reset();
		player = new Player();
		player.Start();
	}

	// All the running program has printed.
	public string Printed { get { return string.Join("\n", player.Output); } }

	// Runs the commands; returns all they printed.
	public string Run(params string[] commands)
	{
		return string.Join("\n", commands.Select(player.Execute));
	}

	// A program start, then Play → normal → stick (a press: the button loads the scene on it, and the frame of the
	// press loads it): the in-game scene is loaded (woken, not yet started). Its run then
	// has that mode and map (the full edition's behind the gate: GlobalGameOptions' Awake has just copied the scene's
	// debug overrides, and the game master is not yet made), lasts runLength seconds (timed, competition) and skips
	// the controls reference unless asked for.
	public void InGame(GAME_MODE mode = GAME_MODE.NULL, MAP_ID map = MAP_ID.NONE, int runLength = 2, bool controlsReference = false)
	{
		Start();
		Run("wait 2", "tap playButton", "tap chooseNormalDifficultyButton", "press controlsMenuStickControlsButton");
		GlobalGameOptions.dbgDoOverrideGameMode = mode;
		GlobalGameOptions.dbgDoOverrideMap = map;
		GlobalGameOptions.dbgGameLength = runLength;
		GlobalGameOptions.hasShownButtonRef = !controlsReference;
	}

	// A timed run from its start screen to its end screen, pedalling on the stick, with a combo of a big air that high.
	public string TimedRun(float bigAir = 3f)
	{
		string run = Run("wait 1.1", "tap startTimedLiteButton", "wait 3.2", "touch 100 300", "drag 300 300", "wait 1");
		BikeTrick tricks = Find<BikeTrick>();
		tricks.AddDistanceTrickToCombo(BIKE_TRICK.BIGAIR, bigAir);
		tricks.AwardCombo(true);
		return run + "\n" + Run("lift", "wait 4", "tap achievementListInGameContinueButton");
	}

	public static T Find<T>() where T : UnityEngine.Object
	{
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	// The bike crashes where it is.
	public static void Crash()
	{
		Find<Bicycle>().Crash();
	}

	// What a new process has: every static field of the game and of the EZ GUI / plug-in stand-ins at its
	// initial value (the engine's own state is Host.Reset's business). The initial values are taken on the
	// first call (type initializers cannot be run again), so tests start the program before touching the game.
	public static void FreshStatics()
	{
		if (initial == null)
		{
			initial = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(GlobalGameOptions).Assembly.GetTypes().Concat(typeof(PluginHost).Assembly.GetTypes()))
				if (t.Namespace != "UnityEngine" && !t.ContainsGenericParameters)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral) initial[f] = Copy(f.GetValue(null));
		}
		foreach (KeyValuePair<FieldInfo, object> f in initial)
		{
			if (!f.Key.IsInitOnly) f.Key.SetValue(null, Copy(f.Value));
			else if (f.Value is IList l)
			{
				IList now = (IList)f.Key.GetValue(null);
				now.Clear();
				foreach (object o in l) now.Add(o);
			}
			else if (f.Value is IDictionary d)
			{
				IDictionary now = (IDictionary)f.Key.GetValue(null);
				now.Clear();
				foreach (DictionaryEntry e in d) now.Add(e.Key, e.Value);
			}
		}
	}

	static Dictionary<FieldInfo, object> initial;

	// A shallow copy of a mutable initial value (tables, lists, arrays, plain objects).
	static object Copy(object v)
	{
		if (v == null || v is string || v is Delegate || v.GetType().IsValueType || v is UnityEngine.Object) return v;
		if (v is ICloneable c) return c.Clone();
		if (v is IDictionary d)
		{
			IDictionary copy = (IDictionary)Activator.CreateInstance(v.GetType());
			foreach (DictionaryEntry e in d) copy.Add(e.Key, e.Value);
			return copy;
		}
		if (v is IList l)
		{
			IList copy = (IList)Activator.CreateInstance(v.GetType());
			foreach (object o in l) copy.Add(o);
			return copy;
		}
		return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
	}

	public void Dispose()
	{
		Directory.Delete(Dir, true);
	}
}
