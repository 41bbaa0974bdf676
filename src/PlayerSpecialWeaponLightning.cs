/*
 * Runs a timed lightning beam. ActivateLightning uses one upgrade charge and sets this weapon's
 * bit in the shared s_special_weapons_flags. For up to 7 seconds it then damages, each frame,
 * every collider hit by a horizontal ray from the player. If the flag bit is cleared elsewhere,
 * the beam ends early. On exit the sound, particles, emitter and flag bit are reset and the HUD
 * textures refreshed.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class PlayerSpecialWeaponLightning : PlayerSpecialWeapon
{
    public ParticleEmitter special_weapon_lighting; //! Because emitters are prefabs, don't assign directly, assign them using editor
    public AudioSource lighting_sound;
    /// <summary>
    /// Layer mask passed to RaycastAll, so only colliders on these layers are struck.
    /// </summary>
    public static int s_lighting_layer_mask = 4608;
    
    public override void  InitWeapon()
    {
		// Hidden at start so the beam shows only while ActivateLightning runs.
		if (special_weapon_lighting)
			special_weapon_lighting.gameObject.active = false;
    }
    
    public override void  ActivateWeapon()
    {
    	StartCoroutine_Auto(ActivateLightning());
    }
    
    public override IEnumerator ActivateLightning()
    {
    	if (!special_weapon_lighting)         yield break;
    	PlatformUtils.LockFingerId();
    	PlatformUtils.ClearDoubleTapTimer();
    	// Uses up one charge, clamped so it never goes below zero.
    	upgrade = Mathf.Max(0, upgrade - 1);
    	PlayerSpecialWeapon.s_special_weapons_flags |= m_weapon_flag;
    	player_controller.s_instance.UpdateSpecialWeaponTextures();
    	if (AudioListener.volume != 0)
    		lighting_sound.Play();
    	Vector3 player_fwd = default(Vector3);
    	float special_weapon_len = 7.0f;
    	float special_weapon_timer = special_weapon_len;
    	Transform emitter_transform = null;
    	special_weapon_lighting.gameObject.active = true;
    	special_weapon_lighting.Emit(1);
    	emitter_transform = special_weapon_lighting.transform;
    	RaycastHit[] hits = null;
    	while (special_weapon_timer > 0f && (PlayerSpecialWeapon.s_special_weapons_flags & m_weapon_flag) != 0)
    	{
    		special_weapon_timer -= Time.deltaTime;
    		player_fwd = player_controller.s_player_transform.forward;
    		// Zeroing y keeps the ray level with the ground even when the player pitches.
    		player_fwd.y = 0.0f;
    		hits = Physics.RaycastAll(player_controller.s_player_transform.position, player_fwd.normalized, 200.0f, s_lighting_layer_mask);
    		if (hits.Length != 0)
            {
                // RaycastAll returns every collider within 200 units, not just the first, so the
                // beam pierces. SWT_LIGHTNING is set only around the damage calls.
                globals.s_weapon_type = eStatsWeaponType.SWT_LIGHTNING;
    			for (int i = 0; i < hits.Length; i++)
                {
                    // Damage scales with frame time at 5 per second of contact, so a target held
                    // for the full 7 seconds takes 35.
                    hits[i].collider.gameObject.SendMessage("OnDamage", Time.deltaTime * 5.0f, SendMessageOptions.DontRequireReceiver);
                }
                globals.s_weapon_type = eStatsWeaponType.SWT_NONE;
            }
    		emitter_transform.forward = player_fwd;
    		yield return null;
    	}
    	lighting_sound.Stop();
    	special_weapon_lighting.ClearParticles();
    	special_weapon_lighting.gameObject.active = false;
        PlayerSpecialWeapon.s_special_weapons_flags &= (~m_weapon_flag);
        player_controller.s_instance.UpdateSpecialWeaponTextures();
    }
}
