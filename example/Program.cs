// The host's part: loads "BeginGame" and turns typed commands into input and frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const string Usage = "commands: click X Y | move X Y | escape | wait S  (X, Y in pixels from the bottom left)";

	public static void Main()
	{
		Levels.Register();
		// LoadLevel only marks BeginGame as pending; the Frame below builds it at its end, and the
		// level's Start calls come with the next frame.
		Application.LoadLevel("BeginGame");
		Host.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Runs of spaces are skipped, but tabs are not separators.
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float x = 0, y = 0;
			// The line must have exactly three words, and both coordinates must parse with a dot
			// as the decimal sign.
			bool point = word.Length == 3 && float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				&& float.TryParse(word[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
			if (point && word[0] == "click")
			{
				Host.SetMouse(x, y, true);
				Host.Frame();
				// The button is held for exactly one frame, the one in which GUI.Button can report
				// the click, and is up for whatever frame comes next.
				Host.SetMouse(x, y, false);
			}
			else if (point && word[0] == "move")
			{
				Host.SetMouse(x, y, false);
				Host.Frame();
			}
			else if (word.Length == 1 && word[0] == "escape")
			{
				Host.SetKey(KeyCode.Escape, true);
				Host.Frame();
				Host.SetKey(KeyCode.Escape, false);
			}
			else if (word.Length == 2 && word[0] == "wait" && float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
			{
				// S is turned into 0.02-second frames: wait 1 runs 50 frames, while wait 0.01
				// gives Math.Round(0.5), which rounds to even, so 0 frames.
				for (int i = 0; i < Math.Round(x / Time.deltaTime); i++) Host.Frame();
			}
			else
			{
				Console.WriteLine(Usage);
				// Unknown commands print no status line.
				continue;
			}
			Console.WriteLine(Status());
		}
	}

	static string Status()
	{
		string s = Application.loadedLevelName;
		GameController gc = GameController.instance;
		if (s == "GameMap")
			s += " | " + gc.gameState + " | P1 " + Side(gc.Player1RespawnPoints, gc.Player1ActiveUnits, gc.Player1InactiveUnits)
				+ " | P2 " + Side(gc.Player2RespawnPoints, gc.Player2ActiveUnits, gc.Player2InactiveUnits);
		List<string> labels = new List<string>();
		// Host.drawn holds only what the last frame drew, so these are the labels now on screen.
		foreach (Host.Drawn d in Host.drawn)
			if (d.kind == "Label") labels.Add(d.text);
		return s + " | labels: " + string.Join(", ", labels);
	}

	static string Side(int points, List<GameObject> active, List<GameObject> inactive)
	{
		List<float> health = active.ConvertAll(go => go.GetComponent<Unit>().GetHealth(false));
		return points + " points, " + active.Count + " active (health " + string.Join(" ", health) + "), " + inactive.Count + " inactive";
	}
}
