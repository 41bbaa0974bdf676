using System;
using UnityEngine;

/// <summary>
/// One upgrade level of a shop slot, as gui_shop lists them. A locked item shows its locked_ texts
/// until the kills of locked_condition_enemy reach locked_condition_cnt.
/// </summary>
[Serializable]
public class ShopData
{
	public string button_name;
	public string item_name;
	public string description;
	public string locked_button_name;
	public string locked_description;

	public int weapon_slot;
	public int weapon_update;
	public int max_update;
	public int price;
	public int locked_condition_cnt;

	public Texture item_texture;

	public bool locked;
	public bool locked_new;

	public eEnemyType locked_condition_enemy = eEnemyType.ET_NONE;
	public float unlock_progress;
}
