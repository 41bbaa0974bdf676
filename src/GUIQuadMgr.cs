using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the GUIQuadObj found under it as one mesh in HUD space, on its MeshFilter. The object
/// sits at the origin, so mesh vertices are HUD points.
/// </summary>
[Serializable]
public class GUIQuadMgr : MonoBehaviour
{
	Mesh m_mesh;

	public virtual void DoMeshUpdate()
	{
		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<Color> colors = new List<Color>();
		List<int> triangles = new List<int>();

		foreach (GUIQuadObj quad in GetComponentsInChildren(typeof(GUIQuadObj)))
		{
			if (!quad.Visible)
				continue;

			float w = quad.Width * quad.Scale.x * 0.5f, h = quad.height * quad.Scale.y * 0.5f;
			Vector2 c = quad.Location;
			Rect t = quad.uv_rect;
			int ix = vertices.Count;

			// Top-left, top-right, bottom-right, bottom-left: clockwise as the gui camera sees them.
			vertices.Add(new Vector3(c.x - w, c.y - h, 0));
			vertices.Add(new Vector3(c.x + w, c.y - h, 0));
			vertices.Add(new Vector3(c.x + w, c.y + h, 0));
			vertices.Add(new Vector3(c.x - w, c.y + h, 0));
			uv.Add(new Vector2(t.xMin, t.yMax));
			uv.Add(new Vector2(t.xMax, t.yMax));
			uv.Add(new Vector2(t.xMax, t.yMin));
			uv.Add(new Vector2(t.xMin, t.yMin));
			for (int i = 0; i < 4; i++)
				colors.Add(new Color(1, 1, 1, quad.Alpha));
			triangles.AddRange(new int[] { ix, ix + 1, ix + 2, ix, ix + 2, ix + 3 });
		}

		if (!m_mesh)
		{
			m_mesh = new Mesh();
			((MeshFilter)GetComponent(typeof(MeshFilter))).mesh = m_mesh;
		}
		m_mesh.Clear();
		m_mesh.vertices = vertices.ToArray();
		m_mesh.uv = uv.ToArray();
		m_mesh.colors = colors.ToArray();
		m_mesh.triangles = triangles.ToArray();
	}
}
