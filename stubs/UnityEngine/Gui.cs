// Stand-in for the engine's immediate-mode GUI: nothing is drawn; every item is recorded (kind,
// text or texture name, screen rect, style, enabled) in Engine.GuiItems on the Repaint pass, and
// Button, Toggle and HorizontalSlider answer the host's clicks inside their rect.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum EventType { MouseDown = 0, MouseUp = 1, MouseDrag = 3, Repaint = 7, Used = 12, Ignore = 11 }

	public enum ScaleMode { StretchToFill = 0, ScaleAndCrop = 1, ScaleToFit = 2 }

	public class Event
	{
		public static Event current = new Event();
		public EventType type = EventType.Ignore;
		public Vector2 mousePosition;
		public void Use() { type = EventType.Used; }
	}

	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		internal string Describe() { return !string.IsNullOrEmpty(text) || image == null ? text : image.name; }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public string name = "";
		public Font font;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset padding = new RectOffset(), overflow = new RectOffset();

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name;
			font = other.font;
			fontSize = other.fontSize;
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			padding = Copy(other.padding);
			overflow = Copy(other.overflow);
		}
		static RectOffset Copy(RectOffset o) { return new RectOffset { left = o.left, right = o.right, top = o.top, bottom = o.bottom }; }

		/// <summary>
		/// Through GetStyle, an unknown name gives a fresh style and no message. Unity's GetStyle
		/// logs a warning and returns GUIStyle.none instead.
		/// </summary>
		public static implicit operator GUIStyle(string name) { return GUI.skin.GetStyle(name); }
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle box = new GUIStyle { name = "box" }, button = new GUIStyle { name = "button" };
		public GUIStyle label = new GUIStyle { name = "label" }, toggle = new GUIStyle { name = "toggle" };
		public GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" };
		public GUIStyle horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" };
		public GUIStyle[] customStyles = new GUIStyle[0];

		public GUIStyle FindStyle(string name)
		{
			foreach (GUIStyle s in new[] { box, button, label, toggle, horizontalSlider, horizontalSliderThumb })
				if (string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase)) return s;
			foreach (GUIStyle s in customStyles)
				if (s != null && string.Equals(s.name, name, StringComparison.OrdinalIgnoreCase)) return s;
			return null;
		}
		// An unknown name gives an empty style of that name.
		public GUIStyle GetStyle(string name) { return FindStyle(name) ?? new GUIStyle { name = name }; }
	}

	public static class GUI
	{
		static GUISkin s_default_skin = new GUISkin { name = "default" };
		static GUISkin s_skin;
		static EventType s_pass = EventType.Ignore;
		static readonly Stack<Vector2> s_scroll = new Stack<Vector2>();

		public static GUISkin skin { get { return s_skin ? s_skin : s_default_skin; } set { s_skin = value; } }
		public static Color color = Color.white, contentColor = Color.white;
		public static bool enabled = true;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static void Reset() { BeginPass(EventType.Ignore); }
		internal static void BeginPass(EventType type)
		{
			s_pass = type;
			s_skin = null;
			Event.current.type = type;
			Event.current.mousePosition = Input.GuiMousePosition;
			color = contentColor = Color.white;
			enabled = true;
			matrix = Matrix4x4.identity;
			s_scroll.Clear();
		}

		static Vector2 Offset() { return s_scroll.Count == 0 ? Vector2.zero : s_scroll.Peek(); }

		static void Record(string kind, Rect r, string text, GUIStyle style)
		{
			if (s_pass != EventType.Repaint) return;
			Vector2 o = Offset();
			Vector3 a = matrix.MultiplyPoint3x4(new Vector3(r.x + o.x, r.y + o.y, 0));
			Vector3 b = matrix.MultiplyPoint3x4(new Vector3(r.xMax + o.x, r.yMax + o.y, 0));
			Engine.GuiItems.Add(new GuiItem
			{
				Kind = kind,
				Text = text ?? "",
				Style = style?.name,
				Enabled = enabled,
				Rect = new Rect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Abs(b.x - a.x), Mathf.Abs(b.y - a.y))
			});
		}

		// The current event's mouse position in the rect's own space, after GUI.matrix and scroll views.
		static bool Hit(Rect r, EventType type)
		{
			if (!enabled || Event.current.type != type) return false;
			Vector2 p = GUIUtility.ScreenToGUIPoint(Event.current.mousePosition) - Offset();
			return r.Contains(p);
		}

		/// <summary>
		/// Any MouseUp inside the rect counts as a click, wherever the press began. Unity's Button
		/// and Toggle answer only when the press also started on that control.
		/// </summary>
		static bool Clicked(Rect r)
		{
			if (!Hit(r, EventType.MouseUp)) return false;
			Event.current.Use();
			return true;
		}

		public static void Label(Rect r, string text) { Label(r, text, skin.label); }
		public static void Label(Rect r, string text, GUIStyle style) { Record("Label", r, text, style); }

		public static void Box(Rect r, string text, GUIStyle style) { Record("Box", r, text, style); }

		public static bool Button(Rect r, string text) { return Button(r, new GUIContent(text), skin.button); }
		public static bool Button(Rect r, string text, GUIStyle style) { return Button(r, new GUIContent(text), style); }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return Button(r, new GUIContent(image), style); }
		public static bool Button(Rect r, GUIContent content, GUIStyle style)
		{
			Record("Button", r, content.Describe(), style);
			return Clicked(r);
		}

		public static bool Toggle(Rect r, bool value, string text) { return Toggle(r, value, new GUIContent(text), skin.toggle); }
		public static bool Toggle(Rect r, bool value, GUIContent content, GUIStyle style)
		{
			Record(value ? "Toggle[x]" : "Toggle[ ]", r, content.Describe(), style);
			return Clicked(r) ? !value : value;
		}

		public static float HorizontalSlider(Rect r, float value, float left, float right)
		{
			return HorizontalSlider(r, value, left, right, skin.horizontalSlider, skin.horizontalSliderThumb);
		}
		/// <summary>
		/// Each MouseDown or MouseDrag has to land inside r, and the value maps x across the full
		/// width. Unity keeps a grabbed slider following the mouse outside its rect, and it allows
		/// for the thumb's size.
		/// </summary>
		public static float HorizontalSlider(Rect r, float value, float left, float right, GUIStyle slider, GUIStyle thumb)
		{
			Record("Slider", r, value.ToString("0.###"), slider);
			if (!Hit(r, EventType.MouseDown) && !Hit(r, EventType.MouseDrag)) return value;
			Vector2 p = GUIUtility.ScreenToGUIPoint(Event.current.mousePosition) - Offset();
			Event.current.Use();
			return left + (right - left) * Mathf.Clamp01((p.x - r.x) / r.width);
		}

		public static void DrawTexture(Rect r, Texture image) { DrawTexture(r, image, ScaleMode.StretchToFill, true, 0); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend) { DrawTexture(r, image, mode, alphaBlend, 0); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend, float imageAspect)
		{
			Record("Texture", r, image ? image.name : "", null);
		}

		/// <summary>
		/// There are no scrollbars and no clipping: view is unused and scroll comes back unchanged.
		/// Content outside position is still recorded and can be clicked, whereas Unity clips it
		/// and lets the user scroll.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view)
		{
			Record("ScrollView", position, "", null);
			s_scroll.Push(Offset() + new Vector2(position.x - scroll.x, position.y - scroll.y));
			return scroll;
		}
		public static void EndScrollView() { if (s_scroll.Count > 0) s_scroll.Pop(); }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			Vector3 p = GUI.matrix.MultiplyPoint3x4(pivot);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) *
				Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
		public static Vector2 ScreenToGUIPoint(Vector2 screen) { return GUI.matrix.inverse.MultiplyPoint3x4(screen); }
	}
}
