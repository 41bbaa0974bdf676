using UnityEngine;
using System;

/// <summary>
/// The on-screen stick (controls type 3): its GUITexture is the knob. A finger on the knob drags
/// it up to its half width from its rest place; position is that offset in -1..1.
/// </summary>
[Serializable]
public class Joystick_2 : MonoBehaviour
{
	public Vector2		position = Vector2.zero;

	GUITexture			m_gui;
	Rect				m_default_inset;
	Vector2				m_center;
	float				m_radius;
	int					m_finger_id = -1;

	public virtual void InitJoystick()
	{
		m_gui = guiTexture;
		m_default_inset = m_gui.pixelInset;
		Rect		r = m_gui.GetScreenRect();
		m_center = new Vector2(r.x + r.width * 0.5f, r.y + r.height * 0.5f);
		m_radius = r.width * 0.5f;
	}

	public virtual void UpdateInternal()
	{
		int			finger_id = PlatformUtils.GetTouchFingerId();
		Vector2		touch_pos = PlatformUtils.GetMovingTouchPos();
		// A finger steers once it is on the knob, and until it lifts.
		if(finger_id == -1 || finger_id != m_finger_id && !m_gui.HitTest(touch_pos))
		{
			ResetInternal();
			return;
		}
		m_finger_id = finger_id;

		position = (touch_pos - m_center) / m_radius;
		if(position.magnitude > 1)
			position = position.normalized;

		Rect		inset = m_default_inset;
		inset.x += position.x * m_radius;
		inset.y += position.y * m_radius;
		m_gui.pixelInset = inset;
	}

	public virtual void ResetInternal()
	{
		position = Vector2.zero;
		m_finger_id = -1;
		m_gui.pixelInset = m_default_inset;
	}
}
