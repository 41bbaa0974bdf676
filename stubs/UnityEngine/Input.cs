// Stand-in for the engine's input: the host (or a test) sets keys, mouse position and buttons; the
// engine turns them into held/down/up states per frame, the axes, and on a touch platform one touch
// that follows the left mouse button.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Return = 13, Pause = 19, Escape = 27, Space = 32, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		A = 97, D = 100, P = 112, Q = 113, S = 115, W = 119,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Menu = 319, Mouse0 = 323, Mouse1 = 324
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_prev = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
		static Vector3 s_mouse, s_prev_mouse;
		static Vector3 s_acceleration = new Vector3(0, 0, -1);

		public static Vector3 mousePosition { get { return s_mouse; } }
		public static Vector3 acceleration { get { return s_acceleration; } }

		// Driving API: a key or mouse button (Mouse0, Mouse1) held or let go; a press that starts and ends
		// between two frames still counts as one press.
		public static void SetKey(KeyCode key, bool down)
		{
			if (down) { s_held.Add(key); s_pressed.Add(key); }
			else s_held.Remove(key);
		}
		public static void SetMousePosition(Vector3 p) { s_mouse = p; }
		public static void SetAcceleration(Vector3 a) { s_acceleration = a; }

		internal static void Reset()
		{
			s_held.Clear(); s_prev.Clear(); s_pressed.Clear();
			s_mouse = s_prev_mouse = Vector3.zero;
		}
		static HashSet<KeyCode> s_now = new HashSet<KeyCode>();
		internal static void BeginFrame()
		{
			s_now = new HashSet<KeyCode>(s_held);
			s_now.UnionWith(s_pressed);
		}
		internal static void EndFrame()
		{
			s_prev.Clear();
			s_prev.UnionWith(s_now);
			s_pressed.Clear();
			s_prev_mouse = s_mouse;
		}
		internal static Vector2 GuiMousePosition { get { return new Vector2(s_mouse.x, Screen.height - s_mouse.y); } }
		internal static EventType GuiEvent()
		{
			return GetMouseButtonDown(0) ? EventType.MouseDown : GetMouseButtonUp(0) ? EventType.MouseUp :
				GetMouseButton(0) && s_mouse != s_prev_mouse ? EventType.MouseDrag : EventType.Ignore;
		}

		public static bool GetKey(KeyCode key) { return s_now.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_now.Contains(key) && !s_prev.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_now.Contains(key) && s_prev.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		// The project's named buttons: swSelectMouse is the right mouse button.
		public static bool GetButton(string name) { return name == "swSelectMouse" && GetMouseButton(1); }
		public static bool GetButtonDown(string name) { return name == "swSelectMouse" && GetMouseButtonDown(1); }

		public static float GetAxisRaw(string name)
		{
			switch (name)
			{
				case "Horizontal": return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
				case "Vertical": return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
				case "Mouse X": return (s_mouse.x - s_prev_mouse.x) * 0.1f;
				case "Mouse Y": return (s_mouse.y - s_prev_mouse.y) * 0.1f;
				default: return 0f;
			}
		}
		static float Axis(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }

		static bool TouchPlatform
		{
			get { return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer; }
		}
		// On a touch platform the left mouse button is the one finger.
		public static int touchCount { get { return TouchPlatform && (GetMouseButton(0) || GetMouseButtonUp(0)) ? 1 : 0; } }
		public static Touch GetTouch(int index)
		{
			return new Touch
			{
				fingerId = 0,
				position = new Vector2(s_mouse.x, s_mouse.y),
				phase = GetMouseButtonDown(0) ? TouchPhase.Began : GetMouseButtonUp(0) ? TouchPhase.Ended :
					s_mouse != s_prev_mouse ? TouchPhase.Moved : TouchPhase.Stationary
			};
		}
	}
}
