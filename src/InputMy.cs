using System;
using UnityEngine;

// Keys read once a frame with their own edge detection, so a screen can forget the press that opened it.
public static class InputMy
{
	// accept, cancel, arrows, bomb, radial weapon menu, pad pause, special weapon slots 0-3
	static readonly KeyCode[] s_keys = { KeyCode.Return, KeyCode.Escape, KeyCode.LeftArrow, KeyCode.RightArrow,
		KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.Space, KeyCode.Q, KeyCode.P,
		KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4 };
	static readonly bool[] s_held = new bool[s_keys.Length], s_down = new bool[s_keys.Length];
	static int s_frame = -1;

	public static EventType eventType { get { return Event.current.type; } }

	// Several objects call this each frame; the state moves on once.
	public static void UpdateState()
	{
		if (s_frame == Time.frameCount)
			return;
		s_frame = Time.frameCount;
		for (int ix = 0; ix < s_keys.Length; ix++)
		{
			bool held = Input.GetKey(s_keys[ix]);
			s_down[ix] = held && !s_held[ix];
			s_held[ix] = held;
		}
	}

	// Keys held now count as read: they must be let go before they go down again.
	public static void ClearState()
	{
		for (int ix = 0; ix < s_keys.Length; ix++)
		{
			s_held[ix] = Input.GetKey(s_keys[ix]);
			s_down[ix] = false;
		}
	}

	static bool Down(KeyCode _key) { return s_down[Array.IndexOf(s_keys, _key)]; }

	public static bool GetAcceptKey() { return Down(KeyCode.Return); }
	public static bool GetCancelKey() { return Down(KeyCode.Escape); }
	public static bool GetLeftKey() { return Down(KeyCode.LeftArrow); }
	public static bool GetRightKey() { return Down(KeyCode.RightArrow); }
	public static bool GetUpKey() { return Down(KeyCode.UpArrow); }
	public static bool GetDownKey() { return Down(KeyCode.DownArrow); }
	public static float GetHorizontalAxisRaw() { return Input.GetAxisRaw("Horizontal"); }
	public static float GetVerticalAxisRaw() { return Input.GetAxisRaw("Vertical"); }
	public static bool GetBombKey() { return Down(KeyCode.Space); }
	public static bool GetSelectWeaponKey() { return s_held[Array.IndexOf(s_keys, KeyCode.Q)]; }
	public static bool GetSelectWeaponKeyDown() { return Down(KeyCode.Q); }
	public static bool GetPauseControllerButton() { return Down(KeyCode.P); }

	// The weapon slot's key: 1-4.
	public static bool GetSpecialWeaponKey(eSpecialWeaponType _slot)
	{
		return (int)_slot < 4 && Down(KeyCode.Alpha1 + (int)_slot);
	}
}
