// Shared by the tests: a fresh engine for each test, scenes built as a setup would, and a script
// that records the messages a level object receives.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestScene
{
	protected TestScene()
	{
		Engine.Reset();
		Debug.Quiet = true;
	}

	// Builds a one-scene build list from the setup and loads it: inspector values first, then Awake.
	protected static void Load(Action setup)
	{
		Engine.SetBuildList(new List<Action> { setup });
		Engine.LoadLevel(0);
	}

	protected static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
}

public class Recorder : MonoBehaviour
{
	public readonly List<string> got = new List<string>();
	void OnDestroyMy() { got.Add("OnDestroyMy"); }
	void OnForcedDestroy() { got.Add("OnForcedDestroy"); }
	void RunEvents() { got.Add("RunEvents"); }
}
