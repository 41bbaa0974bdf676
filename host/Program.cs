// The start: registers the build list, loads the first level and runs frames of 1/30 s, reading one
// command a line from standard input (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Numbers are parsed and printed with the invariant culture, so a decimal point is always "."
/// whatever the host's locale.
/// </summary>
public static class Program
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>
	/// Options come in name and value pairs. A trailing name with no value is ignored, and an
	/// unknown name ends the run with exit code 2 before anything is set up.
	/// </summary>
	public static int Main(string[] args)
	{
		string platform = "WindowsPlayer", prefs = "prefs.txt";
		int width = 320, height = 480, level = 0;
		for (int i = 0; i + 1 < args.Length; i += 2)
			switch (args[i])
			{
				case "--platform": platform = args[i + 1]; break;
				case "--screen":
					// The value is WIDTHxHEIGHT, for example "768x1024" gives width 768 and height
					// 1024.
					string[] wh = args[i + 1].Split('x');
					width = int.Parse(wh[0]); height = int.Parse(wh[1]);
					break;
				case "--prefs": prefs = args[i + 1]; break;
				case "--level": level = int.Parse(args[i + 1]); break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		Engine.Reset();
		// The platform name is matched case-insensitively, so "windowsplayer" works like the
		// default "WindowsPlayer".
		Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform, true);
		Screen.SetResolution(width, height, false);
		PlayerPrefs.Open(Path.GetFullPath(prefs));
		Engine.SetBuildList(Scenes.BuildList());
		Console.WriteLine("levels in the build list: " + Engine.LevelCount);
		// A --level past the end of the build list loads nothing, so the commands start with an
		// empty world until a load command.
		if (level < Engine.LevelCount)
		{
			Engine.LoadLevel(level);
			// One frame runs here so that the first command's before-snapshot already sees the
			// level's GUI.
			Engine.Frame();
		}
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			// The on-screen texts and the level are taken before each command, so afterwards only
			// the changes are printed: "+ " for new texts and "- " for gone ones.
			HashSet<string> before = Texts();
			int before_level = Engine.LoadedLevel;
			try
			{
				// Only quit returns false. A bad or missing argument throws one of the caught
				// types, for example "key Foo" fails Enum.Parse and a bare "wait" indexes past w;
				// the loop prints "?" and goes on.
				if (!Run(w)) break;
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("? " + line + " (" + e.Message + ")");
			}
			if (Engine.LoadedLevel != before_level) Console.WriteLine("level " + Engine.LoadedLevel);
			HashSet<string> after = Texts();
			foreach (string t in after) if (!before.Contains(t)) Console.WriteLine("+ " + t);
			foreach (string t in before) if (!after.Contains(t)) Console.WriteLine("- " + t);
		}
		// Prefs are saved once, after input ends, quit is typed or the game asks to quit.
		PlayerPrefs.Save();
		return 0;
	}

	// The texts on screen: the last frame's GUI items and the active GUIText objects.
	static HashSet<string> Texts()
	{
		HashSet<string> set = new HashSet<string>();
		foreach (GuiItem item in Engine.GuiItems)
			if (item.Text != "") set.Add(item.Kind + " \"" + item.Text + "\"" + (item.Enabled ? "" : " (disabled)"));
		foreach (GUIText t in Object.FindObjectsOfType(typeof(GUIText)))
			if (t.enabled && t.text != "") set.Add("GUIText " + t.name + " \"" + t.text + "\"");
		return set;
	}

	/// <summary>
	/// Key names are case-insensitive, so "space" gives KeyCode.Space.
	/// </summary>
	static KeyCode Key(string s) { return (KeyCode)Enum.Parse(typeof(KeyCode), s, true); }

	static bool Run(string[] w)
	{
		switch (w[0])
		{
			case "quit": return false;
			case "wait": Driver.Wait(float.Parse(w[1], Inv)); break;
			case "frames": Driver.Frames(int.Parse(w[1])); break;
			case "show": Show(); break;
			case "key": Driver.Key(Key(w[1])); break;
			case "hold": Driver.Hold(Key(w[1]), float.Parse(w[2], Inv)); break;
			// Each input command runs one frame after setting the state, so the game reads it
			// before the next command.
			case "mouse": Driver.Mouse(float.Parse(w[1], Inv), float.Parse(w[2], Inv)); Driver.Frames(1); break;
			case "click":
				// Exactly two numbers mean coordinates; anything else is a label. So "click 10 20"
				// taps a point, while "click 10" or "click Play Game" looks for that text.
				if (w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, Inv, out float x) && float.TryParse(w[2], NumberStyles.Float, Inv, out float y))
					Driver.Click(x, y);
				else if (!Driver.Click(string.Join(" ", w, 1, w.Length - 1)))
					Console.WriteLine("nothing named \"" + string.Join(" ", w, 1, w.Length - 1) + "\" on screen");
				break;
			case "send":
				object value = null;
				// Words from the fourth on form the argument. "send Player OnDamage 25" passes the
				// float 25, a non-number passes the string, and no fourth word passes null.
				if (w.Length > 3)
				{
					string v = string.Join(" ", w, 3, w.Length - 3);
					value = float.TryParse(v, NumberStyles.Float, Inv, out float f) ? (object)f : v;
				}
				Engine.Send(w[1], w[2], value);
				Driver.Frames(1);
				break;
			case "load": Application.LoadLevel(int.Parse(w[1])); Driver.Frames(1); break;
			case "pref": Console.WriteLine(w[1] + " = " + Pref(w[1])); break;
			case "tilt": Input.SetAcceleration(new Vector3(float.Parse(w[1], Inv), float.Parse(w[2], Inv), float.Parse(w[3], Inv))); Driver.Frames(1); break;
			case "where": Where(string.Join(" ", w, 1, w.Length - 1)); break;
			default: Console.WriteLine("? " + string.Join(" ", w)); break;
		}
		return true;
	}

	static string Pref(string key)
	{
		if (!PlayerPrefs.HasKey(key)) return "(none)";
		// Each getter is probed with a default that a stored value is not expected to take: first
		// int.MinValue, then NaN. The first getter that returns something else names the type, and
		// a string is the fallback.
		if (PlayerPrefs.GetInt(key, int.MinValue) != int.MinValue) return PlayerPrefs.GetInt(key).ToString();
		if (!float.IsNaN(PlayerPrefs.GetFloat(key, float.NaN))) return PlayerPrefs.GetFloat(key).ToString(Inv);
		return "\"" + PlayerPrefs.GetString(key) + "\"";
	}

	// An object's place, and what the HUD and the particles show of it.
	static void Where(string name)
	{
		// GameObject.Find only finds active objects, so an inactive object is reported as missing.
		GameObject o = GameObject.Find(name);
		if (!o) { Console.WriteLine("no active object named " + name); return; }
		string s = o.name + " at " + o.transform.position;
		if (o.particleEmitter) s += ", " + o.particleEmitter.particleCount + " particles";
		GUIQuadObj q = o.GetComponent<GUIQuadObj>();
		if (q) s += ", quad " + (q.Visible ? "" : "hidden ") + "width " + q.Width + " alpha " + q.Alpha.ToString(Inv) + " uv.x " + q.uv_rect.x.ToString(Inv);
		Console.WriteLine(s);
	}

	static void Show()
	{
		Console.WriteLine("level " + Engine.LoadedLevel + ", timeScale " + Time.timeScale.ToString(Inv) + ", time " + Time.time.ToString("0.00", Inv));
		foreach (GuiItem item in Engine.GuiItems) Console.WriteLine("  " + item);
		foreach (GUIText t in Object.FindObjectsOfType(typeof(GUIText)))
			if (t.enabled && t.text != "") Console.WriteLine("  GUIText " + t.name + " \"" + t.text + "\"");
	}
}
