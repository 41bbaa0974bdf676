using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// One plane model under the player; the selected one is active.
/// </summary>
[Serializable]
public class PlayerPlaneModel : MonoBehaviour
{
	public Transform			shadow;
	public Renderer				plane_renderer;
	public Material				material_hit;
	public PlayerSpecialWeapon	player_special_weapon;		// the model's own special weapon, or none
	public Texture				selection_texture;
	public GameObject			shield;

	Vector3						m_start_local_pos;
	float						m_lerp_len = 1.0f;

	public override void Awake()
	{
		m_start_local_pos = transform.localPosition;
	}

	/// <summary>
	/// The newly selected model takes its place under the player, level.
	/// </summary>
	public virtual void InitPlaneModel()
	{
		transform.localPosition = m_start_local_pos;
		transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Glides the model back to its place under the player within m_lerp_len seconds.
	/// </summary>
	public virtual IEnumerator StartPositionLerp()
	{
		Vector3		from = transform.localPosition;
		float		lerp_timer = 0;
		while(lerp_timer < m_lerp_len)
		{
			lerp_timer = Mathf.Min(m_lerp_len, lerp_timer + Time.deltaTime);
			transform.localPosition = Vector3.Lerp(from, m_start_local_pos, Mathf.SmoothStep(0, 1, lerp_timer / m_lerp_len));
			yield return null;
		}
	}
}
