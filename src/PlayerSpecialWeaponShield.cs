/*
 * Shows the selected plane model's shield object for 7 seconds and flashes it during the last 1.1
 * seconds. InitWeapon must run first, because it caches the shield object that ActivateShield
 * needs. If there is no shield object, activation does nothing. Unlike the lightning loop, this
 * one does not watch the flag bit, so it always runs the full time.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class PlayerSpecialWeaponShield : PlayerSpecialWeapon
{
    public AudioSource shield_sound;
    GameObject m_shield_go;
    
    public override void  InitWeapon()
    {
        // The shield belongs to the plane model chosen by s_plane_model_ix and is cached here.
        m_shield_go = player_controller.s_instance.plane_models_list[player_controller.s_plane_model_ix].shield;
		if (m_shield_go)
			m_shield_go.active = false;
    }
    
    public override void  ActivateWeapon()
    {
    	StartCoroutine_Auto(ActivateShield());
    }
    
    
    public override IEnumerator ActivateShield()
    {
    	if (!m_shield_go)         yield break;
    	
    	PlatformUtils.LockFingerId();
    	PlatformUtils.ClearDoubleTapTimer();
    	upgrade = Mathf.Max(0, upgrade - 1);
    	PlayerSpecialWeapon.s_special_weapons_flags |= m_weapon_flag;
    	player_controller.s_instance.UpdateSpecialWeaponTextures();
    	if (AudioListener.volume != 0)
    		shield_sound.Play();
    	m_shield_go.active = true;
    	float special_weapon_len = 7.0f;
    	float special_weapon_timer = special_weapon_len;
    	float blik_delta_time = 0.0f;
    	while (special_weapon_timer > 0f)
    	{
    		special_weapon_timer -= Time.deltaTime;
    		if (special_weapon_timer < 1.1f)
    		{
    			blik_delta_time += Time.deltaTime;
    			// Visibility flips each time more than 0.1 seconds have built up, which gives
    			// about five on-off cycles per second.
    			if (blik_delta_time > 0.1f)
    			{
    				blik_delta_time = 0.0f;
    				m_shield_go.active = !m_shield_go.active;
    			}
    		}
    		yield return null;
    	}
    	shield_sound.Stop();
    	// Forced hidden, because the flashing may have left it visible.
    	m_shield_go.active = false;
    	PlayerSpecialWeapon.s_special_weapons_flags &= (~m_weapon_flag);
        player_controller.s_instance.UpdateSpecialWeaponTextures();
    }
}
