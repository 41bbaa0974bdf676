/*
 * Slows game time to 0.3 for about 4 real seconds and adjusts the player's guns so they look
 * normal in slowed time. ActivateTimeWarp eases timeScale down over the first half second and back
 * up over the last. PlayTimeWarpSoundEffects runs alongside it, fading the music out, pausing it,
 * then fading it back in. Both loops stop counting while timeScale is zero, so pausing the game
 * freezes the effect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class PlayerSpecialWeaponTimewarp : PlayerSpecialWeapon
{
	public AudioSource timewarp_sound;
	
	// Slow the time down for a set duration

	public override void  ActivateWeapon()
	{
		StartCoroutine_Auto(ActivateTimeWarp());
	}
	
	public override IEnumerator ActivateTimeWarp()
	{
		PlatformUtils.LockFingerId();
		PlatformUtils.ClearDoubleTapTimer();
		
		upgrade = Mathf.Max(0, upgrade - 1);
		PlayerSpecialWeapon.s_special_weapons_flags |= m_weapon_flag;
		player_controller.s_instance.UpdateSpecialWeaponTextures();
		
		StartCoroutine_Auto(PlayTimeWarpSoundEffects());
		
		float special_weapon_len = 4.0f;
		float special_weapon_timer = special_weapon_len;
		float min_time_scale = 0.3f;
		
		weapons active_weapons = player_controller.s_instance.GetActiveWeapons();
		float normal_bullet_speed = active_weapons.bullet_particle.localVelocity.z;
		Vector3 bullet_velocity = active_weapons.bullet_particle.localVelocity;
		// Speed and fire rate are divided by 0.3, so a bullet speed of 30 becomes 100.
		bullet_velocity.z = normal_bullet_speed / min_time_scale;
		active_weapons.bullet_particle.localVelocity = bullet_velocity;
		active_weapons.SetFirerate(active_weapons.cannon_firerate / min_time_scale);
		active_weapons.SetShootDelay(0.2f);
		
		weapons last_active_weapons = active_weapons;	// weapon can be destroyed, then last_active is non-null
		bool bullet_speed_set_back = false;
		while (special_weapon_timer > 0f)
		{
			if (Time.timeScale != 0.0f)
			{
				if (special_weapon_timer > special_weapon_len - 0.5f)
					Time.timeScale = Mathf.Lerp(min_time_scale, 1.0f, 2.0f * (special_weapon_timer - special_weapon_len + 0.5f));
				else if (special_weapon_timer < 0.5f)
				{
					// From timer 0.5 to 0, t goes from 0 to 1, so timeScale rises back to 1.0. The
					// gun values are restored once, on the first frame of this phase.
					Time.timeScale = Mathf.Lerp(min_time_scale, 1.0f, 2.0f * (0.5f - special_weapon_timer));
					if (!bullet_speed_set_back)
					{
						bullet_speed_set_back = true;
						Vector3 restored_velocity = last_active_weapons.bullet_particle.localVelocity;
						restored_velocity.z = normal_bullet_speed;
						last_active_weapons.bullet_particle.localVelocity = restored_velocity;
						last_active_weapons.SetFirerate(active_weapons.cannon_firerate);
						last_active_weapons.SetShootDelay(active_weapons.first_shoot_delay);
					}
				}
				
				// Time.deltaTime is scaled, so dividing by timeScale counts roughly real seconds.
				special_weapon_timer -= Time.deltaTime / Time.timeScale;
			}
			yield return null;
		}
		if (Time.timeScale != 0.0f)
			Time.timeScale = 1.0f;
		PlayerSpecialWeapon.s_special_weapons_flags &= (~m_weapon_flag);
        player_controller.s_instance.UpdateSpecialWeaponTextures();
	}
	
	public override IEnumerator PlayTimeWarpSoundEffects()
	{
		if (AudioListener.volume != 0)
			timewarp_sound.Play();
		
		float fade_time = 1.0f;
		float new_volume = default(float);
		while (fade_time > 0f)
		{
			if (Time.timeScale != 0.0f)
			{
				// fade_time falls from 1 to 0, so the volume drops to silence over about one real
				// second.
				new_volume = Mathf.Lerp(0, gui_settings.GetMusicVolume(), fade_time);
				gui_settings.s_instance.SetMusicVolume(new_volume);
				
				fade_time -= Time.deltaTime / Time.timeScale;
			}
			yield return null;
		}
		gui_settings.GetMusic().Pause();
		// WaitForSeconds uses scaled time, so at 0.3 this gap lasts about 3.3 real seconds.
		yield return new WaitForSeconds(1f);
		gui_settings.GetMusic().Play();
		fade_time = 0.5f;
		while (fade_time > 0f)
		{
			if (Time.timeScale != 0.0f)
			{
				// 2*(0.5 - fade_time) goes from 0 to 1, so the music fades back in over about half
				// a real second.
				new_volume = Mathf.Lerp(0, gui_settings.GetMusicVolume(), 2.0f * (0.5f - fade_time));
				gui_settings.s_instance.SetMusicVolume(new_volume);
				
				fade_time -= Time.deltaTime / Time.timeScale;
			}
			yield return null;
		}
		gui_settings.s_instance.SetMusicVolume(gui_settings.GetMusicVolume());
	}
}
