// The start: plays Unity's part for the game's scripts. Loads the first scene, runs the frame loop and turns typed
// commands (stdin, or a file given as argument) into touches, taps and waits, printing what the screen shows.
using System;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "save");
			TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			var session = new GameSession(Console.Out);
			session.Boot();
			string line;
			while (!Application.quitRequested && (line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
					continue;
				Console.WriteLine("> " + line);
				if (!session.Run(line))
					break;
			}
			return 0;
		}
	}
}
