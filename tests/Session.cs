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
	public Player Player;

	// A program start (quitting the running one first, so the prefs file carries over).
	public Player Start(int width = 1024, int height = 768, string user = "Player")
	{
		if (Player != null && Player.Running) Player.Execute("quit");
		FreshStatics();
		Directory.CreateDirectory(Dir);
		Host.PrefsPath = Path.Combine(Dir, "prefs.txt");
		Host.PersistentDataPath = Dir;
		Host.SetScreenSize(width, height);
		PluginHost.UserName = user;
		Host.Reset();
		Player = new Player();
		Player.Start();
		return Player;
	}

	// All the running program has printed.
	public string Printed { get { return string.Join("\n", Player.Output); } }

	// Runs the commands; returns all they printed.
	public string Run(params string[] commands)
	{
		return string.Join("\n", commands.Select(Player.Execute));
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
