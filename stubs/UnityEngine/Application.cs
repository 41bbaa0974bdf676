// Stand-in for the engine's player services: Application, Screen, Time, PlayerPrefs (a real store in a
// file the host names, in memory for tests), Debug, Resources (no asset folder: only what a test
// registers), SystemInfo, AndroidInput (no secondary touch pad) and WWW (no network here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public static class Application
	{
		// Set by the host; a desktop player by default.
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor; } }
		public static int loadedLevel { get { return Engine.LoadedLevel; } }
		public static int levelCount { get { return Engine.LevelCount; } }
		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
		/// <summary>
		/// This only sets Engine.QuitRequested and logs, unlike Unity, where Application.Quit ends
		/// the player.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// This only logs the address, unlike Unity, which hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, LandscapeRight = 4 }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 320;
		public static int height { get; private set; } = 480;
		public static bool fullScreen;
		public static bool showCursor = true;
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get { return Engine.FrameCount; } }
		internal static void Reset() { timeScale = 1f; deltaTime = time = realtimeSinceStartup = 0; }
		internal static void Advance(float step)
		{
			deltaTime = step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += step;
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
		static string s_file;

		// The store the host names (null: in memory only); what is there is read in.
		public static void Open(string file)
		{
			s_values.Clear();
			s_file = file;
			if (file == null || !File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] p = line.Split('\t');
				if (p.Length < 3) continue;
				string v = Uri.UnescapeDataString(p[2]);
				s_values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) :
					p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
			}
		}

		public static void Save()
		{
			if (s_file == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in s_values)
				lines.Add((kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) +
					"\t" + Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
			File.WriteAllLines(s_file, lines);
		}

		/// <summary>
		/// Every set writes the whole file at once, unlike Unity, which writes PlayerPrefs to disk
		/// only on PlayerPrefs.Save or when the application quits.
		/// </summary>
		static void Set(string key, object value) { s_values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			return s_values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			return s_values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			return s_values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}
		public static bool HasKey(string key) { return s_values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (s_values.Remove(key)) Save(); }
	}

	public static class Debug
	{
		public static bool Quiet;
		public static void Log(object message) { if (!Quiet) Console.WriteLine(message); }
		public static void LogError(object message) { Log("Error: " + message); }
	}

	public static class Resources
	{
		// Empty: no asset folder here; a test may register assets by path.
		public static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path, Type type) { return assets.TryGetValue(path, out Object o) && type.IsInstanceOfType(o) ? o : null; }
		public static void UnloadUnusedAssets() { }
	}

	public static class SystemInfo
	{
		// Set by a test standing in for a device.
		public static string deviceModel = "Host " + Environment.OSVersion.Platform;
		/// <summary>
		/// This gives the host's machine name, unlike Unity, which gives a unique identifier string
		/// for the device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
	}

	public static class AndroidInput
	{
		public static bool secondaryTouchEnabled;
		public static int touchCountSecondary { get { return 0; } }
		public static int secondaryTouchWidth { get { return 0; } }
		public static int secondaryTouchHeight { get { return 0; } }
		public static Touch GetSecondaryTouch(int index) { throw new ArgumentOutOfRangeException("index"); }
	}

	// No network here: the request is printed and is done at once.
	public class WWW
	{
		public WWW(string url) { Debug.Log("WWW " + url); }
		/// <summary>
		/// This is true at once and nothing is fetched, unlike Unity, where the request downloads
		/// and isDone turns true only when it finishes.
		/// </summary>
		public bool isDone { get { return true; } }
	}
}
