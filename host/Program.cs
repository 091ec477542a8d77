// The start: builds the game's scenes on the engine stand-in and plays them from typed commands.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		string[] installed = new string[0];
		string prefs = null;
		for (int i = 0; i < args.Length; i += 2)
		{
			if (i + 1 < args.Length && args[i] == "--installed") installed = args[i + 1].Split(',', StringSplitOptions.RemoveEmptyEntries);
			else if (i + 1 < args.Length && args[i] == "--prefs") prefs = args[i + 1];
			else
			{
				Console.Error.WriteLine("usage: host [--installed PKG,PKG] [--prefs FILE]");
				return 2;
			}
		}
		GameHost host = new GameHost(installed, prefs);
		string line;
		while (!host.Ended && (line = Console.ReadLine()) != null) host.Execute(line);
		return 0;
	}
}
