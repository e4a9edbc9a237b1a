// The example start, program part: what the engine does when the app launches. It loads the scene, runs frames
// until the game is idle, prints the screen, then runs one command per line from standard input (see Driver),
// printing the screen after each, until `quit`, the end of input, or the app itself quitting.
using System;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static void Main()
		{
			Engine.Reset();
			Scene.Build();
			Driver driver = new Driver();
			string screen = driver.Execute("show");
			Console.Write(screen);
			string line;
			while (!Quits(screen) && (line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0) continue;
				Console.WriteLine("> " + line);
				screen = driver.Execute(line);
				Console.Write(screen);
				if (line.Trim() == "quit") break;
			}
		}

		static bool Quits(string screen)
		{
			foreach (string l in screen.Split('\n')) if (l == "quit") return true;
			return false;
		}
	}
}
