// The start: a console program that does Unity's part for the game in src/. It builds the scenes in code and drives the
// stand-in engine's frames from commands read on standard input, one a line (README.md lists them).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host {

	static void Main() => Run(Console.In);

	/// <summary>
	/// The scene builder must be set before a load command can build a scene. Text from '#' on is
	/// dropped, and blank lines are skipped.
	/// </summary>
	public static void Run(TextReader input) {
		Engine.BuildScene = Scenes.Build;
		for (string line; (line = input.ReadLine()) != null;) {
			string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			bool done;
			try {
				done = Command(words);
			} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException) {
				done = false;
			}
			if (!done) Console.WriteLine("skipped: " + line);
		}
	}

	static bool Command(string[] w) {
		switch (w[0]) {
			case "width": Screen.width = int.Parse(w[1]); return true;
			case "pref":
				// A value with a dot is stored as a float and any other value as an int. So "0.5"
				// is a float and "500" is an int.
				if (w[2].Contains('.')) PlayerPrefs.SetFloat(w[1], Number(w[2]));
				else PlayerPrefs.SetInt(w[1], int.Parse(w[2]));
				return true;
			case "load": Engine.Load(int.Parse(w[1])); return true;
			case "run":
				// Seconds become whole frames by rounding seconds / Engine.Step. A value of zero
				// or less runs no frames.
				for (int frames = (int)Math.Round(Number(w[1]) / Engine.Step); frames > 0; frames--) Engine.Frame();
				return true;
			case "tilt": Input.acceleration = new Vector3(0f, Number(w[1]), 0f); return true;
			case "touch":
				// Words come in groups of three: x, y and a phase name. Words past the last full
				// group are ignored, and a bare "touch" clears all touches.
				Input.touches = Enumerable.Range(0, (w.Length - 1) / 3).Select(i => new Touch {
					position = new Vector2(Number(w[3 * i + 1]), Number(w[3 * i + 2])), phase = Enum.Parse<TouchPhase>(w[3 * i + 3])
				}).ToArray();
				return true;
			case "hit":
				// When either object is missing, Live reports it and no contact is made. The line
				// still counts as done.
				GameObject a = Live(w[1]), b = Live(w[2]);
				if (a && b) Engine.Contact(a, b);
				return true;
			case "pause": case "resume": Engine.Pause(w[0] == "pause"); return true;
			case "show":
				GameObject g = Live(w[1]);
				// Velocity is printed only for an object that has a Rigidbody.
				Rigidbody body = g ? g.GetComponent<Rigidbody>() : null;
				if (g) Console.WriteLine(g.name + " at " + Text(g.transform.position) + (body ? ", velocity " + Text(body.velocity) : ""));
				return true;
		}
		return false;
	}

	static GameObject Live(string name) {
		GameObject g = GameObject.Find(name);
		if (!g) Console.WriteLine("no live object named " + name);
		return g;
	}

	/// <summary>
	/// The invariant culture reads "0.5" the same on every system locale.
	/// </summary>
	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
	static string Text(Vector3 v) => FormattableString.Invariant($"({v.x:0.00}, {v.y:0.00}, {v.z:0.00})");
}
