/*
 * A gun that emits bullet particles at its fire rate while shooting is on, and fires bombs with a
 * reload timer shown on the player's reload bar. Awake copies the inspector's fire rate and
 * first-shot delay into the working fields and adds the gun to BulletsManager.s_weapons;
 * UpdateInternal then does the firing from those fields.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class weapons : MonoBehaviour
{
	public float			cannon_firerate = 5.0f;		// shots per second; for bombs 1 / reload time
	public float			first_shoot_delay = 0.0f;	// seconds from EnableShooting(true) to the first shot
	public ParticleEmitter	bullet_particle;

	float					m_firerate;
	float					m_shoot_delay;
	bool					m_shooting = false;
	float					m_shoot_timer = 0.0f;
	float					m_bomb_reload_timer = 0.0f;

	public override void Awake()
	{
		m_firerate = cannon_firerate;
		m_shoot_delay = first_shoot_delay;
		BulletsManager.s_weapons.Add(this);
	}

	public virtual void SetFirerate(float _firerate)
	{
		m_firerate = _firerate;
	}

	public virtual void SetShootDelay(float _delay)
	{
		m_shoot_delay = _delay;
	}

	public virtual void EnableShooting(bool _enable)
	{
		// Only the change from off to on restarts the first-shot delay, so calling this with true
		// every frame does not keep pushing the first shot back.
		if(_enable && !m_shooting)
			m_shoot_timer = m_shoot_delay;
		m_shooting = _enable;
	}

	public virtual bool IsShootingEnabled()
	{
		return m_shooting;
	}

	/// <summary>
	/// Fires at the fire rate in use; the emitter moves and ages the bullets. Guns hold fire while
	/// hidden and while the lightning beam is on.
	/// </summary>
	public virtual void UpdateInternal()
	{
		if(!m_shooting || !gameObject.active || !PlayerSpecialWeapon.IsCannonEnabled())
			return;

		m_shoot_timer -= Time.deltaTime;
		// The loop catches up on long frames: at 5 shots per second, a 0.5 s frame starting from
		// timer 0 fires three shots and leaves 0.1 s on the timer.
		while(m_shoot_timer <= 0)
		{
			bullet_particle.Emit(1);
			m_shoot_timer += 1.0f / m_firerate;
		}
	}

	public virtual IEnumerator OnBombFire(Quaternion _rotation)
	{
		Vector3		velocity = _rotation * bullet_particle.transform.TransformDirection(bullet_particle.localVelocity);
		bullet_particle.Emit(player_controller.s_player_transform.position, velocity,
			Random.Range(bullet_particle.minSize, bullet_particle.maxSize), Random.Range(bullet_particle.minEnergy, bullet_particle.maxEnergy), Color.white);

		// The reload uses cannon_firerate, not the rate set by SetFirerate: a rate of 0.5 gives a
		// 2 s reload.
		m_bomb_reload_timer = 1.0f / cannon_firerate;
		player_controller.s_instance.ShowBombReloadBar(true);
		while(m_bomb_reload_timer > 0)
		{
			m_bomb_reload_timer = Mathf.Max(0, m_bomb_reload_timer - Time.deltaTime);
			player_controller.s_instance.UpdateBombReloadBar();
			yield return null;
		}
		player_controller.s_instance.ShowBombReloadBar(false);
	}

	public virtual bool IsBombReloading()
	{
		return m_bomb_reload_timer > 0;
	}

	public virtual float GetBombReloadTimer()
	{
		return m_bomb_reload_timer;
	}
}
