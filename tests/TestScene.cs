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
		// A new run of the program: the main menu has no one-shot message left from another test.
		gui_main_menu.s_game_over = gui_main_menu.s_show_high_score_msg = gui_main_menu.s_new_difficulty_unlocked = false;
		gui_main_menu.s_show_difficulty_selection = false;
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
