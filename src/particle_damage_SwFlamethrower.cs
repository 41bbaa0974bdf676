/*
 * Sends damage to each object its particles hit, with globals.s_weapon_type set to flame only
 * during that call.
 */
using UnityEngine;
using System;

[Serializable]
public class particle_damage_SwFlamethrower : MonoBehaviour
{
	public float damage;
	
	public virtual void OnParticleCollision( GameObject other)
	{
		globals.s_weapon_type = eStatsWeaponType.SWT_FLAME;
		other.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);
		globals.s_weapon_type = eStatsWeaponType.SWT_NONE;
	}
};
