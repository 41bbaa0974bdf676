/*
 * Wraps Unity IMGUI buttons, labels and boxes with localization, and keeps a key-driven focus for
 * devices with keys. Keyed buttons only work when drawn between BeginKeys and EndKeys in the same
 * order each pass. Each keyed Button takes the next index, and the one matching m_focus_ix gets a
 * "_focused" style and fires on the accept key. EndKeys then moves the focus with the direction
 * keys. Any accepted key press sets the static s_locked for two frames, so the same press is not
 * read again by another check. The static helpers also load GUI textures, draw a software cursor
 * and track the aspect ratio.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class GUIMy : MonoBehaviour {
	/// <summary>
	/// Index of the focused keyed button, counted in draw order within one pass.
	/// </summary>
	private int m_focus_ix;
	/// <summary>
	/// Counts keyed buttons drawn since BeginKeys; EndKeys uses it as the focus upper bound.
	/// </summary>
	private int m_button_ix;
	private bool m_is_horizontal;
	public static Color s_color_gold = new Color(1.0f, 0.732f, 0.264f, 1.0f);
	/// <summary>
	/// Shared by all instances, so a lock started by one blocks key reads in every other instance.
	/// </summary>
	public static bool s_locked = false;
	private static Texture s_cursor_texture;
	private static bool s_cursor_visible;
	public static float s_wide_scale = 1.0f;
	public static float s_aspect_ratio = 1.777778f;

	public GUIMy() {
	}

	public static new bool HasKeys() {
		return globals.s_sony_xperia || PlatformUtils.IsStandalone();
	}

	public virtual void Awake() {
		s_locked = false;
	}

	public virtual new bool Button(Rect _rect, String _text) {
		return Button(_rect, _text, "button");
	}

	public virtual new bool Button(Rect _rect, String _text, String style_name) {
		bool paint_result = false;

		// The focused look comes from a sibling style named with a "_focused" suffix, so each
		// button style needs such a variant in the skin.
		if (HasKeys() && GUI.enabled && m_button_ix == m_focus_ix)
			style_name += "_focused";

		GUIStyle style = new GUIStyle(style_name);

		if (globals.s_chinese_version)
			_text = TextsLibrary.LocalizeText(_text);

		if (HasKeys() && GUI.enabled) {
			bool was_focused = m_button_ix == m_focus_ix;
			paint_result = UnityEngine.GUI.Button(_rect, _text, style);

			if (paint_result)
				m_focus_ix = m_button_ix;
			else
				paint_result = was_focused && GetAcceptKeyDown();

			m_button_ix++;
		} else
			paint_result = UnityEngine.GUI.Button(_rect, _text, style);

		return paint_result;
	}

	public virtual new bool Button(Rect _rect, GUIContent _content) {
		bool paint_result = false;

		GUIStyle style = new GUIStyle(HasKeys() && GUI.enabled && m_button_ix == m_focus_ix ?
			"button_focused" : "button");

		if (HasKeys() && GUI.enabled) {
			bool was_focused = m_button_ix == m_focus_ix;
			paint_result = UnityEngine.GUI.Button(_rect, _content, style);

			if (paint_result)
				m_focus_ix = m_button_ix;
			else
				paint_result = was_focused && GetAcceptKeyDown();

			m_button_ix++;
		} else
			paint_result = UnityEngine.GUI.Button(_rect, _content, style);

		return paint_result;
	}

	/// <summary>
	/// Does no index counting or key handling; the caller decides whether it is drawn as focused.
	/// </summary>
	public static new bool Button(Rect _rect, String _text, String style_name, bool _focused) {
		bool paint_result = false;

		if (GUI.enabled)
			if (_focused)
				style_name += "_focused";

		GUIStyle style = new GUIStyle(style_name);

		if (globals.s_chinese_version)
			_text = TextsLibrary.LocalizeText(_text);

		paint_result = UnityEngine.GUI.Button(_rect, _text, style);

		return paint_result;
	}

	public virtual new bool ButtonAccept(Rect _rect, String _text) {
		return ButtonAccept(_rect, _text, "button");
	}

	public virtual new bool ButtonAccept(Rect _rect, String _text, String style_name) {
		if (globals.s_chinese_version)
			_text = TextsLibrary.LocalizeText(_text);

		if (HasKeys()) {
			bool paint_result = false;

			// With localized text, the accept icon style depends on text length: three characters
			// or fewer use the first offset variant.
			if (globals.s_sony_xperia) {
				GUIStyle icon =
				new GUIStyle(globals.s_chinese_version ?
				_text.Length <= 3 ? "icon_zeus_accept_offset" : "icon_zeus_accept_offset2" :
				"icon_zeus_accept");
				GUIStyle style = new GUIStyle(style_name);

				paint_result = GUI.Button(_rect, new GUIContent(_text, icon.normal.background), style);
			} else
				paint_result = GUI.Button(_rect, _text, new GUIStyle(style_name));

			// Any accept key press counts here, whatever button is focused.
			if (!paint_result && GUI.enabled)
				paint_result = GetAcceptKeyDown();

			return paint_result;
		} else
			return GUI.Button(_rect, _text, new GUIStyle(style_name));
	}

	public virtual new bool ButtonCancel(Rect _rect, String _text) {
		return ButtonCancel(_rect, _text, "button");
	}

	public virtual new bool ButtonCancel(Rect _rect, String _text, String style_name) {
		if (globals.s_chinese_version)
			_text = TextsLibrary.LocalizeText(_text);

		bool paint_result = false;

		// Unlike ButtonAccept, the cancel key is checked whenever the GUI is enabled, even without
		// HasKeys.
		if (globals.s_sony_xperia) {
			GUIStyle style = new GUIStyle(style_name);
			GUIStyle icon =
			new GUIStyle(globals.s_chinese_version ? "icon_zeus_cancel_offset" : "icon_zeus_cancel");

			paint_result = GUI.Button(_rect, new GUIContent(_text, icon.normal.background), style);
		} else
			paint_result = GUI.Button(_rect, _text, new GUIStyle(style_name));

		if (!paint_result && GUI.enabled)
			paint_result = GetCancelKeyDown();

		return paint_result;
	}

	/// <summary>
	/// A successful read starts LockKeys, so further reads return false until the lock clears.
	/// </summary>
	public virtual new bool GetAcceptKeyDown() {
		if (!s_locked) {
			if (InputMy.GetAcceptKey()) {
				StartCoroutine(LockKeys());
				return true;
			} else
				return false;
		}

		return false;
	}

	public virtual new bool GetCancelKeyDown() {
		if (!s_locked) {
			if (InputMy.GetCancelKey()) {
				StartCoroutine(LockKeys());
				return true;
			} else
				return false;
		}

		return false;
	}

	public virtual new bool GetKeyDown(KeyCode _key_code) {
		if (!s_locked) {
			if (Input.GetKeyDown(_key_code)) {
				StartCoroutine(LockKeys());
				return true;
			} else
				return false;
		}

		return false;
	}

	public virtual new void BeginKeys() {
		m_button_ix = 0;
	}

	public virtual new void EndKeys() {
		if (s_locked || !HasKeys())
			return;

		// The && tests bind before ||, so horizontal layouts use left/right and vertical ones use
		// up/down.
		if (m_is_horizontal && InputMy.GetLeftKey() || !m_is_horizontal && InputMy.GetUpKey()) {
			m_focus_ix--;
			StartCoroutine(LockKeys());
		} else if (m_is_horizontal && InputMy.GetRightKey() || !m_is_horizontal && InputMy.GetDownKey()) {
			m_focus_ix++;
			StartCoroutine(LockKeys());
		}

		// Focus stops at the ends instead of wrapping. With 3 buttons, pressing down on index 2
		// leaves it at 2.
		m_focus_ix = Mathf.Clamp(m_focus_ix, 0, m_button_ix - 1);
	}

	public virtual new void InitFocus(int _focus_ix) {
		m_focus_ix = _focus_ix;
	}

	/// <summary>
	/// Each yield waits one frame, so the lock lasts two frames.
	/// </summary>
	private IEnumerator LockKeys() {
		s_locked = true;
		yield return null;
		yield return null;
		s_locked = false;
	}

	public virtual new void SetHorizontal(bool _horizontal) {
		m_is_horizontal = _horizontal;
	}

	public static void Label(Rect _rect, String _text) {
		if (globals.s_chinese_version) {
			// Newlines are flattened before lookup, so the localized text is looked up as a single
			// line.
			_text = _text.Replace("\n", " ");
			_text = TextsLibrary.LocalizeText(_text);
		}

		GUI.Label(_rect, _text);
	}

	public static void Label(Rect _rect, String _text, GUIStyle _gui_style) {
		if (globals.s_chinese_version) {
			_text = _text.Replace("\n", " ");
			_text = TextsLibrary.LocalizeText(_text);
		}

		GUI.Label(_rect, _text, _gui_style);
	}

	public static void Box(Rect _rect, String _text, GUIStyle _gui_style) {
		if (globals.s_chinese_version)
			_text = TextsLibrary.LocalizeText(_text);

		GUI.Box(_rect, _text, _gui_style);
	}

	/// <summary>
	/// Draws only a 5-pixel border as four strips, reusing rc as each edge is cut from the original
	/// rect.
	/// </summary>
	public static void Rectangle(Rect _rect) {
		Rect rc = _rect;

		rc.xMax = _rect.xMin + 5;
		GUI.Box(rc, String.Empty, new GUIStyle("rect_left"));

		rc.xMin = _rect.xMax - 5;
		rc.xMax = _rect.xMax;
		GUI.Box(rc, String.Empty, new GUIStyle("rect_right"));

		rc.xMin = _rect.xMin;
		rc.yMax = _rect.yMin + 5;
		GUI.Box(rc, String.Empty, new GUIStyle("rect_top"));

		rc.yMin = _rect.yMax - 5;
		rc.yMax = _rect.yMax;
		GUI.Box(rc, String.Empty, new GUIStyle("rect_bottom"));
	}

	public static void BoxColored(Rect _rect, Color _color) {
		// The previous GUI.color is restored so the tint affects only this box.
		Color color = GUI.color;
		GUI.color = _color;
		GUI.Box(_rect, String.Empty, new GUIStyle("box_white"));
		GUI.color = color;
	}

	public static bool ButtonStatic(Rect _rect, String _text, String style_name) {
		GUIStyle style = new GUIStyle(style_name);

		if (globals.s_chinese_version) {
			_text = _text.Replace("\n", " ");
			_text = TextsLibrary.LocalizeText(_text);
		}

		return GUI.Button(_rect, _text, style);
	}

	public static bool ButtonStatic(Rect _rect, String _text, Texture _icon, String style_name) {
		GUIStyle style = new GUIStyle(style_name);

		if (globals.s_chinese_version) {
			_text = _text.Replace("\n", " ");
			_text = TextsLibrary.LocalizeText(_text);
		}

		bool result = false;

		// A leading space separates the icon from the text.
		if (_icon)
			result = GUI.Button(_rect, new GUIContent(" " + _text, _icon), style);
		else
			result = GUI.Button(_rect, _text, style);

		return result;
	}

	public static Texture LoadGUITexture(String _texture_name) {
		// In landscape, tries the platform folder first, then the wide folder. Within each folder
		// the language subfolder is tried before the shared one, and the first texture found wins.
		if (PlatformUtils.IsLandscape()) {
			Texture result = null;
			String lang_folder = globals.s_chinese_version ? "_CHN/" : "_ENG/";

			if (PlatformUtils.IsStandalone()) {
				result = (Texture2D)Resources.Load("_GuiMac/" + lang_folder + _texture_name, typeof(Texture2D));

				if (!result)
					result = (Texture2D)Resources.Load("_GuiMac/" + _texture_name, typeof(Texture2D));
			} else if (globals.s_sony_xperia) {
				result = (Texture2D)Resources.Load("_GuiXperiaPlay/" + lang_folder + _texture_name,
				typeof(Texture2D));

				if (!result)
					result = (Texture2D)Resources.Load("_GuiXperiaPlay/" + _texture_name, typeof(Texture2D));
			}

			if (!result)
				result = (Texture2D)Resources.Load("_GuiWide/" + lang_folder + _texture_name, typeof(Texture2D));

			if (!result)
				result = (Texture2D)Resources.Load("_GuiWide/" + _texture_name, typeof(Texture2D));

			return result;
		}

		return (Texture2D)Resources.Load("_Gui/" + _texture_name, typeof(Texture2D));
	}

	/// <summary>
	/// Only the width and height of the scaled rect are used. Its position is replaced by the
	/// mouse, with y flipped because mouse coordinates start at the bottom and GUI ones at the top.
	/// </summary>
	public static void RenderCursor() {
		if (!s_cursor_visible)
			return;

		if (!s_cursor_texture) {
			s_cursor_texture = new GUIStyle("icon_cursor").normal.background;
		}

		if (s_cursor_texture) {
			Rect rc = PlatformUtils.GuiRect(0, 0, 24, 24);

			rc.x = Input.mousePosition.x;
			rc.y = Screen.height - Input.mousePosition.y;
			GUI.DrawTexture(rc, s_cursor_texture);
		}
	}

	public static void ShowCursor() {
		if (PlatformUtils.IsStandalone())
			s_cursor_visible = true;
	}

	public static void HideCursor() {
		if (PlatformUtils.IsStandalone())
			s_cursor_visible = false;
	}

	public static void HideSystemCursor() {
		if (PlatformUtils.IsStandalone())
			Screen.showCursor = false;
	}

	/// <summary>
	/// The float cast avoids integer division. For example, 2560×1080 gives a ratio of 2.370 and a
	/// scale of 1.333, while 1920×1080 gives a scale of 1.0.
	/// </summary>
	public static void UpdateByScreenResolution() {
		s_aspect_ratio = (float)PlatformUtils.GetScreenWidth() / PlatformUtils.GetScreenHeight();
		s_wide_scale = s_aspect_ratio / (16.0f / 9.0f);
	}
}
