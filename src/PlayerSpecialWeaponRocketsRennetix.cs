/*
 * Drops one rocket strike where the camera's view ray meets the player plane, moved 25 units
 * further along the camera's horizontal forward. The charge is used and the flag bit set only
 * after that ray hits. The bit is cleared once the volumetric explosion finishes and a further 0.1
 * seconds pass.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class PlayerSpecialWeaponRocketsRennetix : PlayerSpecialWeapon
{
    public weapons special_weapon_rockets;
    public ExplosionVolumetricProgressive explosion_vol_prog;   
    public explosion explosion_effect;
    
    public override void ActivateWeapon()
    {
    	StartCoroutine_Auto(ActivateWeaponCR());
    }

    public override IEnumerator ActivateWeaponCR()
    {
    	PlatformUtils.LockFingerId();
    	PlatformUtils.ClearDoubleTapTimer();
    	Ray ray = new Ray();
    	float isect_dist = 0.0f;
    	ray.origin = camera_movement.s_camera_transform.position;
    	ray.direction = camera_movement.s_camera_transform.forward;
    	// A miss leaves the charge and the flags untouched.
    	if (!player_controller.s_player_plane.Raycast(ray, out isect_dist))         yield break;
    	upgrade = Mathf.Max(0, upgrade - 1);
    	PlayerSpecialWeapon.s_special_weapons_flags |= m_weapon_flag;
    	player_controller.s_instance.UpdateSpecialWeaponTextures();
    	Vector3 expl_pos = ray.GetPoint(isect_dist);
    	Vector3 shift_pos = camera_movement.s_camera_transform.forward;
    	shift_pos.y = 0.0f;
    	expl_pos += shift_pos.normalized * 25.0f;
    	if (explosion_effect)
    		explosion_effect.OnExplosion(expl_pos);
    	if (explosion_vol_prog)
    		yield return explosion_vol_prog.StartCoroutine_Auto(explosion_vol_prog.DoExplosionVolumetric(expl_pos, null));
    	yield return new WaitForSeconds(0.1f);
    	PlayerSpecialWeapon.s_special_weapons_flags &= (~m_weapon_flag);
        player_controller.s_instance.UpdateSpecialWeaponTextures();
    }
}
