/*
 * Damages the player when any particle of this object's emitter comes within the player's hit
 * radius. Each LateUpdate deals damage and plays the hit explosion at most once, zeroes the energy
 * of every touching particle, and deactivates the object once no particles remain.
 */
using UnityEngine;
using System;

[Serializable]
public class particle_damage : MonoBehaviour
{
	public GameObject	particle_explosion;
	public explosion explosion_hit;
	public float damage;

	private ParticleEmitter m_particle_emitter;
	
	public virtual void Awake()
	{
		m_particle_emitter = particleEmitter;
		
		// Removing WorldParticleCollider leaves this distance test as the only hit check.
		Destroy( gameObject.GetComponent("WorldParticleCollider"));
	}

	
	public virtual void LateUpdate()
	{
		if( Time.deltaTime == 0)
			return;
		
		bool damaged = false;
		Particle[] particles = m_particle_emitter.particles;
		if(particles.Length == 0)
		{
			gameObject.active = false;
		}
		else
		{
			for (int pi=0; pi < particles.Length; pi++)
			{
				if( (player_controller.s_player_pos - particles[pi].position).sqrMagnitude < player_controller.s_player_hit_radius_sq)
				{
					if( !damaged) 
					{
						damaged = true;
						player_controller.s_instance.OnDamage( damage);
						if(explosion_hit) explosion_hit.OnExplosion( player_controller.s_player_pos);
					}

					particles[pi].energy = 0;
				}
			}
			
			// Pass on the particle-changes made above
			if( damaged) m_particle_emitter.particles = particles;
		}
	}
};
