// The player's input as the host types it, for the command loop and the tests: frames, keys, mouse
// moves and clicks in GUI pixels (y down).
using UnityEngine;

public static class Driver
{
	public static void Frames(int n) { for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame(); }
	public static void Wait(float seconds) { Frames(Mathf.Max(1, Mathf.RoundToInt(seconds / Engine.FixedStep))); }

	public static void Key(KeyCode key)
	{
		Input.SetKey(key, true); Frames(1);
		Input.SetKey(key, false); Frames(1);
	}

	public static void Hold(KeyCode key, float seconds)
	{
		Input.SetKey(key, true); Wait(seconds);
		Input.SetKey(key, false); Frames(1);
	}

	public static void Mouse(float x, float y) { Input.SetMousePosition(new Vector3(x, Screen.height - y, 0)); }

	// Mouse down on one frame, up on the next: a tap on a touch platform.
	public static void Click(float x, float y)
	{
		Mouse(x, y);
		Key(KeyCode.Mouse0);
	}

	// The last frame's button or label with that text; false when there is none.
	public static bool Click(string text)
	{
		GuiItem hit = Find(text);
		if (hit == null) return false;
		Click(hit.Rect.x + hit.Rect.width / 2, hit.Rect.y + hit.Rect.height / 2);
		return true;
	}

	public static GuiItem Find(string text) { return Engine.GuiItems.FindLast(i => i.Text == text && i.Kind != "Texture"); }
}
