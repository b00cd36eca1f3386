/*
 * Drives the game from text commands. Run registers the scenes, loads the one named by the first
 * argument or "Boot", and reads lines until the input ends or Host reports quitting, then calls
 * Host.Quit. Blank lines and lines starting with "#" are skipped. Command maps wait, tap, key,
 * send and type onto Host calls and returns false for anything it cannot use, which Run prints as
 * unknown.
 */
using System;
using System.IO;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The program's start: it does the engine's part. It builds the scenes' objects, loads the first
/// scene and feeds the player's commands, one a line, until the input ends and the app closes.
/// </summary>
public static class Program {

	public static void Main(string[] args) {
		Run(args.Length > 0 ? args[0] : "Boot", Console.In);
	}

	public static void Run(string scene, TextReader input) {
		Scenes.Register();
		Host.LoadLevel(scene);
		string line;
		while (!Host.Quitting && (line = input.ReadLine()) != null) {
			// With a limit of four, the last word keeps its spaces, so "send obj Msg some text"
			// passes "some text" as the argument.
			string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			if (!Command(words, line.Trim())) Console.WriteLine("unknown command: " + line.Trim());
		}
		Host.Quit();
	}

	static bool Command(string[] words, string line) {
		switch (words[0]) {
			case "wait":
				if (words.Length < 2) return false;
				Host.Wait(Number(words[1]));
				return true;
			case "tap":
				if (words.Length == 1) {
					// A bare tap lands at half the screen width and a quarter of its height.
					Host.Tap(Screen.width / 2f, Screen.height / 4f);
				} else if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)) {
					Host.Tap(x, Number(words[2]));
				} else {
					// If the first argument is not a number, it is taken as an object's name and
					// the centre of its screen rectangle is tapped.
					Rect? r = Host.ScreenRectOf(words[1]);
					if (r == null) {
						Console.WriteLine("nothing to tap: " + words[1]);
						return true;
					}
					Host.Tap(r.Value.x + r.Value.width / 2f, r.Value.y + r.Value.height / 2f);
				}
				return true;
			case "key":
				if (words.Length < 2 || words[1] != "escape") return false;
				Host.Key(KeyCode.Escape);
				return true;
			case "send":
				if (words.Length < 3) return false;
				if (!Host.Send(words[1], words[2], words.Length > 3 ? words[3] : null)) Console.WriteLine("no object " + words[1]);
				return true;
			case "type":
				// Everything after "type " is typed, spaces included, and a bare "type" types
				// nothing.
				Host.Type(line.Length > 5 ? line.Substring(5) : string.Empty);
				return true;
		}
		return false;
	}

	static float Number(string s) {
		// Invariant culture makes "0.5" mean one half under any locale, and a non-number throws.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
