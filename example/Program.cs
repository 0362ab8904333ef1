using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: builds the level, then reads standard input a line a frame, the line naming the keys
/// pressed in that frame (e.g. "D", "F", "Tab", "Return"; an empty line presses none). After each
/// frame it prints the new messages and, when they changed, the screen's lines.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		// PlayerPrefs, the saved game with them, are kept in the file PLAYERPREFS names.
		PlayerPrefs.UseFile(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt");
		Level.Build(true);
		int frame = 0, seen = 0;
		var screen = new List<string>();
		string line = "";
		do {
			var keys = new List<KeyCode>();
			foreach (var name in line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)) {
				KeyCode k;
				if (Enum.TryParse(name, true, out k)) keys.Add(k);
				else Console.Error.WriteLine("unknown key: " + name);
			}
			if (frame > 0) Host.Frame(keys.ToArray());
			for (; seen < UI.messages.Count; seen++) Console.WriteLine("> " + UI.messages[seen]);
			if (string.Join("\n", Host.screen) != string.Join("\n", screen)) {
				Console.WriteLine("--- screen, frame " + frame + " ---");
				foreach (var s in Host.screen) Console.WriteLine(s);
				screen = new List<string>(Host.screen);
			}
			frame++;
			if (Application.quitRequested) break;
			// The engine asked to load the level: it is built again from the save.
			if (Application.loadedLevel >= 0) { Level.Build(true); seen = 0; }
		} while ((line = Console.ReadLine()) != null);
		PlayerPrefs.Save();
	}
}
