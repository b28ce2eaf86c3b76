/*
 * The start: does the engine's part for level 0 and prints what the screen shows after each step.
 * Commands from standard input: click X Y (top-left origin, as drawn), key escape, wait SECONDS, quit.
 */
using System;
using UnityEngine;

public static class Program {
	public static void Main() {
		Host.Reset();
		Host.rethrow = false;
		Host.onRecord = line => { if (!line.StartsWith("log ")) Console.WriteLine(line.StartsWith("load ") ? "level loaded: " + line.Substring(5) : line); };
		GameManagerScript prefab = Level0.GameManagerPrefab();
		Host.levelLoader = level => { if (level == Level0.MainMenu) Level0.Build(prefab); };
		Level0.Build(prefab);
		Host.Wait(2);
		Print();
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			if (words[0] == "click" && words.Length == 3) { Host.Click(float.Parse(words[1]), float.Parse(words[2])); Host.Wait(2); }
			else if (words[0] == "key" && words.Length == 2 && words[1] == "escape") Host.Key(KeyCode.Escape);
			else if (words[0] == "wait" && words.Length == 2) Host.Wait(float.Parse(words[1]));
			else { Console.WriteLine("commands: click X Y, key escape, wait SECONDS, quit"); continue; }
			Print();
		}
	}

	static void Print() {
		Console.WriteLine("--- screen at " + Time.time.ToString("0.00") + " s");
		foreach (GuiDraw d in Host.draws) Console.WriteLine("  " + d);
	}
}
