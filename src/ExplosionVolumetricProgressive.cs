using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A blast that grows from nothing to explosion_radius over explosion_time and damages each
/// collider it reaches once.
/// </summary>
[Serializable]
public class ExplosionVolumetricProgressive : MonoBehaviour
{
	public float explosion_radius = 40.0f;
	public float explosion_time = 1.0f;
	public float damage = 100.0f;
	public int layer_mask = 4608;

	/// <summary>
	/// The sender's own colliders are spared.
	/// </summary>
	public virtual IEnumerator DoExplosionVolumetric(Vector3 _pos, GameObject _sender)
	{
		List<Collider> damaged = new List<Collider>();
		float timer = 0;

		while (true)
		{
			timer = Mathf.Min(timer + Time.deltaTime, explosion_time);
			Collider[] colliders = Physics.OverlapSphere(_pos, explosion_radius * timer / explosion_time, layer_mask);

			// As with the lightning, kills in these messages are credited to this weapon.
			globals.s_weapon_type = eStatsWeaponType.SWT_SPECIAL_HOMING;
			foreach (Collider c in colliders)
			{
				if (damaged.Contains(c) || c.gameObject == _sender)
					continue;
				damaged.Add(c);
				c.gameObject.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);
			}
			globals.s_weapon_type = eStatsWeaponType.SWT_NONE;

			if (timer >= explosion_time)
				yield break;
			yield return null;
		}
	}
}
