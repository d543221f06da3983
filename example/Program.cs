// The start: dotnet run --project example [--prefs FILE] [--screen WIDTHxHEIGHT] [--user NAME]
// reads commands, one a line, from standard input (README.md, "The start program"); end of input quits.
using System;
using System.IO;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		Host.PrefsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "bmx-lite-example", "prefs.txt");
		for (int i = 0; i < args.Length; i += 2)
		{
			string value = i + 1 < args.Length ? args[i + 1] : null;
			string[] size = (value ?? "").Split('x');
			if (args[i] == "--prefs" && value != null) Host.PrefsPath = Path.GetFullPath(value);
			else if (args[i] == "--screen" && size.Length == 2 && int.TryParse(size[0], out int width) && int.TryParse(size[1], out int height)) Host.SetScreenSize(width, height);
			else if (args[i] == "--user" && value != null) PluginHost.UserName = value;
			else
			{
				Console.Error.WriteLine("usage: example [--prefs FILE] [--screen WIDTHxHEIGHT] [--user NAME]");
				return 2;
			}
		}
		Host.PersistentDataPath = Path.GetDirectoryName(Host.PrefsPath);
		Directory.CreateDirectory(Host.PersistentDataPath);
		Host.Reset();
		Player player = new Player(Console.WriteLine);
		player.Start();
		string line;
		while (player.Running && (line = Console.ReadLine()) != null)
			player.Execute(line);
		if (player.Running) player.Execute("quit");
		return 0;
	}
}
