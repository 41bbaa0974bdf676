/*
 * Sends damage to each object its particles hit; objects without an OnDamage receiver are passed
 * over without error.
 */
using UnityEngine;
using System;

[Serializable]
public class particle_damage_player : MonoBehaviour
{
	public GameObject	particle_explosion;
	public explosion explosion_hit;
	public float damage;
	
	public virtual void OnParticleCollision( GameObject other)
	{
		other.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);
	}
};
