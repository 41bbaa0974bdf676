/*
 * Runs the in-game upgrade shop as an immediate-mode GUI driven by a small state machine that
 * advances on real time. Awake builds the static item catalog and coin-pack list once, then hides
 * the object. OnShowShop later re-checks the unlock conditions, resets the selection and starts
 * the fade. After that, each OnGUI call draws the fades and runs GUIShop. GUIShop draws the Items
 * page, where ShowItemButton picks, for each weapon slot, the catalog entry one level above the
 * player's current upgrade. It also draws the Recharge page, where GUIRennetixCoins and
 * ShowCoinsButton drive BillingSystem purchases. Purchases write coins and upgrades into
 * player_controller, and Back fades out, restores play state and deactivates the object, with a
 * tutorial mode gating controls through gui_pause_menu.s_tutorial_state.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class gui_shop : MonoBehaviour
{
	public GUISkin mySkin;
	public Texture shop_double_shot;
	public Texture shop_triple_shot;
	public Texture shop_quad_shot;
	public Texture shop_auto_rockets;
	public Texture shop_super_bomb;
	/// <summary>
	/// Drawn full-screen and tinted black as the fade overlay in OnGUI, and in full color as the
	/// 320x480 panel backdrop in GUIShop.
	/// </summary>
	public Texture shop_background;
	public Texture shop_coins_texture;
	public Texture shop_turret;
	public Texture shop_extra_life;
	public Texture shop_side_planes;
	public Texture shop_sw_timewarp;
	public Texture shop_sw_lighting;
	public Texture shop_sw_shield;
	public Texture shop_sw_rockets;
	/// <summary>
	/// One star per upgrade level in the detail panel, tinted to tell owned levels from remaining
	/// ones.
	/// </summary>
	public Texture shop_star;
	/// <summary>
	/// Padlock drawn on item buttons and in the detail panel for locked entries, and for slot 9 on
	/// plane models other than 0.
	/// </summary>
	public Texture shop_locked;
	public Texture shop_new;
	/// <summary>
	/// Unlock progress bar background and the dark cover that hides its unfilled part.
	/// </summary>
	public Texture shop_locked_progress;
	public Texture shop_locked_dark;
	public Texture gold_coins;
	public Texture gold_coins_x2;
	/// <summary>
	/// Indexed by weapon_slot. A slot past the array end, or one with an empty element, gets no
	/// icon and no "new" badge on its button.
	/// </summary>
	public Texture[] shop_icons;
	/// <summary>
	/// Tutorial pointer drawn next to the control the current tutorial step asks for.
	/// </summary>
	public Texture hand_icon_texture;
	/// <summary>
	/// Which page is shown. SHOP_MENU_NOT_ENOUGH_COINS overlays a dialog on the Items page and
	/// disables the other controls through the base enable rule.
	/// </summary>
	private eShopMenuType m_menu_type = eShopMenuType.SHOP_MENU_ITEMS;
	/// <summary>
	/// Index into s_shop_data of the entry shown in the detail panel, or -1 for none. At -1 the
	/// next ShowItemButton call selects the first button it draws, which is the cannon slot.
	/// </summary>
	public static int s_shop_selected_item_ix = -1;
	/// <summary>
	/// Layout offsets in the units passed to PlatformUtils.GuiRect. The item list and item button
	/// height use 46, and the detail panel and coin page use 46 + 20 = 66. The field below is
	/// declared after this one because static initializers run in textual order.
	/// </summary>
	private static int s_rennetix_y_shift_items = 46;
	private static int s_rennetix_y_shift = s_rennetix_y_shift_items + 20;
	/// <summary>
	/// Catalog of ShopData, grouped by weapon_slot, with weapon_update ascending inside each group.
	/// It is static and built only when null, so unlock flags set on it persist while the shop
	/// object is recreated.
	/// </summary>
	public static UnityScript.Lang.Array s_shop_data;
	/// <summary>
	/// Coin packs in Recharge row order. Index 0 is the double-coins pack, where the initial
	/// selection lands.
	/// </summary>
	public static UnityScript.Lang.Array s_rennetix_data;
	public static gui_shop s_instance;
	/// <summary>
	/// Screen phase. 0 darkens before the panel appears, 1 shows the panel as the dark lifts, 2 is
	/// interactive, 3 darkens after Back, 4 lifts the dark with the panel gone, 5 tears down, and 6
	/// is idle. 666 is a 0.5 s input pause after each tutorial step. Phases 0, 1, 3 and 4 each last
	/// 0.5 s of real time.
	/// </summary>
	private int m_state;
	/// <summary>
	/// Real-time stamp of when the current fade or tutorial pause began. It uses
	/// Time.realtimeSinceStartup, so the timing does not depend on Time.timeScale.
	/// </summary>
	private float m_fade_in_start_time;
	/// <summary>
	/// True when the selected entry can be bought: not full, not locked and usable on this plane.
	/// Coins are not part of it. ShowItemButton recomputes it for the selected button; it is
	/// cleared while billing waits and right after a purchase.
	/// </summary>
	private bool m_buy_enabled;
	/// <summary>
	/// Keyboard cursor over the item grid, rows 0-4 and columns 0-1. ShowItemButton moves the
	/// selection to whichever button sits at this cell.
	/// </summary>
	private int m_select_item_row;
	private int m_select_item_column;
	/// <summary>
	/// Helper component added in Awake that supplies the Buy and Back buttons.
	/// </summary>
	private GUIMy m_gui_my;
	/// <summary>
	/// Row index of the selected coin pack in s_rennetix_data.
	/// </summary>
	private int m_selected_rennetix_item_ix;
	/// <summary>
	/// Scroll offset passed to the Items scroll view.
	/// </summary>
	private Vector2 m_list_scroll_pos = Vector2.zero;
	private int m_list_prev_mouse_pos_y;
	private int m_list_start_mouse_pos_y;
	/// <summary>
	/// Cleared by GUIShop on left mouse release, which then clears m_list_wait_button_up one frame
	/// later.
	/// </summary>
	private bool m_list_mouse_down;
	private bool m_list_scrolling;
	private bool m_list_wait_button_up;
	private float m_list_scroll_speed;
	private float m_prev_time;
	private float m_prev_time_delta;
	private float m_prev_shift_delta;
	
	/// <summary>
	/// Runs once per component. It adds the GUIMy helper, registers the static instance, fills the
	/// static catalogs only if they are still null, and deactivates the object so nothing draws
	/// until it is shown.
	/// </summary>
	public virtual void Awake()
	{
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
		// Skips the GUILayout pass for this component; every control here uses an explicit Rect.
		useGUILayout = false;
		s_instance = this;
		m_menu_type = eShopMenuType.SHOP_MENU_ITEMS;
		int i = 0;
		// List order sets the Recharge row order. Once the double-coins pack at row 0 is bought,
		// ShowCoinsButton pushes the selection down a row.
		if (s_rennetix_data == null)
		{
			s_rennetix_data = new UnityScript.Lang.Array();
			s_rennetix_data.Add(BillingSystem.GetBillingData(BillingSystem.BIT_DOUBLE_COINS));
			s_rennetix_data.Add(BillingSystem.GetBillingData(BillingSystem.BIT_COINS_1));
			s_rennetix_data.Add(BillingSystem.GetBillingData(BillingSystem.BIT_COINS_2));
			s_rennetix_data.Add(BillingSystem.GetBillingData(BillingSystem.BIT_COINS_3));
		}
		// Each slot's entries must stay contiguous and in ascending weapon_update, because the Buy
		// handler reaches the next level by adding to the list index. Item textures are copied
		// from this instance's fields only on the first build.
		if (s_shop_data == null)
		{
			s_shop_data = new UnityScript.Lang.Array();
			// Cannon, slot 1, has levels 1-7 with max_update 7. ShowItemButton offers the level
			// one above the player's weapon_upgrade; for example, upgrade 3 offers the level 4
			// Triple Shot entry at 600.
			ShopData shop_data = new ShopData();
			shop_data.button_name = "Cannon";
			shop_data.item_name = "Single\nShot";
			shop_data.description = "Power: 2";
			shop_data.weapon_slot = 1;
			shop_data.weapon_update = 1;
			shop_data.max_update = 7;
			shop_data.item_texture = shop_double_shot;
			shop_data.price = 400;
			s_shop_data.Add(shop_data);
			shop_data = new ShopData();
			shop_data.button_name = "Cannon";
			shop_data.item_name = "Double\nShot";
			shop_data.description = "Power: 1";
			shop_data.weapon_slot = 1;
			shop_data.weapon_update = 2;
			shop_data.max_update = 7;
			shop_data.item_texture = shop_double_shot;
			shop_data.price = 500;
			s_shop_data.Add(shop_data);
			shop_data = new ShopData();
			shop_data.button_name = "Cannon";
			shop_data.item_name = "Double\nShot";
			shop_data.description = "Power: 2";
			shop_data.weapon_slot = 1;
			shop_data.weapon_update = 3;
			shop_data.max_update = 7;
			shop_data.item_texture = shop_double_shot;
			shop_data.price = 500;
			s_shop_data.Add(shop_data);
			shop_data = new ShopData();
			shop_data.button_name = "Cannon";
			shop_data.item_name = "Triple\nShot";
			shop_data.description = "Power: 1";
			shop_data.weapon_slot = 1;
			shop_data.weapon_update = 4;
			shop_data.max_update = 7;
			shop_data.item_texture = shop_triple_shot;
			shop_data.price = 600;
			s_shop_data.Add(shop_data);
			shop_data = new ShopData();
			shop_data.button_name = "Cannon";
			shop_data.item_name = "Triple\nShot";
			shop_data.description = "Power: 2";
			shop_data.weapon_slot = 1;
			shop_data.weapon_update = 5;
			shop_data.max_update = 7;
			shop_data.item_texture = shop_triple_shot;
			shop_data.price = 600;
			s_shop_data.Add(shop_data);
			shop_data = new ShopData();
			shop_data.button_name = "Cannon";
			shop_data.item_name = "Quad\nShot";
			shop_data.description = "Power: 1";
			shop_data.weapon_slot = 1;
			shop_data.weapon_update = 6;
			shop_data.max_update = 7;
			shop_data.item_texture = shop_quad_shot;
			shop_data.price = 800;
			s_shop_data.Add(shop_data);
			shop_data = new ShopData();
			shop_data.button_name = "Cannon";
			shop_data.item_name = "Quad\nShot";
			shop_data.description = "Power: 2";
			shop_data.weapon_slot = 1;
			shop_data.weapon_update = 7;
			shop_data.max_update = 7;
			shop_data.item_texture = shop_quad_shot;
			shop_data.price = 800;
			s_shop_data.Add(shop_data);
			// Bomb, slot 2, has levels 1-3. Only level 1 carries the unlock condition (100
			// buildings), so the later levels need none.
			shop_data = new ShopData();
			shop_data.button_name = "Bomb";
			shop_data.item_name = "Super\nBomb";
			shop_data.description = "Large\narea of effect";
			shop_data.weapon_slot = 2;
			shop_data.weapon_update = 1;
			shop_data.max_update = 3;
			shop_data.item_texture = shop_super_bomb;
			shop_data.price = 450;
			shop_data.locked = true;
			shop_data.locked_button_name = "Bomb 100\nbuildings";
			shop_data.locked_description = "Bomb\n100 buildings";
			shop_data.locked_condition_enemy = eEnemyType.ET_BUILDING;
			shop_data.locked_condition_cnt = 100;
			s_shop_data.Add(shop_data);
			shop_data = new ShopData();
			shop_data.button_name = "Bomb";
			shop_data.item_name = "Super\nBomb";
			shop_data.description = "Faster reload";
			shop_data.weapon_slot = 2;
			shop_data.weapon_update = 2;
			shop_data.max_update = 3;
			shop_data.item_texture = shop_super_bomb;
			shop_data.price = 450;
			s_shop_data.Add(shop_data);
			shop_data = new ShopData();
			shop_data.button_name = "Bomb";
			shop_data.item_name = "Super\nBomb";
			shop_data.description = "Faster reload";
			shop_data.weapon_slot = 2;
			shop_data.weapon_update = 3;
			shop_data.max_update = 3;
			shop_data.item_texture = shop_super_bomb;
			shop_data.price = 450;
			s_shop_data.Add(shop_data);
			// Extra life, slot 6, has levels 0 to s_max_lifes_cnt - 1. GUIShop passes lifes_cnt -
			// 1 as the current level, so a player with 2 lives is offered the level 2 entry.
			for (i = 0; i < player_controller.s_max_lifes_cnt; i++)
			{
				shop_data = new ShopData();
				shop_data.button_name = "Extra Life";
				shop_data.item_name = "Extra\nLife";
				shop_data.description = "+ 1 life";
				shop_data.weapon_slot = 6;
				shop_data.weapon_update = i;
				shop_data.max_update = player_controller.s_max_lifes_cnt - 1;
				shop_data.item_texture = shop_extra_life;
				shop_data.price = 800;
				s_shop_data.Add(shop_data);
			}
			// Homing rockets, slot 3, has levels 0-2, with the 150-aircraft lock on level 0.
			shop_data = new ShopData();
			shop_data.button_name = "Homing\nRockets";
			shop_data.item_name = "Homing\nRockets";
			shop_data.description = "Firerate: 1";
			shop_data.weapon_slot = 3;
			shop_data.weapon_update = 0;
			shop_data.max_update = 2;
			shop_data.item_texture = shop_auto_rockets;
			shop_data.price = 500;
			shop_data.locked = true;
			shop_data.locked_button_name = "Destroy 150\nAircrafts";
			shop_data.locked_description = "Destroy\n150 Aircrafts";
			shop_data.locked_condition_enemy = eEnemyType.ET_AIR_ENEMY;
			shop_data.locked_condition_cnt = 150;
			s_shop_data.Add(shop_data);
			shop_data = new ShopData();
			shop_data.button_name = "Homing\nRockets";
			shop_data.item_name = "Homing\nRockets";
			shop_data.description = "Firerate: 2";
			shop_data.weapon_slot = 3;
			shop_data.weapon_update = 1;
			shop_data.max_update = 2;
			shop_data.item_texture = shop_auto_rockets;
			shop_data.price = 500;
			s_shop_data.Add(shop_data);
			shop_data = new ShopData();
			shop_data.button_name = "Homing\nRockets";
			shop_data.item_name = "Homing\nRockets";
			shop_data.description = "Firerate: 3";
			shop_data.weapon_slot = 3;
			shop_data.weapon_update = 2;
			shop_data.max_update = 2;
			shop_data.item_texture = shop_auto_rockets;
			shop_data.price = 500;
			s_shop_data.Add(shop_data);
			// Turret, slot 4, has levels 0-2, with the 25-turret lock on level 0.
			shop_data = new ShopData();
			shop_data.button_name = "Turret";
			shop_data.item_name = "Turret";
			shop_data.description = "Auto fire\nto enemy units";
			shop_data.weapon_slot = 4;
			shop_data.weapon_update = 0;
			shop_data.max_update = 2;
			shop_data.item_texture = shop_turret;
			shop_data.price = 500;
			shop_data.locked = true;
			shop_data.locked_button_name = "Destroy 25\nturrets";
			shop_data.locked_description = "Destroy\n25 turrets";
			shop_data.locked_condition_enemy = eEnemyType.ET_TURRET;
			shop_data.locked_condition_cnt = 25;
			s_shop_data.Add(shop_data);
			shop_data = new ShopData();
			shop_data.button_name = "Turret";
			shop_data.item_name = "Turret";
			shop_data.description = "+ 1 life";
			shop_data.weapon_slot = 4;
			shop_data.weapon_update = 1;
			shop_data.max_update = 2;
			shop_data.item_texture = shop_turret;
			shop_data.price = 500;
			s_shop_data.Add(shop_data);
			shop_data = new ShopData();
			shop_data.button_name = "Turret";
			shop_data.item_name = "Turret";
			shop_data.description = "+ 1 life";
			shop_data.weapon_slot = 4;
			shop_data.weapon_update = 2;
			shop_data.max_update = 2;
			shop_data.item_texture = shop_turret;
			shop_data.price = 500;
			s_shop_data.Add(shop_data);
			// Wingmen, slot 5, has levels 0 to s_max_lifes_cnt - 1. Level 0 has an empty
			// description.
			for (i = 0; i <= player_controller.s_max_lifes_cnt - 1; i++)
			{
				shop_data = new ShopData();
				shop_data.button_name = "Wingmen";
				shop_data.item_name = "Wingmen";
				shop_data.description = i != 0 ? "+ 1 life" : string.Empty;
				shop_data.weapon_slot = 5;
				shop_data.weapon_update = i;
				shop_data.max_update = player_controller.s_max_lifes_cnt - 1;
				shop_data.item_texture = shop_side_planes;
				shop_data.price = 500;
				s_shop_data.Add(shop_data);
			}
			// Special weapons (TimeWarp 7, Lightning 9, Shield 8, Super Rockets 10) each get
			// levels 0 to s_max_sw_upgrade. Level 0 buys the weapon at its own price, and every
			// later level costs 100. The Buy handler grants a level 0 purchase as level 2, or
			// level 4 during the tutorial.
			for (i = 0; i <= player_controller.s_max_sw_upgrade; i++)
			{
				shop_data = new ShopData();
				shop_data.button_name = "TimeWarp";
				shop_data.item_name = "TimeWarp";
				shop_data.description = i == 0 ? "Slowdown time" : "Ammo";
				shop_data.weapon_slot = 7;
				shop_data.weapon_update = i;
				shop_data.max_update = player_controller.s_max_sw_upgrade;
				shop_data.item_texture = shop_sw_timewarp;
				shop_data.price = i == 0 ? 600 : 100;
				if (i == 0)
				{
					shop_data.locked = true;
					shop_data.locked_button_name = "50 Ground\nEnemies";
					shop_data.locked_description = "Destroy\n50 Ground Enemies";
					shop_data.locked_condition_enemy = eEnemyType.ET_GROUND_ENEMY;
					shop_data.locked_condition_cnt = 50;
				}
				s_shop_data.Add(shop_data);
			}
			// Lightning, slot 9, has no unlock condition. Its locked_description replaces the
			// description on plane models other than 0.
			for (i = 0; i <= player_controller.s_max_sw_upgrade; i++)
			{
				shop_data = new ShopData();
				shop_data.button_name = "Lightning";
				shop_data.item_name = "Lightning";
				shop_data.description = i == 0 ? string.Empty : "Ammo";
				shop_data.locked_description = "Not available for this plane";
				shop_data.weapon_slot = 9;
				shop_data.weapon_update = i;
				shop_data.max_update = player_controller.s_max_sw_upgrade;
				shop_data.item_texture = shop_sw_lighting;
				shop_data.price = i == 0 ? 750 : 100;
				s_shop_data.Add(shop_data);
			}
			for (i = 0; i <= player_controller.s_max_sw_upgrade; i++)
			{
				shop_data = new ShopData();
				shop_data.button_name = "Shield";
				shop_data.item_name = "Shield";
				shop_data.description = i == 0 ? string.Empty : "Ammo";
				shop_data.weapon_slot = 8;
				shop_data.weapon_update = i;
				shop_data.max_update = player_controller.s_max_sw_upgrade;
				shop_data.item_texture = shop_sw_shield;
				shop_data.price = i == 0 ? 1000 : 100;
				if (i == 0)
				{
					shop_data.locked = true;
					shop_data.locked_button_name = "Destroy 75\nSquadrons";
					shop_data.locked_description = "Destroy 75\nAircraft Squadrons";
					shop_data.locked_condition_enemy = eEnemyType.ET_FORMATION;
					shop_data.locked_condition_cnt = 75;
				}
				s_shop_data.Add(shop_data);
			}
			for (i = 0; i <= player_controller.s_max_sw_upgrade; i++)
			{
				shop_data = new ShopData();
				shop_data.button_name = "Super\nRockets";
				shop_data.item_name = "Super\nRockets";
				shop_data.description = i == 0 ? "Homing Rockets" : "Ammo";
				shop_data.weapon_slot = 10;
				shop_data.weapon_update = i;
				shop_data.max_update = player_controller.s_max_sw_upgrade;
				shop_data.item_texture = shop_sw_rockets;
				shop_data.price = i == 0 ? 1250 : 100;
				if (i == 0)
				{
					shop_data.locked = true;
					shop_data.locked_button_name = "Destroy 500\nEnemies";
					shop_data.locked_description = "Destroy\n500 Enemies";
					shop_data.locked_condition_enemy = eEnemyType.ET_ENEMY;
					shop_data.locked_condition_cnt = 500;
				}
				s_shop_data.Add(shop_data);
			}
		}
		// Hidden until reactivated. OnShowShop then resets the state machine and the selection.
		gameObject.active = false;
	}
	
	/// <summary>
	/// Polls InputMy once per frame, ahead of the OnGUI passes that read its keys in GUIShop.
	/// </summary>
	public virtual void Update()
	{
		InputMy.UpdateState();
	}
	
	/// <summary>
	/// Called for every GUI event. It draws the panel and fade overlay for the current phase,
	/// advances timed phases and runs the one-time teardown.
	/// </summary>
	public virtual void OnGUI()
	{
		useGUILayout = false;
		GUI.skin = mySkin;
		// The panel is drawn in states 1, 2, 3 and 666 only. GUIShop is an iterator, so
		// StartCoroutine runs its body at once up to the first yield, drawing the whole panel
		// inside this OnGUI call.
		if (m_state == 1 || m_state == 2 || m_state == 3 || m_state == 666)
		{
			StartCoroutine_Auto(GUIShop());
			GUIMy.RenderCursor();
		}
		if (m_state == 0 || m_state == 3 || m_state == 1 || m_state == 4)
		{
			// a rises from 0 to 1 over 0.5 s. States 0 and 3 use a as the overlay alpha and
			// darken; states 1 and 4 use 1 - a and lighten. For example, 0.2 s into state 1 gives
			// a = 0.4 and alpha 0.6.
			float a = 2f * (Time.realtimeSinceStartup - m_fade_in_start_time);
			Color prev_color = GUI.color;
			GUI.color = new Color(0, 0, 0, Mathf.Clamp(!(m_state == 1 || m_state == 4) ? a : 1f - a, 0, 1));
			GUI.DrawTexture(PlatformUtils.GuiRectFull(), shop_background);
			GUI.color = prev_color;
			// When a reaches 1, the state advances (0→1, 1→2, 3→4, 4→5) and the next phase gets
			// its own 0.5 s from now.
			if (!(a < 1f))
			{
				m_fade_in_start_time = Time.realtimeSinceStartup;
				m_state++;
				// On entering the interactive state, ads are shown if enabled and the cursor
				// appears. In tutorial mode the 666 pause begins, so tutorial controls wait
				// another 0.5 s.
				if (m_state == 2)
				{
					if (globals.s_ads_enabled && PlatformUtils.GuiAdsOffset())
					{
						AdsUtils.ShowAds();
						AdsUtils.RequestFreshAd();
					}
					GUIMy.ShowCursor();
					if (gui_pause_menu.s_tutorial_state != TutorialState.TS_NONE)
					{
						PrepareNextTutorial();
					}
				}
			}
		}
		// State 5 is reached in the same pass as the closing fade ends. It is moved to 6 right away
		// so the teardown below runs only once.
		if (m_state == 5)
		{
			m_state = 6;
			// Checkpoint save and HUD refresh happen only when s_rennetix_version is set, and the
			// save is skipped during the tutorial.
			if (globals.s_rennetix_version)
			{
				if (gui_pause_menu.s_tutorial_state == TutorialState.TS_NONE)
				{
					player_controller.s_instance.StartCoroutine_Auto(player_controller.s_instance.OnSaveCheckpoint(false, true));
				}
				player_controller.s_instance.UpdateLivesCnt();
				player_controller.s_instance.UpdateScoreAndCoins();
			}
			// Clears every "new" badge, so it shows only during the visit in which the item
			// unlocked.
			for (int i = 0; i < s_shop_data.length; i++)
			{
				ShopData shop_data = s_shop_data[i] as ShopData;
				shop_data.locked_new = false;
			}
			PlatformUtils.GuiAdsOffsetReset();
			// The tutorial exit hands over to the pause menu's next tutorial step and leaves
			// Time.timeScale and s_paused as they are. A normal exit restores both and resumes
			// audio. Both paths send OnWeaponUpgrade to the player object.
			if (gui_pause_menu.s_tutorial_state == TutorialState.TS_SHOP_BACK)
			{
				gui_pause_menu.s_tutorial_state = TutorialState.TS_TAP_SUPER_ROCKETS_ICON;
				player_controller.s_gui_pause_menu.PrepareNextTutorial();
				player_controller.s_player.SendMessage("OnWeaponUpgrade");
				gameObject.active = false;
			}
			else
			{
				Time.timeScale = 1f;
				player_controller.s_paused = false;
				player_controller.PlayMusicAndSounds(true);
				player_controller.s_player.SendMessage("OnWeaponUpgrade");
				gameObject.active = false;
			}
		}
		// Ends the tutorial pause 0.5 s after PrepareNextTutorial by returning to state 2. Outside
		// the tutorial this check never moves the state out of 666.
		if (gui_pause_menu.s_tutorial_state != TutorialState.TS_NONE && m_state == 666 && Time.realtimeSinceStartup - m_fade_in_start_time > 0.5f)
		{
			m_state = 2;
		}
	}
	
	/// <summary>
	/// Enters the 666 pause. The panel keeps drawing, but controls enabled with GUI.enabled =
	/// m_state == 2, and the Buy and Back handlers that require state 2, stay inactive until OnGUI
	/// returns the state to 2.
	/// </summary>
	public virtual void PrepareNextTutorial()
	{
		m_fade_in_start_time = Time.realtimeSinceStartup;
		m_state = 666;
	}
	
	/// <summary>
	/// Entry point for opening the shop. It restarts the fade at state 0, pauses audio, refreshes
	/// kill statistics and re-checks every still-locked entry, then resets the selection and input.
	/// Unlocked entries are never locked again unless the catalog is rebuilt.
	/// </summary>
	public virtual void OnShowShop()
	{
		m_state = 0;
		player_controller.PauseMusicAndSounds();
		m_fade_in_start_time = Time.realtimeSinceStartup;
		m_buy_enabled = false;
		globals.StatsRecalcEnemies();
		for (int i = 0; i < s_shop_data.length; i++)
		{
			ShopData shop_data = s_shop_data[i] as ShopData;
			if (shop_data.locked)
			{
				if (shop_data.locked_condition_cnt != 0)
				{
					// Fraction of the required kills so far; for example, 40 buildings of 100
					// gives 0.4. The 1f factor makes the division floating point.
					shop_data.unlock_progress = 1f * globals.s_stats_overall_killed[(int)shop_data.locked_condition_enemy] / shop_data.locked_condition_cnt;
				}
				else
				{
					shop_data.unlock_progress = 0;
				}
				// Either global flag unlocks the entry without setting locked_new, so no badge
				// appears.
				if (globals.s_all_weapons_unlocked || globals.s_chinese_version)
				{
					shop_data.locked = false;
				}
				else
				{
					// Unlocks once the kill count for the condition's enemy type reaches the
					// required count. The PlayerPrefs key built from button_name (for example
					// "Bomb_unlocked5") is written the first time, so the "new" badge is raised
					// only once across sessions.
					if (shop_data.locked_condition_enemy != eEnemyType.ET_NONE && shop_data.locked_condition_cnt <= globals.s_stats_overall_killed[(int)shop_data.locked_condition_enemy])
					{
						shop_data.locked = false;
						if (!PlayerPrefs.HasKey(shop_data.button_name + "_unlocked5"))
						{
							shop_data.locked_new = true;
							PlayerPrefs.SetInt(shop_data.button_name + "_unlocked5", 1);
						}
					}
				}
			}
		}
		if (globals.s_ads_enabled)
		{
			PlatformUtils.GuiAdsOffset();
		}
		// Clears InputMy so key state from before the shop opened does not move the grid cursor.
		InitShopSelect();
		InputMy.ClearState();
	}
	
	/// <summary>
	/// Returns the selection to its opening state. No item is selected, so ShowItemButton picks the
	/// first button; the cursor goes to row 0, column 0, the first coin pack is selected and the
	/// Items page is shown.
	/// </summary>
	public virtual void InitShopSelect()
	{
		s_shop_selected_item_ix = -1;
		m_list_mouse_down = false;
		m_list_scrolling = false;
		m_list_wait_button_up = false;
		m_list_scroll_speed = 0;
		m_prev_time = Time.realtimeSinceStartup;
		m_prev_time_delta = 0;
		m_select_item_row = 0;
		m_select_item_column = 0;
		m_selected_rennetix_item_ix = 0;
		m_menu_type = eShopMenuType.SHOP_MENU_ITEMS;
	}
	
	/// <summary>
	/// Draws one pass of the shop in a 320x480 layout given to PlatformUtils.GuiRect. The only
	/// suspension point is the yield at the end, so everything before it runs inside the OnGUI call
	/// that started it.
	/// </summary>
	public virtual IEnumerator GUIShop()
	{
		// Declared at method scope because the Buy handler reads the value set while drawing the
		// stars. It stays false when the selected entry is locked and that branch is skipped.
		bool is_special_weapon = default;
		Color prev_color = GUI.color;
		if (!PlatformUtils.IsIPhone())
		{
			GUIMy.BoxColored(PlatformUtils.GuiRectFull(), new Color(0, 0, 0, 0.85f));
		}
		// During the tutorial, everything not highlighted is drawn at half brightness.
		if (gui_pause_menu.s_tutorial_state != TutorialState.TS_NONE)
		{
			GUI.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		}
		GUI.DrawTexture(PlatformUtils.GuiRect(0, 0, 320, 480), shop_background);
		GUIMy.Rectangle(PlatformUtils.GuiRect(0, 0, 320, 480));
		// With a shift of 46, the scroll content is 250 - 46 = 204 high and the visible view is
		// 324 - 46 = 278.
		int max_scroll_pos_y = 250 - s_rennetix_y_shift_items;
		int scroll_height = 324 - s_rennetix_y_shift_items;
		// Base enable rule, re-applied after each section that overrides it. Controls are off
		// while billing waits, while the not-enough-coins dialog is open, and for the whole
		// tutorial.
		GUI.enabled = !BillingSystem.IsWaiting() && m_menu_type != eShopMenuType.SHOP_MENU_NOT_ENOUGH_COINS && gui_pause_menu.s_tutorial_state == TutorialState.TS_NONE;
		int button_height = 40;
		// The tab rect is grown by 6 on each side after GuiRect conversion, so the button is 12
		// larger than its cell.
		Rect button_rect = PlatformUtils.GuiRect(9, 3, 145, button_height);
		button_rect.x = button_rect.x - 6;
		button_rect.y = button_rect.y - 6;
		button_rect.width = button_rect.width + 12;
		button_rect.height = button_rect.height + 12;
		// Switching tabs is refused while the not-enough-coins dialog is open.
		if (GUIMy.ButtonStatic(button_rect, "Items", m_menu_type != eShopMenuType.SHOP_MENU_ITEMS ? "button_small" : "button_selected") && m_menu_type != eShopMenuType.SHOP_MENU_NOT_ENOUGH_COINS)
		{
			m_menu_type = eShopMenuType.SHOP_MENU_ITEMS;
		}
		// The second tab starts 153 layout units, converted through GuiRect, plus 6 to the right
		// of the first.
		button_rect.x = button_rect.x + PlatformUtils.GuiRect(0, 0, 153, 0).width;
		button_rect.x = button_rect.x + 6;
		if (GUIMy.ButtonStatic(button_rect, "Recharge", m_menu_type != eShopMenuType.SHOP_MENU_COINS ? "button_small" : "button_selected") && m_menu_type != eShopMenuType.SHOP_MENU_NOT_ENOUGH_COINS)
		{
			m_menu_type = eShopMenuType.SHOP_MENU_COINS;
		}
		// The Recharge page replaces the item list for this pass. yield break also skips the
		// dialog and the mouse-release handling below.
		if (m_menu_type == eShopMenuType.SHOP_MENU_COINS)
		{
			GUIRennetixCoins();
			yield break;
		}
		else
		{
			// The scroll view starts at y = 129 + 66 = 195, below the detail panel.
			GUI.BeginScrollView(PlatformUtils.GuiRect(0, 129 + s_rennetix_y_shift, 320, scroll_height), m_list_scroll_pos, PlatformUtils.GuiRect(0, 0, 300, max_scroll_pos_y));
			int item_row = 0;
			// At most one key is honoured per pass, checked left, right, down, up. The cursor
			// stays within columns 0-1 and rows 0-4, matching the five rows drawn below.
			if (InputMy.GetLeftKey() && m_select_item_column > 0)
			{
				m_select_item_column--;
			}
			else
			{
				if (InputMy.GetRightKey() && m_select_item_column < 1)
				{
					m_select_item_column++;
				}
				else
				{
					if (InputMy.GetDownKey() && m_select_item_row < 4)
					{
						m_select_item_row++;
					}
					else
					{
						if (InputMy.GetUpKey() && m_select_item_row > 0)
						{
							m_select_item_row--;
						}
					}
				}
			}
			// Ten buttons in five rows of two. Each call gets a slot and the player's current
			// level for it; the last row holds Shield (8) and then Super Rockets (10).
			ShowItemButton(1, player_controller.s_instance.weapon_upgrade, item_row, 0);
			ShowItemButton(2, player_controller.s_instance.weapon_upgrade_2, item_row, 1);
			item_row++;
			ShowItemButton(3, player_controller.s_instance.weapon_upgrade_3, item_row, 0);
			ShowItemButton(4, player_controller.s_instance.weapon_upgrade_turret, item_row, 1);
			item_row++;
			ShowItemButton(5, player_controller.s_instance.weapon_upgrade_side_planes, item_row, 0);
			ShowItemButton(6, player_controller.s_instance.lifes_cnt - 1, item_row, 1);
			item_row++;
			ShowItemButton(7, player_controller.s_instance.special_weapons[(int)eSpecialWeaponType.SW_TIMEWARP].upgrade, item_row, 0);
			ShowItemButton(9, player_controller.s_instance.special_weapons[(int)eSpecialWeaponType.SW_LIGHTING].upgrade, item_row, 1);
			item_row++;
			ShowItemButton(8, player_controller.s_instance.special_weapons[(int)eSpecialWeaponType.SW_SHIELD].upgrade, item_row, 0);
			// In the select-super-rockets tutorial step, only the Super Rockets button is enabled,
			// and only in state 2, with its instruction drawn above. The previous enable state is
			// restored afterwards.
			bool prev_enabled_state = GUI.enabled;
			if (gui_pause_menu.s_tutorial_state == TutorialState.TS_SHOP_SELECT_SUPER_ROCKETS)
			{
				GUI.enabled = true;
				GUI.color = prev_color;
				globals.EmbosedTextSmall(PlatformUtils.GuiRect(0, 100, 320, 50), "Unlock / buy super bomb at once", new Color(1f, 1f, 1f, 1f), gui_pause_menu.s_tutorial_color_text_bkg, true, gui_pause_menu.s_tutorial_text_size);
				GUI.enabled = m_state == 2;
			}
			ShowItemButton(10, player_controller.s_instance.special_weapons[(int)eSpecialWeaponType.SW_ROCKETS].upgrade, item_row, 1);
			if (gui_pause_menu.s_tutorial_state == TutorialState.TS_SHOP_SELECT_SUPER_ROCKETS)
			{
				GUI.enabled = prev_enabled_state;
			}
			if (gui_pause_menu.s_tutorial_state != TutorialState.TS_NONE)
			{
				GUI.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}
			else
			{
				GUI.color = prev_color;
			}
			item_row++;
			// Re-applies the base rule. m_buy_enabled is forced off while billing waits, even if
			// ShowItemButton set it this pass.
			GUI.enabled = !BillingSystem.IsWaiting() && m_menu_type != eShopMenuType.SHOP_MENU_NOT_ENOUGH_COINS && gui_pause_menu.s_tutorial_state == TutorialState.TS_NONE;
			if (BillingSystem.IsWaiting())
			{
				m_buy_enabled = false;
			}
			GUI.EndScrollView();
			// Detail panel for the selected entry, drawn outside the scroll view so it stays fixed
			// while the list scrolls.
			if (s_shop_selected_item_ix != -1)
			{
				ShopData shop_item = s_shop_data[s_shop_selected_item_ix] as ShopData;
				// Selecting the Super Rockets entry in the tutorial advances to the buy step and
				// starts a 0.5 s pause.
				if (gui_pause_menu.s_tutorial_state == TutorialState.TS_SHOP_SELECT_SUPER_ROCKETS && shop_item.weapon_slot == 10)
				{
					gui_pause_menu.s_tutorial_state = TutorialState.TS_SHOP_BUY_SUPER_ROCKETS;
					PrepareNextTutorial();
				}
				// Shows the padlock for locked entries and for Lightning on plane models other
				// than 0; otherwise shows the entry's own texture.
				if (shop_item.locked || shop_item.weapon_slot == 9 && player_controller.s_plane_model_ix != 0)
				{
					GUI.DrawTexture(PlatformUtils.GuiRect(12, 6 + s_rennetix_y_shift, 120, 120), shop_locked);
				}
				else
				{
					if (shop_item.item_texture)
					{
						GUI.DrawTexture(PlatformUtils.GuiRect(10, 4 + s_rennetix_y_shift, 125, 125), shop_item.item_texture);
					}
				}
				if (shop_coins_texture)
				{
					GUI.DrawTexture(PlatformUtils.GuiRect(10, 104 + s_rennetix_y_shift, 64, 22), shop_coins_texture);
				}
				GUI.color = new Color(0.3f, 0.2f, 0, 1f);
				GUIMy.Label(PlatformUtils.GuiRect(134, 6 + s_rennetix_y_shift, 118, 40), !shop_item.locked ? shop_item.item_name : "Locked", new GUIStyle("text_small"));
				GUI.color = new Color(0, 0, 0, 1f);
				GUIMy.Label(PlatformUtils.GuiRect(138, 38 + s_rennetix_y_shift, 170, 60), !(shop_item.locked || shop_item.weapon_slot == 9 && player_controller.s_plane_model_ix != 0) ? shop_item.description : shop_item.locked_description, new GUIStyle("text_small"));
				GUI.color = prev_color;
				// The price is shown only while the entry can be bought; full or locked entries
				// show none.
				if (m_buy_enabled)
				{
					GUI.Label(PlatformUtils.GuiRect(20, 106 + s_rennetix_y_shift, 54, 20), shop_item.price.ToString(), new GUIStyle("text_small_666"));
				}
				// A locked entry shows a progress bar whose dark cover starts at the filled
				// fraction. With progress 0.4, the cover runs from x = 139 + 69.6 = 208.6 with
				// width 104.4. The label reads kills / required.
				if (shop_item.locked)
				{
					GUI.DrawTexture(PlatformUtils.GuiRect(139, 106 + s_rennetix_y_shift, 174, 22), shop_locked_progress);
					GUI.DrawTexture(PlatformUtils.GuiRect(139 + shop_item.unlock_progress * 174, 106 + s_rennetix_y_shift, 174 * (1f - shop_item.unlock_progress), 22), shop_locked_dark);
					globals.ShadowTextSmall(PlatformUtils.GuiRect(139, 106 + s_rennetix_y_shift, 174, 22), globals.s_stats_overall_killed[(int)shop_item.locked_condition_enemy].ToString() + " / " + shop_item.locked_condition_cnt.ToString(), new Color(1f, 1f, 1f, 1f), eTextAlign.TA_CENTER);
				}
				else
				{
					int icon_size = 16;
					int icon_offset_y = 0;
					// Centres a row of max_update + 1 stars using offset (9 - max_update) * 8.
					// Cannon (max 7) gets 16 and bomb (max 3) gets 48; the offset is clamped at 0
					// for longer rows.
					float icon_offset_x = Mathf.Max(0, (9 - shop_item.max_update) * 0.5f * icon_size);
					is_special_weapon = shop_item.weapon_slot == 7 || shop_item.weapon_slot == 8 || shop_item.weapon_slot == 9 || shop_item.weapon_slot == 10;
					// The level 0 star is tinted red for special weapons and the bomb slot.
					bool red_first_star = is_special_weapon || shop_item.weapon_slot == 2;
					// When the entry can be bought, it is the next level, so owned stars stop one
					// below it; when full, it is the owned level itself. For a buyable cannon
					// level 4, stars 0-3 are bright and 4-7 dim.
					int act_update = !m_buy_enabled ? shop_item.weapon_update : shop_item.weapon_update - 1;
					for (int upd_i = 0; upd_i <= act_update; upd_i++)
					{
						GUI.color = !(red_first_star && upd_i == 0) ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 0.5f, 0.5f, 1f);
						GUI.DrawTexture(PlatformUtils.GuiRect(144 + upd_i * icon_size + icon_offset_x, 109 + icon_offset_y + s_rennetix_y_shift, icon_size, icon_size), shop_star);
					}
					for (int upd_i = act_update + 1; upd_i <= shop_item.max_update; upd_i++)
					{
						GUI.color = !(red_first_star && upd_i == 0) ? new Color(0.5f, 0.5f, 0.5f, 1f) : new Color(0.5f, 0.25f, 0.25f, 1f);
						GUI.DrawTexture(PlatformUtils.GuiRect(144 + upd_i * icon_size + icon_offset_x, 109 + icon_offset_y + s_rennetix_y_shift, icon_size, icon_size), shop_star);
					}
					GUI.color = prev_color;
				}
				GUI.Label(PlatformUtils.GuiRect(80, 49, 180, 20), player_controller.s_player_coins.ToString(), new GUIStyle("text_small_666"));
				if (gui_pause_menu.s_tutorial_state != TutorialState.TS_NONE)
				{
					GUI.color = new Color(0.5f, 0.5f, 0.5f, 1f);
				}
				// In the buy step, Buy is the only enabled control, and only in state 2. Otherwise
				// Buy needs enough coins, a buyable entry and no tutorial.
				if (gui_pause_menu.s_tutorial_state == TutorialState.TS_SHOP_BUY_SUPER_ROCKETS)
				{
					GUI.enabled = true;
					GUI.color = prev_color;
					globals.EmbosedTextSmall(PlatformUtils.GuiRect(160, 380, 160, 50), "Tap to buy", new Color(1f, 1f, 1f, 1f), gui_pause_menu.s_tutorial_color_text_bkg, true, gui_pause_menu.s_tutorial_text_size);
					GUI.enabled = m_state == 2;
				}
				else
				{
					GUI.enabled = shop_item.price <= player_controller.s_player_coins && m_buy_enabled && gui_pause_menu.s_tutorial_state == TutorialState.TS_NONE;
				}
				// State, billing and dialog are re-checked because the tutorial path forces
				// GUI.enabled on. Coins are deducted and saved before the upgrade is applied.
				if (m_gui_my.ButtonAccept(PlatformUtils.GuiRect(180, 430, 120, 50), "Buy"))
				{
					if (m_state == 2 && !BillingSystem.IsWaiting() && m_menu_type != eShopMenuType.SHOP_MENU_NOT_ENOUGH_COINS)
					{
						player_controller.s_player_coins -= shop_item.price;
						player_controller.SaveCoins();
						player_controller.s_instance.UpdateScoreAndCoins();
						// The first purchase of a special weapon grants level 2 at once, or level
						// 4 in the tutorial. The selection index skips the granted entries,
						// relying on each slot's levels being contiguous in s_shop_data.
						if (is_special_weapon && shop_item.weapon_update == 0)
						{
							if (gui_pause_menu.s_tutorial_state == TutorialState.TS_SHOP_BUY_SUPER_ROCKETS)
							{
								player_controller.s_instance.UpdateWeaponsFromShop(shop_item.weapon_slot, shop_item.weapon_update + 4);
								s_shop_selected_item_ix += 4;
							}
							else
							{
								player_controller.s_instance.UpdateWeaponsFromShop(shop_item.weapon_slot, shop_item.weapon_update + 2);
								s_shop_selected_item_ix += 2;
							}
						}
						else
						{
							player_controller.s_instance.UpdateWeaponsFromShop(shop_item.weapon_slot, shop_item.weapon_update);
						}
						// Then steps to the entry one level higher, unless this was the top level.
						// For example, TimeWarp level 0 at index k goes to k + 2, then k + 3, the
						// level 3 entry, which is the next to buy after level 2.
						if (shop_item.weapon_update < shop_item.max_update)
						{
							s_shop_selected_item_ix++;
						}
						// Stays off until ShowItemButton recomputes it for the newly selected
						// entry on the next pass.
						m_buy_enabled = false;
						if (gui_pause_menu.s_tutorial_state == TutorialState.TS_SHOP_BUY_SUPER_ROCKETS)
						{
							gui_pause_menu.s_tutorial_state = TutorialState.TS_SHOP_BACK;
							PrepareNextTutorial();
						}
					}
				}
				else
				{
					// When Buy is disabled only for lack of coins, an invisible button over the
					// same rect catches the tap and opens the not-enough-coins dialog.
					if (!GUI.enabled && m_buy_enabled && shop_item.price > player_controller.s_player_coins && m_menu_type != eShopMenuType.SHOP_MENU_NOT_ENOUGH_COINS && gui_pause_menu.s_tutorial_state == TutorialState.TS_NONE)
					{
						GUI.enabled = true;
						if (GUIMy.ButtonStatic(PlatformUtils.GuiRect(180, 430, 120, 50), string.Empty, "button_hidden_icon"))
						{
							m_menu_type = eShopMenuType.SHOP_MENU_NOT_ENOUGH_COINS;
						}
					}
				}
				GUI.enabled = !BillingSystem.IsWaiting() && m_menu_type != eShopMenuType.SHOP_MENU_NOT_ENOUGH_COINS && gui_pause_menu.s_tutorial_state == TutorialState.TS_NONE;
			}
			// In the back step, the tutorial text is drawn and Back is enabled in state 2 only.
			if (gui_pause_menu.s_tutorial_state == TutorialState.TS_SHOP_BACK)
			{
				GUI.color = prev_color;
				GUI.enabled = true;
				globals.EmbosedTextSmall(PlatformUtils.GuiRect(0, 280, 180, 50), "You have unlocked!", new Color(1f, 1f, 1f, 1f), gui_pause_menu.s_tutorial_color_text_bkg, true, gui_pause_menu.s_tutorial_text_size);
				globals.EmbosedTextSmall(PlatformUtils.GuiRect(0, 330, 180, 50), "Tap to turn back", new Color(1f, 1f, 1f, 1f), gui_pause_menu.s_tutorial_color_text_bkg, true, gui_pause_menu.s_tutorial_text_size);
				globals.EmbosedTextSmall(PlatformUtils.GuiRect(0, 380, 180, 50), "Kill them!", new Color(1f, 1f, 1f, 1f), gui_pause_menu.s_tutorial_color_text_bkg, true, gui_pause_menu.s_tutorial_text_size);
				GUI.enabled = m_state == 2;
			}
			else
			{
				if (gui_pause_menu.s_tutorial_state != TutorialState.TS_NONE)
				{
					GUI.color = new Color(0.5f, 0.5f, 0.5f, 1f);
				}
				else
				{
					GUI.color = prev_color;
				}
			}
			// Back starts the closing fade (state 3) only from the interactive state, hiding ads
			// first.
			if (m_gui_my.ButtonCancel(PlatformUtils.GuiRect(20, 430, 120, 50), "Back"))
			{
				if (m_state == 2 && !BillingSystem.IsWaiting() && m_menu_type != eShopMenuType.SHOP_MENU_NOT_ENOUGH_COINS)
				{
					AdsUtils.HideAds();
					m_state = 3;
					m_fade_in_start_time = Time.realtimeSinceStartup;
				}
			}
			GUI.color = prev_color;
			// Places the tutorial hand per step: near Super Rockets, near Buy, or near Back. It is
			// hidden during the 666 pause.
			if (hand_icon_texture && gui_pause_menu.s_tutorial_state != TutorialState.TS_NONE && m_state == 2)
			{
				if (gui_pause_menu.s_tutorial_state == TutorialState.TS_SHOP_SELECT_SUPER_ROCKETS)
				{
					GUI.DrawTexture(PlatformUtils.GuiRect(205, 395, 70, 70), hand_icon_texture);
				}
				if (gui_pause_menu.s_tutorial_state == TutorialState.TS_SHOP_BUY_SUPER_ROCKETS)
				{
					GUI.DrawTexture(PlatformUtils.GuiRect(205, 445, 70, 70), hand_icon_texture);
				}
				if (gui_pause_menu.s_tutorial_state == TutorialState.TS_SHOP_BACK)
				{
					GUI.DrawTexture(PlatformUtils.GuiRect(45, 445, 70, 70), hand_icon_texture);
				}
			}
		}
		// The dialog is drawn last so it sits on top of the panel.
		if (m_menu_type == eShopMenuType.SHOP_MENU_NOT_ENOUGH_COINS)
		{
			GUINotEnoughCoins();
		}
		// On left mouse release after a list press, the press is cleared now and
		// m_list_wait_button_up on the next frame. This is the coroutine's only yield.
		if (Input.GetMouseButtonUp(0) && m_list_mouse_down)
		{
			m_list_mouse_down = false;
			yield return null;
			m_list_wait_button_up = false;
		}
	}
	
	/// <summary>
	/// Modal dialog that forces GUI.enabled on for its own controls, since the base rule disables
	/// everything while it is open. Confirm switches to the Recharge page; otherwise GUI.enabled is
	/// left false.
	/// </summary>
	public virtual void GUINotEnoughCoins()
	{
		GUI.enabled = true;
		GUI.Box(PlatformUtils.GuiRect(17, 97, 286, 206), string.Empty, new GUIStyle("box_2_dark"));
		GUIMy.Label(PlatformUtils.GuiRect(50, 120, 220, 40), "Not Enough Coins!");
		GUIMy.Label(PlatformUtils.GuiRect(50, 160, 220, 40), "You Need to Buy More Coins!");
		if (GUIMy.ButtonStatic(PlatformUtils.GuiRect(110, 220, 100, 50), "Confirm", "button_small"))
		{
			m_menu_type = eShopMenuType.SHOP_MENU_COINS;
		}
		else
		{
			GUI.enabled = false;
		}
	}
	
	/// <summary>
	/// Draws the button for one weapon slot at grid cell (_row, _col). It scans s_shop_data for the
	/// slot's entry one level above _act_update, or the max entry itself, labelled Full, once the
	/// player is at max_update. For example, cannon with 3 shows level 4 at 600; with 7 it shows
	/// level 7 as Full. For the selected entry it also sets m_buy_enabled.
	/// </summary>
	public virtual void ShowItemButton(int _shop_item_slot, int _act_update, int _row, int _col)
	{
		ShopData shop_data = null;
		Color prev_color = GUI.color;
		// 56 - 46 / 5 = 56 - 9 = 47, using integer division.
		int button_height = 56 - s_rennetix_y_shift_items / 5;
		for (int i = 0; i < s_shop_data.length; i++)
		{
			shop_data = s_shop_data[i] as ShopData;
			if (shop_data.weapon_slot == _shop_item_slot)
			{
				// Levels are unique within a slot, so at most one entry of the slot passes this
				// test.
				if (shop_data.weapon_update == _act_update + 1 || shop_data.max_update == shop_data.weapon_update && shop_data.weapon_update == _act_update)
				{
					bool is_locked_for_model = shop_data.weapon_slot == 9 && player_controller.s_plane_model_ix != 0;
					// While nothing is selected, the first button drawn becomes the selection,
					// which is the cannon slot drawn first in GUIShop.
					if (s_shop_selected_item_ix == -1)
					{
						s_shop_selected_item_ix = i;
					}
					// Outside the tutorial, dims a full slot, or one that is unaffordable, locked
					// or unusable on this plane.
					if (gui_pause_menu.s_tutorial_state == TutorialState.TS_NONE)
					{
						if (shop_data.weapon_update == _act_update)
						{
							GUI.color = new Color(0.75f, 0.75f, 0.75f, 1f);
						}
						else
						{
							if (shop_data.price > player_controller.s_player_coins || shop_data.locked || is_locked_for_model)
							{
								GUI.color = new Color(0.75f, 0.75f, 0.75f, 1f);
							}
						}
					}
					// Cells are 153 units apart per column and 47 per row. The button height is 47
					// + 4 - 8 = 43 before 6 of padding is added on each side.
					Rect button_rect = PlatformUtils.GuiRect(9 + _col * 153, 4 + button_height * _row, 152, button_height + 4 - 8);
					button_rect.x = button_rect.x - 6;
					button_rect.y = button_rect.y - 6;
					button_rect.width = button_rect.width + 12;
					button_rect.height = button_rect.height + 12;
					// A click selects this entry and moves the keyboard cursor to it. Otherwise,
					// if the keyboard cursor sits on this cell, the selection follows the cursor.
					if (GUIMy.ButtonStatic(button_rect, !shop_data.locked ? shop_data.button_name : shop_data.locked_button_name, s_shop_selected_item_ix != i ? "button_small_left" : "button_small_left_selected"))
					{
						if (m_state == 1 || m_state == 2)
						{
							if (!BillingSystem.IsWaiting() && m_menu_type != eShopMenuType.SHOP_MENU_NOT_ENOUGH_COINS)
							{
								s_shop_selected_item_ix = i;
								m_select_item_row = _row;
								m_select_item_column = _col;
							}
						}
					}
					else
					{
						if (m_state == 1 || m_state == 2)
						{
							if (s_shop_selected_item_ix != i && m_select_item_row == _row && m_select_item_column == _col)
							{
								s_shop_selected_item_ix = i;
							}
						}
					}
					if (shop_data.locked || is_locked_for_model)
					{
						GUI.DrawTexture(PlatformUtils.GuiRect(126 + _col * 153, 14 + button_height * _row, 34, 34), shop_locked);
					}
					else
					{
						// The "new" badge is drawn only together with the slot icon.
						if (shop_data.weapon_slot < shop_icons.Length && shop_icons[shop_data.weapon_slot])
						{
							if (shop_data.locked_new)
							{
								GUI.DrawTexture(PlatformUtils.GuiRect(11 + _col * 153 + 5, 6 + button_height * _row, 24, 24), shop_new);
							}
							GUI.DrawTexture(PlatformUtils.GuiRect(126 + _col * 153 + 5, 21 + button_height * _row, button_height - 21, button_height - 21), shop_icons[shop_data.weapon_slot]);
						}
						// Shows the price while more levels remain, and "Full" once max_update is
						// reached.
						if (_act_update < shop_data.max_update)
						{
							globals.ShadowTextSmall(PlatformUtils.GuiRect(115 + _col * 153, 4 + button_height * _row, 50, 20), shop_data.price.ToString(), new Color(1.2f, 1.2f, 1.2f, 1f), eTextAlign.TA_CENTER, false);
						}
						else
						{
							globals.ShadowTextSmall(PlatformUtils.GuiRect(119 + _col * 153, 4 + button_height * _row, 42, 20), "Full", new Color(1f, 0.732f, 0.264f, 1f), eTextAlign.TA_CENTER);
						}
					}
					GUI.color = prev_color;
					if (s_shop_selected_item_ix == i)
					{
						// Coins are not part of this flag; GUIShop checks the price separately
						// when enabling Buy.
						m_buy_enabled = _act_update < shop_data.max_update && !shop_data.locked && !is_locked_for_model;
					}
					// Stops scanning once the Full entry is drawn; the next-level case runs to the
					// end of the list.
					if (shop_data.max_update == shop_data.weapon_update && shop_data.weapon_update == _act_update)
					{
						return;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Recharge page. It draws one row per coin pack through ShowCoinsButton, a Buy button that
	/// starts a BillingSystem purchase for the selected pack, and Back to the Items page. It also
	/// polls the billing result on every pass.
	/// </summary>
	public virtual void GUIRennetixCoins()
	{
		GUI.enabled = true;
		GUI.Box(PlatformUtils.GuiRect(3, s_rennetix_y_shift + 1, 314, 367), string.Empty, new GUIStyle("box_2_gray_75"));
		GUIMy.Rectangle(PlatformUtils.GuiRect(3, s_rennetix_y_shift + 1, 314, 367));
		GUI.enabled = !BillingSystem.IsWaiting();
		for (int i = 0; i < s_rennetix_data.length; i++)
		{
			ShowCoinsButton(s_rennetix_data[i] as ShopRennetixData, i, 0);
		}
		GUI.Label(PlatformUtils.GuiRect(80, 49, 180, 20), player_controller.s_player_coins.ToString(), new GUIStyle("text_small_666"));
		// A pack already bought leaves Buy disabled.
		if ((s_rennetix_data[m_selected_rennetix_item_ix] as ShopRennetixData).bought)
		{
			GUI.enabled = false;
		}
		if (m_gui_my.ButtonAccept(PlatformUtils.GuiRect(180, 430, 120, 50), "Buy"))
		{
			if (m_state == 2 && !BillingSystem.IsWaiting())
			{
				BillingSystem.Billing((s_rennetix_data[m_selected_rennetix_item_ix] as ShopRennetixData).item_id);
			}
		}
		GUI.enabled = !BillingSystem.IsWaiting();
		if (m_gui_my.ButtonCancel(PlatformUtils.GuiRect(20, 430, 120, 50), "Back"))
		{
			if (m_state == 2 && !BillingSystem.IsWaiting())
			{
				m_menu_type = eShopMenuType.SHOP_MENU_ITEMS;
			}
		}
		GUI.enabled = true;
		// While a purchase is pending, BillingSystem draws its own GUI here.
		if (BillingSystem.IsWaiting())
		{
			BillingSystem.OnGuiBilling();
		}
		// On success, the double-coins pack sets the player flag, then the pack is saved, coins
		// are added and the HUD is refreshed. The billing state is cleared whatever the result.
		if (BillingSystem.IsFinished())
		{
			if (BillingResultType.BRT_SUCCESS == BillingSystem.s_result)
			{
				if (BillingSystem.BIT_DOUBLE_COINS == BillingSystem.s_item_id)
				{
					player_controller.s_double_coins = true;
				}
				BillingSystem.SaveItemAndAddCoins(BillingSystem.s_item_id);
				player_controller.s_instance.UpdateScoreAndCoins();
			}
			BillingSystem.ClearBilling();
		}
	}
	
	/// <summary>
	/// Draws one selectable coin-pack row: a square coin image on the left and text on the right,
	/// gold when selected.
	/// </summary>
	public virtual void ShowCoinsButton(ShopRennetixData _rennetix_item, int _row, int _col)
	{
		Color prev_color = GUI.color;
		// Rows are 85 apart starting at y = 66 + 16 = 82, each 85 + 4 - 10 = 79 high.
		int button_height = 85;
		Rect button_rect = PlatformUtils.GuiRect(10, s_rennetix_y_shift + 16 + button_height * _row, 300, button_height + 4 - 10);
		Rect coin_image_rect = button_rect;
		coin_image_rect.x = coin_image_rect.x + 10;
		coin_image_rect.y = coin_image_rect.y + 10;
		// The image is a square whose side is the row height minus 20, inset 10 from the row's
		// top-left corner.
		coin_image_rect.height = coin_image_rect.height - 20;
		coin_image_rect.width = coin_image_rect.height;
		Rect coin_text_rect = button_rect;
		coin_text_rect.x = coin_text_rect.x + coin_image_rect.width;
		coin_text_rect.y = coin_text_rect.y + 10;
		coin_text_rect.width = coin_text_rect.width - coin_image_rect.width;
		coin_text_rect.height = coin_text_rect.height - 20;
		// Thousands are separated by a space and the remainder is padded to three digits, so 12500
		// gives "12 500" and 1050 gives "1 050".
		string str_coins = (_rennetix_item.coins < 1000 ? string.Empty : (_rennetix_item.coins / 1000).ToString() + " ") + (_rennetix_item.coins % 1000).ToString("d3");
		string coins_text = TextsLibrary.LocalizeText("Coins:") + " " + str_coins + "\n" + _rennetix_item.rm_price.ToString() + TextsLibrary.LocalizeText("RMB");
		// Once the double-coins pack is bought it is disabled; if it was selected, the selection
		// moves to the next row so Buy targets a pack still for sale. Its label replaces the coin
		// count.
		if (BillingSystem.BIT_DOUBLE_COINS == _rennetix_item.item_id)
		{
			if (_rennetix_item.bought)
			{
				GUI.enabled = false;
				if (m_selected_rennetix_item_ix == _row)
				{
					m_selected_rennetix_item_ix++;
				}
			}
			coins_text = TextsLibrary.LocalizeText("Double Coins Rewards") + "\n" + _rennetix_item.rm_price.ToString() + TextsLibrary.LocalizeText("RMB");
		}
		if (GUIMy.ButtonStatic(button_rect, string.Empty, m_selected_rennetix_item_ix != _row ? "button_small" : "button_selected"))
		{
			m_selected_rennetix_item_ix = _row;
		}
		if (gold_coins && gold_coins_x2)
		{
			GUI.color = m_selected_rennetix_item_ix != _row ? new Color(0.6f, 0.6f, 0.6f, 1f) : new Color(1f, 1f, 1f, 1f);
			GUI.DrawTexture(coin_image_rect, !(BillingSystem.BIT_DOUBLE_COINS == _rennetix_item.item_id) ? gold_coins : gold_coins_x2);
			GUI.color = new Color(1f, 1f, 1f, 1f);
			if (m_selected_rennetix_item_ix == _row)
			{
				globals.ShadowTextSmall(coin_text_rect, coins_text, GUIMy.s_color_gold, eTextAlign.TA_CENTER, false);
			}
			else
			{
				globals.ShadowTextSmall(coin_text_rect, coins_text, new Color(1f, 1f, 1f, 1f), eTextAlign.TA_CENTER, false);
			}
		}
		// Restores the enable rule and color for the next row.
		GUI.enabled = !BillingSystem.IsWaiting();
		GUI.color = prev_color;
	}
}
