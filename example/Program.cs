using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The program's start: runs the game in the engine stand-in from a script on standard input (or
/// the file named first), one command a line, coordinates as on the game's screen from the
/// top-left: down F X Y, move F X Y [FRAMES], up F, tap X Y, key Escape, frames N, screen, quit.
/// It prints what the game logs and what the stand-ins were given as it goes.
/// </summary>
public static class Program
{
	public static void Main(string[] aArgs)
	{
		TextReader script = aArgs.Length > 0 ? new StreamReader(aArgs[0]) : Console.In;
		Host host = new Host();
		report(host);
		string line;
		while ((line = script.ReadLine()) != null)
		{
			string[] word = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0 || word[0].StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			switch (word[0])
			{
				case "down": host.down(int.Parse(word[1]), float.Parse(word[2]), float.Parse(word[3])); break;
				case "move": host.move(int.Parse(word[1]), float.Parse(word[2]), float.Parse(word[3]), word.Length > 4 ? int.Parse(word[4]) : 1); break;
				case "up": host.up(int.Parse(word[1])); break;
				case "tap": host.tap(float.Parse(word[1]), float.Parse(word[2])); break;
				case "key": host.key((KeyCode)Enum.Parse(typeof(KeyCode), word[1])); break;
				case "frames": host.frames(int.Parse(word[1])); break;
				case "screen":
					foreach (Draw draw in GUI.draws)
					{
						Console.WriteLine("  draw " + draw);
					}
					break;
				case "quit": return;
				default: Console.WriteLine("  unknown command"); break;
			}
			report(host);
			if (Application.quitRequested)
			{
				return;
			}
		}
	}

	private static void report(Host aHost)
	{
		foreach (string line in StandIn.mLog)
		{
			Console.WriteLine("  [frame " + aHost.mFrame + "] " + line);
		}
		StandIn.mLog.Clear();
	}
}
