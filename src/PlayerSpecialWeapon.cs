using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Base of the special weapons. upgrade is the ammo; while a weapon works its bit
/// (1 << weapon_type) is set in s_special_weapons_flags.
/// </summary>
[Serializable]
public class PlayerSpecialWeapon : MonoBehaviour
{
	public static int			s_special_weapons_flags = 0;
	public const int			SW_FLAG_TIMEWARP = 1 << (int)eSpecialWeaponType.SW_TIMEWARP;
	public const int			SW_FLAG_SHIELD = 1 << (int)eSpecialWeaponType.SW_SHIELD;

	public eSpecialWeaponType	weapon_type;
	public eSpecialWeaponType	weapon_slot;
	public int					upgrade = 0;
	public string				game_state_name = string.Empty;		// PlayerPrefs key of the ammo
	public GUIQuadObj			gui_quad_icon;
	public GUIQuadObj			gui_quad_counter;					// its uv_rect frames digit 0 of a row of digits
	public GUIQuadObj			gui_quad_active_icon;
	public GUIQuadObj			gui_quad_xperia_icon;
	public GUITexture			gui_mac_icon;
	public GUITexture			gui_mac_active_icon;

	protected int				m_weapon_flag;

	public override void Awake()
	{
		m_weapon_flag = 1 << (int)weapon_type;
		// A weapon cut off by the last scene's unload would leave its bit set.
		s_special_weapons_flags &= ~m_weapon_flag;
	}

	public static bool IsCannonEnabled()
	{
		return (s_special_weapons_flags & (1 << (int)eSpecialWeaponType.SW_LIGHTING)) == 0;
	}

	// -1 is a weapon not owned yet (the shop sells it first): it takes no ammo.
	public virtual bool CanUpgrade()
	{
		return upgrade >= 0 && upgrade < player_controller.s_max_sw_upgrade;
	}

	public virtual void UpgradeWeapon()
	{
		upgrade = Mathf.Min(upgrade + 1, player_controller.s_max_sw_upgrade);
		player_controller.s_instance.UpdateSpecialWeaponTextures();
	}

	public virtual bool IsWeaponActive()
	{
		return (s_special_weapons_flags & m_weapon_flag) != 0;
	}

	public virtual bool IsActivable()
	{
		return upgrade > 0 && !IsWeaponActive();
	}

	public virtual void HideGui()
	{
		gui_quad_icon.Visible = false;
		gui_quad_counter.Visible = false;
		if(gui_quad_active_icon)
			gui_quad_active_icon.Visible = false;
		if(gui_quad_xperia_icon)
			gui_quad_xperia_icon.Visible = false;
	}

	/// <summary>
	/// The icon is dim without ammo; the active icon replaces it while the weapon works; the
	/// counter shows the ammo digit.
	/// </summary>
	public virtual void UpdateGui()
	{
		bool		active = IsWeaponActive();
		gui_quad_icon.Visible = !(active && gui_quad_active_icon);
		gui_quad_icon.Alpha = upgrade > 0 ? 1.0f : 0.3f;
		if(gui_quad_active_icon)
			gui_quad_active_icon.Visible = active;

		gui_quad_counter.Visible = upgrade > 0;
		Rect		digit = gui_quad_counter.uv_rect;
		digit.x = upgrade * digit.width;
		gui_quad_counter.uv_rect = digit;

		if(gui_quad_xperia_icon)
			gui_quad_xperia_icon.Visible = globals.s_sony_xperia;
	}

	// Weapons without effect objects of their own have nothing to prepare or to tell.
	public virtual void InitWeapon() { }
	public virtual void SidePlanesActivated() { }
	public virtual void SidePlanesDestroyed() { }

	public virtual void ActivateWeapon()
	{
		StartCoroutine_Auto(ActivateWeaponCR());
	}

	// Each special weapon overrides the coroutine it runs.
	public virtual IEnumerator ActivateWeaponCR() { yield break; }
	public virtual IEnumerator ActivateLightning() { yield break; }
	public virtual IEnumerator ActivateShield() { yield break; }
	public virtual IEnumerator ActivateTimeWarp() { yield break; }
	public virtual IEnumerator PlayTimeWarpSoundEffects() { yield break; }
}
