using System.Collections;
using UnityEngine;

// Platform checks, the GUI layout space, the one steering finger and the device services.
public static class PlatformUtils
{
	// Screens lay out in a 320x480 portrait space, wide screens in an 854x480 one.
	const float GUI_WIDTH = 320, GUI_WIDE_WIDTH = 854, GUI_HEIGHT = 480;
	// An ad banner is 50 px high on a 320 px wide screen.
	const float ADS_BANNER_HEIGHT = 50;
	// Two taps of the steering finger within this many real seconds are a double tap.
	const float DOUBLE_TAP_TIME = 0.3f;

	static bool		s_wide_gui;
	static float	s_gui_offset_y, s_ads_offset_y;
	static bool		s_secondary_touch_pad_visible;

	static int		s_finger_id = -1, s_began_finger_id;
	static bool		s_finger_locked;
	static Vector2	s_finger_pos, s_moving_pos, s_began_pos;
	static bool		s_began, s_began_locked, s_began_from_button, s_double_tap, s_second_tap;
	static float	s_last_tap_time = -DOUBLE_TAP_TIME;

	public static bool IsAndroid() { return Application.platform == RuntimePlatform.Android; }
	public static bool IsIPhoneOrIPad() { return Application.platform == RuntimePlatform.IPhonePlayer; }
	public static bool IsiPad() { return IsIPhoneOrIPad() && SystemInfo.deviceModel.StartsWith("iPad"); }
	public static bool IsIPhone() { return IsIPhoneOrIPad() && !IsiPad(); }

	public static bool IsStandalone()
	{
		RuntimePlatform p = Application.platform;
		return p == RuntimePlatform.WindowsPlayer || p == RuntimePlatform.OSXPlayer || p == RuntimePlatform.LinuxPlayer ||
			p == RuntimePlatform.WindowsEditor || p == RuntimePlatform.OSXEditor;
	}

	public static bool IsLandscape() { return Screen.width > Screen.height; }
	public static bool IsPortraitLandsapeChangeAllowed() { return IsAndroid(); }
	public static int GetScreenWidth() { return Screen.width; }
	public static int GetScreenHeight() { return Screen.height; }

	// A _width x 480 space at the largest scale that fits the screen, centred.
	static Rect Fit(float _width, float x, float y, float w, float h)
	{
		float s = Mathf.Min(Screen.width / _width, Screen.height / GUI_HEIGHT);
		return new Rect((Screen.width - _width * s) * 0.5f + x * s, (Screen.height - GUI_HEIGHT * s) * 0.5f + y * s, w * s, h * s);
	}

	// While the wide GUI is on, the 320 column sits in the middle of the wide space, at its scale.
	static Rect Layout(float x, float y, float w, float h)
	{
		return s_wide_gui ? Fit(GUI_WIDE_WIDTH, x + (GUI_WIDE_WIDTH - GUI_WIDTH) * 0.5f, y, w, h) : Fit(GUI_WIDTH, x, y, w, h);
	}

	public static Rect GuiRect(float x, float y, float w, float h)
	{
		Rect r = Layout(x, y, w, h);
		r.y += s_gui_offset_y + s_ads_offset_y;
		return r;
	}

	public static Rect GuiRectWide(float x, float y, float w, float h) { return Fit(GUI_WIDE_WIDTH, x, y, w, h); }
	public static Rect GuiRectFull() { return new Rect(0, 0, Screen.width, Screen.height); }

	// The banner shows at the top of the screen.
	public static Rect GuiRectFull(bool _ads)
	{
		float banner = _ads && AdsUtils.s_ad_visible ? AdsBannerHeight() : 0;
		return new Rect(0, banner, Screen.width, Screen.height - banner);
	}

	public static Rect GuiRectFullY(float x, float y, float w, float h)
	{
		Rect r = GuiRect(x, y, w, h);
		float s = Screen.width / GUI_WIDTH;
		return new Rect(x * s, r.y, w * s, r.height);
	}

	public static void SetWideGui(bool _wide) { s_wide_gui = _wide; }

	// In screen pixels.
	public static void SetGuiOffsetY(float _offset_y) { s_gui_offset_y = _offset_y; }

	static float AdsBannerHeight() { return ADS_BANNER_HEIGHT * Mathf.Min(Screen.width, Screen.height) / GUI_WIDTH; }

	// The GUI moves down below the banner when the screen has that much room besides the layout.
	public static bool GuiAdsOffset()
	{
		Rect r = Layout(0, 0, GUI_WIDTH, GUI_HEIGHT);
		bool room = Screen.height - r.height >= AdsBannerHeight();
		s_ads_offset_y = room ? Mathf.Max(0, AdsBannerHeight() - r.y) : 0;
		return room;
	}

	public static void GuiAdsOffsetReset() { s_ads_offset_y = 0; }
	public static int GetGuiMaxSizeX() { return (int)Layout(0, 0, GUI_WIDTH, GUI_HEIGHT).width; }

	// The finger starts at the bottom centre.
	public static void InitTouch()
	{
		TouchInternalReset();
		s_moving_pos = new Vector2(Screen.width * 0.5f, 0);
	}

	// Forgets the finger and this frame's taps, so the touch that opened a screen is not read again.
	public static void TouchInternalReset()
	{
		s_finger_id = -1;
		s_finger_locked = s_began = s_began_locked = s_began_from_button = s_second_tap = false;
		ClearDoubleTapTimer();
	}

	// Without a touch screen the left mouse button is the finger.
	public static void UpdateTouches()
	{
		s_began = s_began_locked = s_began_from_button = s_second_tap = s_double_tap = false;
		bool held = false;
		if (IsAndroid() || IsIPhoneOrIPad())
		{
			for (int ix = 0; ix < Input.touchCount; ix++)
			{
				Touch t = Input.GetTouch(ix);
				held |= UpdateTouch(t.fingerId, t.position, t.phase);
			}
		}
		else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			Vector2 pos = Input.mousePosition;
			held = UpdateTouch(0, pos, Input.GetMouseButtonDown(0) ? TouchPhase.Began : Input.GetMouseButtonUp(0) ? TouchPhase.Ended :
				pos != s_finger_pos ? TouchPhase.Moved : TouchPhase.Stationary);
		}
		// A finger no longer listed has gone, also one lifted while the game did not look.
		if (!held)
			s_finger_id = -1;
	}

	// The first finger down steers; another finger's tap is a second tap. Returns whether the
	// steering finger is this one and still down.
	static bool UpdateTouch(int _finger_id, Vector2 _pos, TouchPhase _phase)
	{
		if (_phase == TouchPhase.Began)
		{
			s_began = true;
			s_began_pos = _pos;
			s_began_finger_id = _finger_id;
			if (s_finger_id != -1 && s_finger_id != _finger_id)
			{
				s_second_tap = true;
				return false;
			}
			s_finger_id = _finger_id;
			s_finger_locked = false;
			s_double_tap = Time.realtimeSinceStartup - s_last_tap_time < DOUBLE_TAP_TIME;
			s_last_tap_time = s_double_tap ? -DOUBLE_TAP_TIME : Time.realtimeSinceStartup;
		}
		else if (_finger_id != s_finger_id)
			return false;
		else if (_phase == TouchPhase.Moved && s_finger_locked)
		{
			// Dragged on from the button, the finger steers from here.
			s_finger_locked = false;
			s_began_from_button = true;
		}
		s_finger_pos = _pos;
		return _phase != TouchPhase.Ended && _phase != TouchPhase.Canceled;
	}

	public static bool GetTouchBegan() { return s_began; }
	public static Vector2 GetBeganTouchPos() { return s_began_pos; }

	public static void UpdateMovingTouch()
	{
		if (s_finger_id != -1 && !s_finger_locked)
			s_moving_pos = s_finger_pos;
	}

	public static Vector2 GetMovingTouchPos() { return s_moving_pos; }
	public static int GetTouchFingerId() { return s_finger_locked ? -1 : s_finger_id; }

	// A button took the touch that began this frame: it drops no bomb, and does not steer until dragged.
	public static void LockFingerId()
	{
		if (!s_began)
			return;
		s_began_locked = true;
		if (s_began_finger_id == s_finger_id)
			s_finger_locked = true;
	}

	public static bool GetTouchLocked() { return s_began_locked; }
	public static bool GetTouchDoubleTap() { return s_double_tap; }
	public static bool GetTouchSecondTap() { return s_second_tap && !s_began_locked; }
	public static bool GetTouchBeganFromWeaponButton() { return s_began_from_button; }

	public static void ClearDoubleTapTimer()
	{
		s_last_tap_time = -DOUBLE_TAP_TIME;
		s_double_tap = false;
	}

	// Tilt; in landscape (LandscapeLeft) the screen's x is the device's y.
	public static bool GetAccelerationInput(ref Vector3 _acc)
	{
		if (!IsAndroid() && !IsIPhoneOrIPad())
			return false;
		Vector3 a = Input.acceleration;
		_acc = IsLandscape() ? new Vector3(-a.y, a.x, a.z) : a;
		return true;
	}

	public static void EnableScreenSaver(bool _enable)
	{
		Screen.sleepTimeout = _enable ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
	}

	public static string GetDeviceID() { return SystemInfo.deviceUniqueIdentifier; }

	// Xperia Play: follows whether the touch pad is out, for as long as the player lives.
	public static IEnumerator CheckSecondaryTouchPad()
	{
		for (;;)
		{
			s_secondary_touch_pad_visible = AndroidInput.secondaryTouchEnabled;
			yield return null;
		}
	}

	public static bool IsSecondaryTouchPadVisible() { return s_secondary_touch_pad_visible; }

	// The pad's left square is a stick: the touch's offset from its centre, up to 1 in x and z.
	public static void GetSecondaryTouchJoypadLeft(ref Vector3 _dir)
	{
		float half = AndroidInput.secondaryTouchHeight * 0.5f;
		for (int ix = 0; ix < AndroidInput.touchCountSecondary; ix++)
		{
			Vector2 pos = AndroidInput.GetSecondaryTouch(ix).position;
			if (pos.x < AndroidInput.secondaryTouchWidth * 0.5f)
			{
				_dir = new Vector3(pos.x - half, 0, pos.y - half) / half;
				if (_dir.sqrMagnitude > 1)
					_dir.Normalize();
			}
		}
	}
}
