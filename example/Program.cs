using UnityEngine;
using System;
using System.IO;

/// <summary>
/// The start: boots the game on the engine stand-in and feeds it one device command a line from stdin.
/// </summary>
public static class Program
{
	/// <summary>
	/// Progress goes to $GAME_PREFS or ./progress.prefs; the expansion files to $GAME_OBB or "obb" beside it.
	/// </summary>
	public static void Main(string[] args)
	{
		string prefs = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_PREFS") ?? "progress.prefs");
		string obb = Environment.GetEnvironmentVariable("GAME_OBB") ?? Path.Combine(Path.GetDirectoryName(prefs), "obb");
		Device.Boot(prefs, obb);

		string line;
		while (!EngineHost.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().ToLowerInvariant() == "quit")
				break;
			Console.Write(Device.Run(line));
		}
		if (EngineHost.quitRequested)
			Console.WriteLine("application quit");
	}
}
