using System;
using UnityEngine;

/// <summary>
/// The mission's explosion sets and the player's hit effects. player_controller.Awake asks for its
/// set, so this object wakes before the player.
/// </summary>
[Serializable]
public class ExplosionSetList : MonoBehaviour
{
	public static ExplosionSetList s_instance;

	public ExplosionSet[] explosion_sets;
	public AudioSource hit_sound;
	public ParticleEmitter hit_particle;

	public override void Awake()
	{
		s_instance = this;
	}

	/// <summary>
	/// Null when no set has that type.
	/// </summary>
	public static ExplosionSet GetExplosionSet(eExplosionSetType _type)
	{
		foreach (ExplosionSet explosion_set in s_instance.explosion_sets)
			if (explosion_set.type == _type)
				return explosion_set;
		return null;
	}

	public virtual void PlayHitSound()
	{
		if (AudioListener.volume != 0)
		{
			hit_sound.Stop();
			hit_sound.Play();
		}
	}

	public virtual void PlayHitParticle(Transform _transform)
	{
		hit_particle.transform.position = _transform.position;
		hit_particle.Emit(1);
	}
}
