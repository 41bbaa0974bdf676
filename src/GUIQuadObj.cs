using System;
using UnityEngine;

/// <summary>
/// A HUD quad, laid out in the 768x1024 portrait HUD space (y grows downwards). Location is its
/// centre; it is width x height HUD units times Scale. GUIQuadMgr builds the mesh from it.
/// </summary>
[Serializable]
public class GUIQuadObj : MonoBehaviour
{
	public Vector2 location;
	public Vector2 scale = Vector2.one;
	public int width = 64;
	public int height = 64;
	public bool visible = true;
	public float alpha = 1.0f;
	public Rect uv_rect = new Rect(0, 0, 1, 1);

	public Vector2 Location { get { return location; } set { location = value; } }
	public Vector2 Scale { get { return scale; } set { scale = value; } }
	public int Width { get { return width; } set { width = value; } }
	public bool Visible { get { return visible; } set { visible = value; } }
	public float Alpha { get { return alpha; } set { alpha = value; } }

	Rect HudRect()
	{
		float w = width * scale.x, h = height * scale.y;
		return new Rect(location.x - w * 0.5f, location.y - h * 0.5f, w, h);
	}

	public virtual bool HitTest(Vector3 _hud_point)
	{
		return HudRect().Contains(_hud_point);
	}

	/// <summary>
	/// In screen pixels as Input gives them: y grows upwards from the bottom edge.
	/// </summary>
	public virtual Rect GetScreenRectMy()
	{
		Rect r = HudRect();
		Camera cam = GUIManager.s_instance.gui_camera;
		Vector3 bottom_left = cam.WorldToScreenPoint(new Vector3(r.xMin, r.yMax, 0));
		Vector3 top_right = cam.WorldToScreenPoint(new Vector3(r.xMax, r.yMin, 0));
		return new Rect(bottom_left.x, bottom_left.y, top_right.x - bottom_left.x, top_right.y - bottom_left.y);
	}
}
