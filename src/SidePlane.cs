using UnityEngine;
using System;

/// <summary>
/// A wingman. It holds its place beside the player and fires the weapons under it; it is lost with
/// the player's side-plane upgrade.
/// </summary>
[Serializable]
public class SidePlane : MonoBehaviour
{
	public Transform	shadow;

	public virtual void OnActivate()
	{
		foreach(weapons w in GetComponentsInChildren(typeof(weapons)))
			w.EnableShooting(true);
	}

	public virtual void UpdateInternal(Vector3 pos)
	{
		transform.position = pos;
		transform.rotation = player_controller.s_player_transform.rotation;

		if(shadow && shadow.gameObject.active)
		{
			// Like the player's: beside the plane, at the fixed shadow height.
			Vector3		shadow_pos = pos + player_controller.s_instance.shadow_offset;
			shadow_pos.y = player_controller.s_instance.shadow_offset.y;
			shadow.position = shadow_pos;
		}
	}

	public virtual void OnDamage(float damage)
	{
		ExplosionSetList.s_instance.PlayHitSound();
		ExplosionSetList.s_instance.PlayHitParticle(transform);
	}
}
