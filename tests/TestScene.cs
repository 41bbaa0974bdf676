// Shared by the tests: a fresh engine for each test, scenes built as a setup would, and a script
// that records the messages a level object receives.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestScene
{
	protected TestScene()
	{
		Engine.Reset();
		Debug.Quiet = true;
		// A new run of the program: every static of the game back to its first value.
		foreach (KeyValuePair<FieldInfo, object> f in s_first_values)
			if (f.Key.IsInitOnly) Array.Copy((Array)f.Value, (Array)f.Key.GetValue(null), ((Array)f.Value).Length);
			else f.Key.SetValue(null, Copy(f.Value));
	}

	static readonly Dictionary<FieldInfo, object> s_first_values = new Dictionary<FieldInfo, object>();
	static readonly MethodInfo s_clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

	static TestScene()
	{
		foreach (Type t in typeof(globals).Assembly.GetTypes())
		{
			if (t.IsGenericTypeDefinition) continue;
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && (!f.IsInitOnly || f.FieldType.IsArray)) s_first_values[f] = Copy(f.GetValue(null));
		}
	}

	// Arrays and the game's own data objects are copied, so what a test changes in them stays there.
	static object Copy(object v)
	{
		if (v is Array a)
		{
			Array c = (Array)a.Clone();
			for (int i = 0; a.Rank == 1 && i < c.Length; i++) c.SetValue(Copy(c.GetValue(i)), i);
			return c;
		}
		return v != null && v.GetType().Assembly == typeof(globals).Assembly ? s_clone.Invoke(v, null) : v;
	}

	// Builds a one-scene build list from the setup and loads it: inspector values first, then Awake.
	protected static void Load(Action setup)
	{
		Engine.SetBuildList(new List<Action> { setup });
		Engine.LoadLevel(0);
	}

	// The game as the host starts it: the full build list, from the given level.
	protected static void StartAt(int level, RuntimePlatform platform = RuntimePlatform.WindowsPlayer)
	{
		Application.platform = platform;
		Engine.SetBuildList(Scenes.BuildList());
		Engine.LoadLevel(level);
		Engine.Frame();
	}

	protected static void Frames(int n) { Driver.Frames(n); }
}

public class Recorder : MonoBehaviour
{
	public readonly List<string> got = new List<string>();
	void OnDestroyMy() { got.Add("OnDestroyMy"); }
	void OnForcedDestroy() { got.Add("OnForcedDestroy"); }
	void RunEvents() { got.Add("RunEvents"); }
}
