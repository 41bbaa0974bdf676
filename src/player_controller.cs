/*
 * Flies the player aircraft in a scrolling shooter. It reads the input mode chosen by
 * s_controlls_type and turns it into a target screen point, m_screen_pos. It casts that point onto
 * a horizontal plane at the aircraft's height and converts the gap into a capped velocity, which
 * is added up into m_rel_pos, an offset from the moving camera. Awake collects the weapon
 * components and sizes the screen limits, and Start restores saved progress before it lays out the
 * HUD, so that order matters. Damage, pickups, lives, death, revive and checkpoints all pass
 * through this class and are saved in PlayerPrefs. Many public statics (s_instance, s_paused,
 * s_player_pos, the hit radius) are shared with other classes, and pausing always means
 * Time.timeScale 0 together with s_paused true.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class player_controller : MonoBehaviour
{
	/// <summary>
	/// Awake sets this from Application.loadedLevel. SaveCheckpointStatic raises it at a level end
	/// and wraps it back to globals.s_first_mission_level_ix once it passes the last mission level.
	/// </summary>
	public static int 	s_level_ix;		
	/// <summary>
	/// Upper limit applied to bought lives (shop slot 6). A BONUS_LIFE pickup is clamped to it only
	/// while the count stays below 50.
	/// </summary>
	public static int	s_max_lifes_cnt = 10;
	/// <summary>
	/// Index into plane_models_list that UpdatePlaneModel activates. Nothing here checks its range,
	/// so it must be a valid index before Start runs.
	/// </summary>
	public static int	s_plane_model_ix;
	public static int	s_max_sw_upgrade = 5;
	public float 		smooth = 2.0f;
	/// <summary>
	/// Largest bank angle in degrees. The movement roll is clamped to plus or minus this value and
	/// the pitch to a quarter of it.
	/// </summary>
	public float 		tiltAngle = 30.0f;
	public float 		delta_x = 20.0f;
	public float 		delta_z = 30.0f;
	/// <summary>
	/// Kept between 0 and 100. UpdateHealthBar draws the missing fraction, and a lost life sets it
	/// back to 100.
	/// </summary>
	public float 		health = 100.0f;
	public GameObject	particle_explosion;
	
	/// <summary>
	/// When not EXPLOSION_SET_NONE, Awake looks up the air explosion of this set and plays it each
	/// time a life is lost.
	/// </summary>
	public eExplosionSetType	explosion_type = eExplosionSetType.EXPLOSION_SET_NONE;

	/// <summary>
	/// Widens as health falls (width is 0 at full health), so it draws the missing part of the bar.
	/// </summary>
	public GUIQuadObj	gui_health_bar;
	public GUIQuadObj	gui_bomb_reload_bar;
	public GUIQuadObj	gui_bomb_reload_bar_dark;
	public GUIQuadObj	gui_bomb_btn;
	public GUIQuadObj	gui_background_1;
	public GUIQuadObj	gui_background_2;
	public GUIQuadObj	gui_background_3;
	public GUIQuadObj	gui_background_4;
	public GUIQuadObj	gui_background_5;
	/// <summary>
	/// The two wide panels are shown only in landscape. UpdateGuiPositions hides the five quad
	/// backgrounds there.
	/// </summary>
	public GUITexture	gui_background_wide_left;
	public GUITexture	gui_background_wide_right;
	public GUIText 		gui_score;
	public GUIText 		gui_coins;
	public GUIText 		gui_lifes_rennetix;
	/// <summary>
	/// Awake disables this and sets it to null outside debug builds, which is why every later use
	/// checks it first.
	/// </summary>
	public GUIText 		gui_fps;
	public GUITexture	gui_cursor;
	public GUITexture	gui_sw_selection_bg;
	public GUIQuadObj	gui_lifes;
	public GUIText 		gui_info_text;
	public GUITexture 	gui_info_texture;
	public GUITexture 	gui_info_icon;
	public GUITexture	gui_pause_texture;
	public GameObject	gui_pause_menu;
	/// <summary>
	/// Fetched by name from the gui_pause_menu object in Awake. WorldPause shows it, and Update
	/// checks whether it is already active before pausing again.
	/// </summary>
	public static gui_pause_menu	s_gui_pause_menu;
	/// <summary>
	/// Rebuilds the quad meshes. Changes made during a frame only set m_gui_need_update, and Update
	/// flushes them here once.
	/// </summary>
	public GUIQuadMgr 	gui_manager;

	/// <summary>
	/// Cap, per axis, on the velocity toward the target point. It also normalizes the tilt angles:
	/// speed equal to max_speed gives a full tiltAngle bank.
	/// </summary>
	public float 		max_speed 				= 20.0f;
	/// <summary>
	/// Screen pixels per second at full stick, used by tilt and keyboard control. Awake multiplies
	/// it by screen height / 480, so a 960-pixel-tall screen doubles it to 1600.
	/// </summary>
	public float 		acceleration_tilt 		= 800.0f;
	public float 		acceleration_joypad 	= 400.0f;
	public float 		camera_speed_touch 		= 150.0f;
	public float 		camera_speed_relative	= 150.0f;
	public float 		camera_speed_tilt 		= 75.0f;
	public float 		camera_speed_joypad 	= 75.0f;
	public float 		camera_death_zone 		= 10;			// сколько пикселей считать "мертвым"
	/// <summary>
	/// Also the hard limit for s_cam_rel_pos_x in either direction. The sideways pan starts easing
	/// off at half this value, and Awake widens it on tall portrait screens.
	/// </summary>
	public float 		camera_out_death_zone	= 100;			// сколько пикселей считать выходом за мертвую зону в которой уже двигается камера

	/// <summary>
	/// Only the entry at s_plane_model_ix is active. Each model may bring its own special weapon,
	/// which replaces the entry of the same type.
	/// </summary>
	public PlayerPlaneModel[] 	plane_models_list;
	/// <summary>
	/// Swapped onto the renderer for 0.1 s by ChangeHitMaterial whenever damage does not cost a
	/// life.
	/// </summary>
	Material 					m_material_hit;

	/// <summary>
	/// Index into weapons_list, and so into the children of player_weapons1. -1 means no primary
	/// weapon. Loading and the weapon bonus keep it at most weapons_list.Length - 1.
	/// </summary>
	public int			weapon_upgrade = 0;
	public int			weapon_upgrade_2 = 0;
	/// <summary>
	/// -1 turns the third weapon set off. OnWeaponUpgrade disables the current set and clears
	/// active_weapons_3.
	/// </summary>
	public int			weapon_upgrade_3 = -1;
	/// <summary>
	/// -1 hides turret_player. Any other value shows it.
	/// </summary>
	public int			weapon_upgrade_turret = -1;
	/// <summary>
	/// -1 means no side planes. OnDamage also uses this as a count of lost lives to absorb: each
	/// lost life lowers it by one, and reaching -1 destroys both side planes.
	/// </summary>
	public int			weapon_upgrade_side_planes	= -1;
	/// <summary>
	/// Awake forces this to 1, and the PlayerPrefs load in Start then replaces it, with 1 as the
	/// default.
	/// </summary>
	public int			lifes_cnt 				= 3;
	public int			start_coins 			= 0;
	public int			start_coins_survival	= 1000;
	/// <summary>
	/// Read from BillingSystem in Start. While true, OnAddCoins credits twice the amount.
	/// </summary>
	public static bool	s_double_coins 			= false;
	public Joystick_2	joystick_scr;

	/// <summary>
	/// Tracks the aircraft's world y each frame. s_player_plane is the matching Unity Plane: with
	/// normal -up and distance h, dot(n, p) + h = 0 gives the plane y = h.
	/// </summary>
	public static float s_player_height;
	public static Plane s_player_plane;
	/// <summary>
	/// Reset in Awake and then reloaded in Start. OnAddScore and OnAddCoins change them, and
	/// UpdateScoreAndCoins shows them.
	/// </summary>
	public static int 	s_player_score 			= 0;
	public static int 	s_player_coins 			= 0;
	/// <summary>
	/// Always set together with Time.timeScale (0 when paused, 1 when running). Update skips all
	/// movement while either one says paused.
	/// </summary>
	public static bool	s_paused 				= false;
	
	/// <summary>
	/// The shadow follows the aircraft's x and z plus this offset. Its y is fixed at
	/// shadow_offset.y instead of following the aircraft's height.
	/// </summary>
	public Vector3 		shadow_offset 			= Vector3.zero;
	
	public static Transform	s_player_transform;
	public static Collider	s_player_collider;
	public static GameObject s_player;

	public SidePlane		side_plane_left;
	public SidePlane		side_plane_right;
	public GameObject		turret_player;


	/// <summary>
	/// Vertical offset from camera to aircraft. Start sets it to start y minus camera y, and the
	/// camera blend in Update moves it between s_lerp_start_ and s_lerp_end_player_cam_offset_y.
	/// </summary>
	public static float 	s_player_cam_offset_y;
	public static float		s_start_player_cam_offset_y;
	public static float		s_cam_rel_pos_x;
	/// <summary>
	/// Update counts s_lerp_timer down to 0 in scaled time. While both values are non-zero, timer /
	/// len passes through SmoothStep, so each blended value runs from its start value (t = 1) to
	/// its end value (t = 0).
	/// </summary>
	public static float 	s_lerp_len;
	public static float		s_lerp_timer;
	public static Vector3 	s_lerp_start_player_pos;
	public static Quaternion s_lerp_start_player_rot;
	public static Vector3 	s_lerp_start_cam_pos;
	public static Quaternion s_lerp_start_cam_rot;
	public static float 	s_lerp_start_player_cam_offset_y;
	public static float 	s_lerp_end_player_cam_offset_y;
	/// <summary>
	/// Field of view at the start and end of the camera blend. Update applies it only in the spline
	/// and spline-to-default cases.
	/// </summary>
	public static float		s_lerp_start_fov 		= 60;
	public static float		s_lerp_end_fov 			= 60;
	public static player_controller s_instance;
	
	/// <summary>
	/// Parts of the aircraft's local rotation. s_local_roll holds the loop and roll angles,
	/// s_local_roll_dest.z is the target of a full roll, and s_local_roll_2 holds the bank and
	/// pitch from movement. Update adds s_local_roll and s_local_roll_2 together.
	/// </summary>
	public static Vector3 	s_local_roll 			= Vector3.zero;
	public static Vector3 	s_local_roll_dest 		= Vector3.zero;
	public static Vector3 	s_local_roll_2 			= Vector3.zero;
	public static bool		s_fps_visible			= false;
	/// <summary>
	/// World position of the aircraft, rebuilt every unpaused frame from the camera position,
	/// s_player_cam_offset_y and m_rel_pos.
	/// </summary>
	public static 	Vector3	s_player_pos 			= Vector3.zero;

	/// <summary>
	/// Accelerometer y reading treated as neutral. Tilt input subtracts it, so with -0.5 a reading
	/// of -0.2 becomes +0.3.
	/// </summary>
	static	float s_controlls_zero_pos		= -0.5f;
	static	float s_controlls_sensitivity	= 0.7f - 0.35f;			//чем меньше - тем чувствительнее
	/// <summary>
	/// Tilt gains computed once when the class initializes. With sensitivity 0.35 and zero -0.5,
	/// min_y = 1 / min(0.35, 0.5) ≈ 2.86, max_y = 1 / min(0.35, 0.8) ≈ 2.86 and x ≈ 2.86.
	/// SetControllsSensitivity recomputes all three. SetControllsZeroPos does not.
	/// </summary>
	static	float s_acc_sens_min_y = 1 / Mathf.Min(s_controlls_sensitivity, 1+s_controlls_zero_pos);
	static	float s_acc_sens_max_y = 1 / Mathf.Min(s_controlls_sensitivity, 0.3f-s_controlls_zero_pos);
	static	float s_acc_sens_x = 1 / s_controlls_sensitivity;
	/// <summary>
	/// Tilt readings within 0.028 of neutral count as zero. Larger readings have this amount
	/// removed first, so the response starts at 0 at the edge of the dead zone.
	/// </summary>
	public static	float s_acc_death_zone_x = 0.2f * 0.14f;
	public static	float s_acc_death_zone_y = 0.2f * 0.14f;

	/// <summary>
	/// Selects the input branch in Update: 0 absolute touch, 1 accelerometer tilt, 2 relative
	/// touch, 3 on-screen joystick, 4 keyboard or axes, 5 mouse. Standalone builds start at 4 and
	/// switch between 4 and 5 on their own.
	/// </summary>
	public static 	int s_controlls_type 			= 0;
	
	/// <summary>
	/// Limits in screen pixels for the target point m_screen_pos. Awake overwrites them from the
	/// screen size and orientation, and the y minimum is always 0.
	/// </summary>
	public static	float s_min_touch_pos_x 		= 10.0f;
	public static	float s_max_touch_pos_x 		= 310.0f;
	public static	float s_min_touch_pos_y 		= 0.0f;
	public static	float s_max_touch_pos_y 		= 390.0f;
	
	/// <summary>
	/// While the target x lies outside [min, max], Update pans the camera sideways. Awake sets the
	/// zone from screen_pos_camera_zone on phone portrait screens.
	/// </summary>
	public static	float s_screen_camera_zone_min 	= 70.0f;
	public static	float s_screen_camera_zone_max 	= 250.0f;

	/// <summary>
	/// Squared radius of 36 (6 * 6) or 19.36 (4.4 * 4.4). OnSetNormalCollider and
	/// OnSetSmallCollider switch s_player_hit_radius_sq between them, and Start selects the normal
	/// one.
	/// </summary>
	public static	float s_player_hit_radius 		= 6.0f;
	public static	float s_player_hit_radius_small	= 4.4f;
	public static	float s_player_hit_radius_sq	= s_player_hit_radius * s_player_hit_radius;

	/// <summary>
	/// Camera pose at Start. The elapsed-time readouts divide camera z travel since this position
	/// by camera_movement.s_speed.
	/// </summary>
	public static 	Vector3 	cam_start_position = Vector3.zero;
	public static	Quaternion	cam_start_rotation = Quaternion.identity;

	/// <summary>
	/// Width in pixels of each edge zone that pans the camera. It is also the divisor of the pan
	/// speed, so a target one full zone width past the edge pans at m_controlls_camera_speed.
	/// </summary>
	public float screen_pos_camera_zone = 100.0f;

	/// <summary>
	/// Parent objects whose direct children carry weapons components. Awake stores them in child
	/// order, so a child's position is the upgrade level that selects it.
	/// </summary>
	public GameObject			player_weapons1;
	public GameObject			player_weapons2;
	public GameObject			player_weapons3;
	public PlayerSpecialWeapon[]	special_weapons_list;				//список всех спец. оружий
	/// <summary>
	/// Indexed by (int)weapon_type, so every weapon type used in special_weapons_list or on a plane
	/// model must be below 7.
	/// </summary>
	[NonSerialized]
	public PlayerSpecialWeapon[]	special_weapons = new PlayerSpecialWeapon[7];	//список спец. оружий по type
	/// <summary>
	/// Indexed by (int)weapon_slot. Awake fills each slot with the first weapon that names it, and
	/// UpdatePlaneModel puts the selected plane's own weapon in its slot.
	/// </summary>
	[NonSerialized]
	public PlayerSpecialWeapon[] 	special_weapons_slots = new PlayerSpecialWeapon[7];   	//оружия по слотам (spec_slot) как на UI

	Camera 					m_camera;
	Vector3 				moveDirection = Vector3.zero;
	Vector3					input_dir = Vector3.zero;
	/// <summary>
	/// Velocity in world units per second, computed each frame from the gap to the target point and
	/// then capped. It is reset to zero at the start of each moving frame.
	/// </summary>
	Vector3					move_speed = Vector3.zero;
	bool					grounded = true;
	float 					roll = 0.0f;
	/// <summary>
	/// World position of the aircraft in Awake. Start measures the initial camera offset from it.
	/// </summary>
	Vector3 				start_position = Vector3.zero;
	/// <summary>
	/// False from the fatal hit until OnRennetixBoughtLife. While false, Update only advances
	/// bullets and the death timer.
	/// </summary>
	bool	 				alive = true;
	float 					death_timer = 0.0f;
	float	 				frames_time = 0;
	int 					frames_cnt = 0;
	weapons[]				weapons_list;
	weapons[]				weapons_2_list;
	weapons[]				weapons_3_list;
	weapons 				active_weapons;
	weapons 				active_weapons_2;
	weapons 				active_weapons_3;
	float 					cam_roll = 0.0f;
	float 					cam_side_speed = 0.0f;
	float 					tiltAroundZ = 0.0f;
	/// <summary>
	/// Offset of the aircraft from the camera in camera-yaw space. Only x and z build up from
	/// moveDirection; y comes from s_player_cam_offset_y.
	/// </summary>
	Vector3					m_rel_pos = Vector3.zero;
	Transform				m_transform;
	Transform				m_cam_transform;
	Renderer				m_plane_renderer;
	/// <summary>
	/// True while the 0.1 s hit flash runs. OnDamage ignores every hit during it, which gives the
	/// aircraft a short damage cooldown.
	/// </summary>
	bool 					m_inside_material_change = false;
	Material				m_shared_material;
	/// <summary>
	/// Set during the 3-second respawn in ProcessAfterDeath, when OnDamage ignores all damage.
	/// </summary>
	bool					m_invulnerable;
	/// <summary>
	/// Gain from distance to velocity: 10 means a target 1.5 units away asks for 15 units/s before
	/// the cap. ProcessAfterDeath sets it to 0 and raises it back to 10 over 3 seconds.
	/// </summary>
	float					m_move_speed_ratio = 10.0f;
	/// <summary>
	/// Target point in screen pixels, with y measured from the bottom. Every input branch writes
	/// it, and its ray onto the aircraft's plane sets the direction of travel.
	/// </summary>
	Vector3					m_screen_pos = Vector3.zero;
	/// <summary>
	/// Anchor for relative touch: the target equals this plus s_relative_sensitivity times the
	/// finger position. Update moves it when the target would leave the limits.
	/// </summary>
	Vector3					m_rel_screen_start_pos = Vector3.zero;
	bool					m_gui_need_update = false;
	bool					m_controls_enabled = true;		//управление включено (во время пролета уровня выключено)
	float					m_controlls_camera_speed = 50;	//скорость движения камеры по x
	explosion				m_explosion_killed;
	Transform				m_plane_transform;
	Transform 				plane_shadow;
	int						m_gui_shift_x;
	/// <summary>
	/// Pixels added to the touch y in absolute touch mode, so the target sits above the touch
	/// point. Awake picks the value per device.
	/// </summary>
	float					m_finger_touch_offset_y = 56.0f;
	Vector2					m_cursor_pos					= Vector2.zero;
	/// <summary>
	/// Set by OnLevelWin. It stops the pause and shop touches from opening anything after the win.
	/// </summary>
	bool 					m_mission_completed				= false;
	bool					m_rennetix_tutorial_shown			= false;
	/// <summary>
	/// Counts bombs fired this mission. OnLevelWin posts it as a stat.
	/// </summary>
	int						m_dropped_bombs_cnt				= 0;
	static Vector3			s_shadow_pos;

	/// <summary>
	/// State of the desktop selection wheel. -1 means no weapon is chosen, and 0 to 3 are slot
	/// indexes.
	/// </summary>
	bool							m_sw_selection_visible			= false;
	int								m_sw_selected_weapon_ix			= -1;
	Vector2							m_prev_mouse_pos				= Vector2.zero;
	/// <summary>
	/// Real-time seconds that the destroy step of the tutorial runs before Update pauses and
	/// reports the enemies destroyed.
	/// </summary>
	float							m_tutorial_timer				= 2.0f;
	public static int				s_last_completed_percentage;
	bool							m_inside_bomb_reload_cr			= false;


	/// <summary>
	/// Runs before Start. It sets the pause state, the shared statics, the weapon lists and the
	/// screen limits. Start reads start_position and the weapon lists built here, so the two must
	/// stay in this order.
	/// </summary>
	public virtual void Awake()
	{
		if(!globals.s_debug && gui_fps)
		{
			gui_fps.enabled = false;
			gui_fps = null;
		}
		
		// Static helpers such as WorldPause and SaveCheckpointStatic reach this instance through
		// s_instance, so it must be set before anything else can call them.
		s_instance = this;
		//если статик гуи проиниц всю игру, запускаем из паузы
		if (gui_main_menu.s_initialized || globals.s_debug_show_plane_select_always)
		{
			// When the main menu GUI is already set up, the level starts paused, with timeScale 0
			// and s_paused true, until WorldPause(false) or another resume runs.
			s_paused = true;
			Time.timeScale = 0;
		}
		else
		{
			s_paused = false;
			Time.timeScale = 1.0f;
		}
		
		m_transform = transform;
		start_position = m_transform.position;
		s_player_height = start_position.y;
		s_player_plane.distance = s_player_height;
		s_player_plane.normal = -Vector3.up;
		s_player_transform = m_transform;
		// First collider found on this object or its children. Other classes can read it through
		// s_player_collider.
		s_player_collider = (Collider)GetComponentInChildren( typeof(Collider) );
		s_cam_rel_pos_x = 0;
		s_lerp_len = 0;
		s_lerp_timer = 0;
		// Replaced in Start by the saved count, with 1 as the default.
		lifes_cnt = 1;

		s_player = this.gameObject;
		// GetComponent with a string name returns a plain Component, which is cast here. The cast
		// fails if the gui_pause_menu object has no component of that type.
		s_gui_pause_menu = (gui_pause_menu)gui_pause_menu.GetComponent( "gui_pause_menu" );


		// Each of the three lists gets one entry per direct child, in hierarchy order. A child
		// without a weapons component leaves a null entry, which OnWeaponUpgrade would later call
		// into.
		weapons_list = new weapons[player_weapons1.transform.childCount];

		int			ew_cnt = 0;
		foreach (Transform child_transform in player_weapons1.transform)
		{
			weapons_list[ew_cnt] = (weapons)child_transform.gameObject.GetComponent(typeof(weapons) );
			ew_cnt++;
		}
		
		weapons_2_list = new weapons[player_weapons2.transform.childCount];
		
		ew_cnt = 0;
		foreach (Transform child_transform in player_weapons2.transform)
		{
			weapons_2_list[ew_cnt] = (weapons)child_transform.gameObject.GetComponent(typeof(weapons) );
			ew_cnt++;
		}
		
		weapons_3_list = new weapons[player_weapons3.transform.childCount];
		
		ew_cnt = 0;
		foreach (Transform child_transform in player_weapons3.transform)
		{
			weapons_3_list[ew_cnt] = (weapons)child_transform.gameObject.GetComponent(typeof(weapons));
			ew_cnt++;
		}



		// Used as the level index. SaveCheckpointStatic saves it and moves it forward.
		s_level_ix = Application.loadedLevel;

		s_player_score = 0;
		s_player_coins = 0;

		// With the max-upgrade debug flag, coins rise to at least 1000 and the side planes start
		// at level 1. The load in Start then replaces the coins with the saved value, and keeps
		// side planes at 1 only when no "wu_side_planes" key is saved.
		if(globals.s_max_weapons_upgrade)
		{
			if(s_player_coins < 1000)
				s_player_coins = 1000;
			
			weapon_upgrade_side_planes = 1;
		}

		// Landscape limits are fractions of the screen: on 1024x768, x runs from 30.72 to 993.28
		// and y tops out at 729.6. Portrait keeps 10-pixel side margins and leaves 70 pixels per
		// 480 of height at the top, so a 960-pixel-tall screen tops out at 820.
		if(PlatformUtils.IsLandscape())
		{
			s_max_touch_pos_x = PlatformUtils.GetScreenWidth() * 0.97f;
			s_min_touch_pos_x = PlatformUtils.GetScreenWidth() * 0.03f;
			s_max_touch_pos_y = PlatformUtils.GetScreenHeight() * 0.95f;
		}
		else
		{
			s_min_touch_pos_x = 10.0f;
			s_max_touch_pos_x = PlatformUtils.GetScreenWidth() - 10.0f;
			s_max_touch_pos_y = PlatformUtils.GetScreenHeight() - 70.0f * PlatformUtils.GetScreenHeight() / 480.0f;
		}

		// Scales both accelerations by screen height / 480 so a full stick crosses the same share
		// of the screen on any resolution.
		acceleration_tilt *= PlatformUtils.GetScreenHeight() / 480.0f;
		acceleration_joypad *= PlatformUtils.GetScreenHeight() / 480.0f;

		
		// On iPad or in landscape the pan zone is the whole width. The target x is always clamped
		// inside the touch limits, so it never reaches past this zone and the camera does not pan.
		if(PlatformUtils.IsiPad() || PlatformUtils.IsLandscape())
		{
			s_screen_camera_zone_max = PlatformUtils.GetScreenWidth();
			s_screen_camera_zone_min = 0;
		}
		else
		{
			// Screens taller than 3:2 get a wider pan zone. For 640x1136, 1136 / 640 = 1.775,
			// giving a scale of 1 + 1.8 * 0.275 = 1.495, a zone of 1.495 * 640 * 100 / 320 ≈ 299
			// px (pan below 299 or above 341) and camera_out_death_zone 149.5. At 320x480 the
			// scale is 1, the zone is 100 px and panning happens outside 100 to 220.
			float				screen_width_scale = 1 + 1.8f * Mathf.Max(1.0f * PlatformUtils.GetScreenHeight() / PlatformUtils.GetScreenWidth() - 1.5f, 0);
			screen_pos_camera_zone = screen_width_scale * PlatformUtils.GetScreenWidth() * screen_pos_camera_zone / 320;
			s_screen_camera_zone_max = PlatformUtils.GetScreenWidth() - screen_pos_camera_zone;
			s_screen_camera_zone_min = screen_pos_camera_zone;
			camera_out_death_zone *= screen_width_scale;
		}

		
		// Touch offset per device: 56 px per 1024 of height on iPad, 56 px per 480 on iPhone (112
		// on a 960-tall screen), 10% of the height on Android, and none elsewhere.
		if (PlatformUtils.IsiPad())
			m_finger_touch_offset_y = 56.0f * PlatformUtils.GetScreenHeight() / 1024.0f;
		else if (PlatformUtils.IsIPhone())
			m_finger_touch_offset_y = 56.0f * PlatformUtils.GetScreenHeight() / 480.0f;
		else if (PlatformUtils.IsAndroid())
			m_finger_touch_offset_y = PlatformUtils.GetScreenHeight() * 0.1f;
		else
			m_finger_touch_offset_y = 0;


		if(explosion_type != eExplosionSetType.EXPLOSION_SET_NONE)
			m_explosion_killed = ExplosionSetList.GetExplosionSet(explosion_type).explosion_air;
			
			
		// Later weapons of the same type replace earlier ones in special_weapons, while each slot
		// keeps the first weapon that names it.
		for(int ix = 0; ix < special_weapons_list.Length; ix++)
		{
			PlayerSpecialWeapon		sw = special_weapons_list[ix];
			special_weapons[(int)sw.weapon_type] = sw;
			if(!special_weapons_slots[(int)sw.weapon_slot])
				special_weapons_slots[(int)sw.weapon_slot] = sw;
		}

		// A plane model's own special weapon replaces the list entry of its type. UpdatePlaneModel
		// later puts it in the slot when that model is selected.
		for(int ix = 0; ix < plane_models_list.Length; ix++)
		{
			if(plane_models_list[ix].player_special_weapon)
				special_weapons[(int)plane_models_list[ix].player_special_weapon.weapon_type] = plane_models_list[ix].player_special_weapon;
		}

		// One-time coin tutorial flag; OnTutorialRennetix sets it.
		m_rennetix_tutorial_shown = PlayerPrefs.GetInt("rennetix_tutorial_shown_A", 0) == 1;
	}

	public virtual void Start()
	{
		// camera_movement.s_camera_transform is dereferenced here, so it must already be assigned
		// when this Start runs.
		m_camera = camera_movement.s_camera_transform.camera;
		m_cam_transform = camera_movement.s_camera_transform;
		cam_start_position = m_cam_transform.position;
		cam_start_rotation = m_cam_transform.rotation;

		//вычисляем смешение для камеры
		s_player_cam_offset_y = start_position.y - cam_start_position.y;
		//если это первая инициализация, записываем так же и как стартовый
		s_start_player_cam_offset_y = s_player_cam_offset_y;
		
		// Starts every level with the normal hit radius, in case the small one was left set.
		OnSetNormalCollider();

		if(gui_pause_texture)
			gui_pause_texture.gameObject.active = false;

		if(gui_info_text)
			gui_info_text.gameObject.active = false;
		if(gui_info_texture)
			gui_info_texture.gameObject.active = false;
			
		if(gui_info_icon)
			gui_info_icon.gameObject.active = false;
			
			
		// Looked up once per level, so a purchase made mid-level only counts from the next Start.
		s_double_coins = BillingSystem.IsBought(BillingSystem.BIT_DOUBLE_COINS);

		// A checkpoint load restores health, camera z and the saved upgrades. Otherwise only the
		// upgrades, lives, score and coins are loaded, and a start from the menu first records the
		// level and difficulty.
		if(globals.s_load_check_point)
			OnLoadCheckpoint();
		else
		{
			//если первая инициализация не с чекопинта, сохраняем все и подгружаем данные с gui_main_menu
			if(gui_main_menu.s_initialized)
			{
				// Deletes the saved camera z, so a later checkpoint load starts from the beginning
				// of the level instead of a stale mid-level point.
				OnSaveStartCheckpoint();
				OnLoadRennetixWeaponsCoins();
			}
			else
				OnLoadRennetixWeaponsCoins();
		}
		
		globals.LoadStatsOverall();
		BillingSystem.PostGameStats("MissionStartCoins", s_player_coins);
		
		// The camera is pinned back to this position whenever the game is paused, so it must be
		// seeded before the first frame.
		camera_movement.s_prev_cam_pos = m_cam_transform.position;
		// Order matters: UpdatePlaneModel needs the loaded upgrade levels for OnWeaponUpgrade, and
		// RecalcAllSpecialWeaponTextures needs the m_gui_shift_x that UpdateGuiPositions computes.
		UpdatePlaneModel();
		UpdateGuiPositions();
	
		joystick_scr.InitJoystick();
		UpdateJoystickGui();
		
		RecalcAllSpecialWeaponTextures((eButtonLayout)gui_settings.s_buttons_layout);
		UpdateLivesCnt();
		UpdateHealthBar();
		UpdateScoreAndCoins();
		UpdateSpecialWeaponTextures();
		
		PlatformUtils.InitTouch();
		InputMy.ClearState();
		
		// The first target is the bottom centre of the screen, 20 px up. Later modes either steer
		// from this point or replace it.
		m_screen_pos = new Vector3(PlatformUtils.GetScreenWidth() * 0.5f, 20.0f, 0);
		m_prev_mouse_pos = Input.mousePosition;
		
		if(WorldClipper.s_instance)
			WorldClipper.s_instance.OnPlayerInitialized();

		//под экраны 5-7"
		GUIManager.s_instance.gui_camera.depth = PlatformUtils.IsLandscape() ? 3 : 1.5f;
			
		if(globals.s_sony_xperia)
			StartCoroutine(PlatformUtils.CheckSecondaryTouchPad());
			
		// Standalone builds always begin in keyboard mode (4). Update moves to mouse mode (5) once
		// the mouse travels far enough.
		if(PlatformUtils.IsStandalone())
			s_controlls_type = 4;
	}
	
	/// <summary>
	/// Selects the model at s_plane_model_ix and caches its transform, shadow, renderer and hit
	/// material. It enables only that model and its special weapon, then reapplies the weapon
	/// upgrades and HUD icons. It can run again after a model change, because it fully resets which
	/// model is active.
	/// </summary>
	public virtual void UpdatePlaneModel()
	{
		m_plane_transform	= plane_models_list[s_plane_model_ix].gameObject.transform;
		plane_shadow = plane_models_list[s_plane_model_ix].shadow;
		m_plane_renderer = plane_models_list[s_plane_model_ix].plane_renderer;
		m_material_hit = plane_models_list[s_plane_model_ix].material_hit;

		// The original shared material is restored by SetDefaultMaterial after each hit flash.
		if(m_plane_renderer)
			m_shared_material = m_plane_renderer.sharedMaterial;
		

		// Every model's special weapon is initialized, but only the selected model's weapon is put
		// in its slot and left active.
		for(int ix = 0; ix < plane_models_list.Length; ix++)
		{
			plane_models_list[ix].gameObject.SetActiveRecursively( ix == s_plane_model_ix );
			
			PlayerSpecialWeapon		sw = plane_models_list[ix].player_special_weapon;
			if(sw)
			{
				sw.InitWeapon();
				if(ix == s_plane_model_ix)
				{
					special_weapons_slots[(int)sw.weapon_slot] = sw;
					sw.gameObject.active = true;
				}
				else
				{
					sw.gameObject.active = false;
				}
			}
		}
		
		// Assumes a shield entry exists in special_weapons. A null entry here throws.
		special_weapons[(int)eSpecialWeaponType.SW_SHIELD].InitWeapon();
		
		plane_models_list[s_plane_model_ix].InitPlaneModel();

		OnWeaponUpgrade();
		
		UpdateSpecialWeaponTextures();
	}

	/// <summary>
	/// Adapts the HUD, which is laid out for a 768-wide, 1024-tall space, to the real screen. The
	/// quad moves add to their current Location and Scale instead of setting them, so each extra
	/// call would shift the panels again.
	/// </summary>
	public virtual void UpdateGuiPositions()
	{
		GUIMy.UpdateByScreenResolution();
		//в портрете нет сдвига (мы изначально в 1024х768 ) его надо определить только в ландскейпе
		m_gui_shift_x = (int)((768 - 1024 * PlatformUtils.GetScreenWidth() / PlatformUtils.GetScreenHeight()) * 0.5f);

		// m_gui_shift_x is half the difference between 768 and the width a 1024-tall layout would
		// need. It is 0 at 3:4 portrait, 96 on 640x1136 portrait and about -298 on 1024x768
		// landscape.
		gui_background_1.Location	= gui_background_1.Location + new Vector2(m_gui_shift_x, 0);
		// The five top panels move by 1, 0.25, -0.5, -0.75 and -1 times the shift, so they spread
		// apart on wider screens and close up on narrower ones.
		gui_background_2.Location	= gui_background_2.Location + new Vector2(m_gui_shift_x * 0.25f, 0);
		// The scale widens the panel by 1.5 shifts relative to its own width. A negative shift
		// (landscape) narrows it.
		gui_background_2.Scale		= new Vector2(1.0f - 1.5f * m_gui_shift_x / gui_background_2.Width, 1.0f);
		gui_background_3.Location	= gui_background_3.Location + new Vector2(-m_gui_shift_x * 0.5f, 0);
		gui_background_4.Location	= gui_background_4.Location + new Vector2(-m_gui_shift_x * 0.75f, 0);
		gui_background_4.Scale		= new Vector2(1.0f - 0.5f * m_gui_shift_x / gui_background_4.Width, 1.0f);
		gui_background_5.Location	= gui_background_5.Location + new Vector2(-m_gui_shift_x, 0);
		
		gui_lifes.Location 					= gui_lifes.Location + new Vector2(-m_gui_shift_x, 0);
		gui_bomb_reload_bar_dark.Location	= gui_bomb_reload_bar_dark.Location + new Vector2(-m_gui_shift_x * 0.75f, 0);
		gui_bomb_reload_bar_dark.Scale		= new Vector2(1.0f - 0.5f * m_gui_shift_x / gui_bomb_reload_bar_dark.Width, 1.0f);

		// Landscape uses the two wide textures, and portrait uses the five quad panels.
		gui_background_wide_left.gameObject.active = PlatformUtils.IsLandscape();
		gui_background_wide_right.gameObject.active = PlatformUtils.IsLandscape();
			
		gui_background_1.Visible = !PlatformUtils.IsLandscape();
		gui_background_2.Visible = !PlatformUtils.IsLandscape();
		gui_background_3.Visible = !PlatformUtils.IsLandscape();
		gui_background_4.Visible = !PlatformUtils.IsLandscape();
		gui_background_5.Visible = !PlatformUtils.IsLandscape();

		gui_manager.DoMeshUpdate();
			

		// gui cursor/selection
		gui_cursor.gameObject.active = false;
		
		// The cursor is 32 px at 700 px of screen height, so 64 px at 1400.
		float				cursor_size = 32.0f * PlatformUtils.GetScreenHeight()/ 700.0f;
		
		Rect				cursor_inset = gui_cursor.pixelInset;
		cursor_inset.width = cursor_size;
		cursor_inset.height = cursor_inset.width;
		gui_cursor.pixelInset = cursor_inset;
		
		gui_sw_selection_bg.gameObject.active = false;

		if(PlatformUtils.IsLandscape())
		{
			gui_score.transform.localScale = new Vector3(0.4f, 0.4f * GUIMy.s_aspect_ratio, gui_score.transform.localScale.z);
			gui_score.transform.position = new Vector3(0.133f,
				1.0f - GUIMy.s_wide_scale * 0.029f, gui_score.transform.position.z);

			gui_coins.transform.localScale = new Vector3(0.4f, 0.4f * GUIMy.s_aspect_ratio, gui_coins.transform.localScale.z);
			gui_coins.transform.position = new Vector3(0.08f,
					1.0f - GUIMy.s_wide_scale * 0.162f, gui_coins.transform.position.z);

			gui_lifes.Location				= new Vector2(GUIMy.s_wide_scale * 48+m_gui_shift_x, GUIMy.s_wide_scale * 325);
			gui_lifes.Scale					= new Vector2(GUIMy.s_wide_scale, GUIMy.s_wide_scale);
	
			gui_health_bar.Scale			= new Vector2(1, GUIMy.s_wide_scale * 1.1f);
	
			gui_bomb_reload_bar_dark.Location	= new Vector2(GUIMy.s_wide_scale * 80+m_gui_shift_x, GUIMy.s_wide_scale * 253);
			gui_bomb_reload_bar_dark.Scale		= new Vector2(GUIMy.s_wide_scale * 0.55f, GUIMy.s_wide_scale * 1.1f);

			// Factor for the landscape side panels: on a 768-tall screen with s_wide_scale 1 it is
			// 1.6, so the left panel is 249.6 by 379.2 px and sits against the top-left corner (y
			// = height - panel height + 1).
			float				wide_scale = PlatformUtils.GetScreenHeight() / 480.0f;
			wide_scale *= GUIMy.s_wide_scale;
	
			Rect				wide_left_inset = gui_background_wide_left.pixelInset;
			wide_left_inset.x = 0;
			wide_left_inset.y = PlatformUtils.GetScreenHeight() - 237 * wide_scale + 1;
			wide_left_inset.width = 156 * wide_scale;
			wide_left_inset.height = 237 * wide_scale;
			gui_background_wide_left.pixelInset = wide_left_inset;
			
			Rect				wide_right_inset = gui_background_wide_right.pixelInset;
			wide_right_inset.x = PlatformUtils.GetScreenWidth() - 139 * wide_scale;
			wide_right_inset.y = PlatformUtils.GetScreenHeight() - 208 * wide_scale + 1;
			wide_right_inset.width = 139 * wide_scale;
			wide_right_inset.height = 208 * wide_scale;
			gui_background_wide_right.pixelInset = wide_right_inset;
			
	
			gui_info_icon.transform.localPosition = new Vector3(gui_info_icon.transform.localPosition.x, 0.8f, gui_info_icon.transform.localPosition.z);
			
			// The info icon is 64 px per 768 of height and centred horizontally by moving x back
			// half its size.
			float				icon_size = 64.0f * PlatformUtils.GetScreenHeight() / 768.0f;
			
			Rect				icon_inset = gui_info_icon.pixelInset;
			icon_inset.x = -icon_size * 0.5f;
			icon_inset.width = icon_size;
			icon_inset.height = icon_size;
			gui_info_icon.pixelInset = icon_inset;
	
			gui_info_text.transform.localPosition = new Vector3(gui_info_text.transform.localPosition.x, 0.96f, gui_info_text.transform.localPosition.z);
			gui_info_texture.transform.localPosition = new Vector3(gui_info_texture.transform.localPosition.x, 0.93f, gui_info_texture.transform.localPosition.z);
			gui_info_texture.transform.localScale = new Vector3(0.6f, gui_info_texture.transform.localScale.y, gui_info_texture.transform.localScale.z);
		}
		else
		{
			float				scale_y = 1.0f * PlatformUtils.GetScreenWidth() / PlatformUtils.GetScreenHeight();
	
			gui_score.transform.localScale = new Vector3(gui_score.transform.localScale.x, scale_y, gui_score.transform.localScale.z);
			Rect r = gui_background_3.GetScreenRectMy();
			// 11 * H / (768 * H) reduces to 11 / 768 ≈ 0.014, so the score sits about 1.4% below
			// the top on any screen, lined up with the left edge of gui_background_3.
			gui_score.transform.localPosition = new Vector3(r.xMin / PlatformUtils.GetScreenWidth(),
				1.0f - (11.0f * PlatformUtils.GetScreenHeight() / (768.0f * PlatformUtils.GetScreenHeight())), 0.0f);
			
			gui_coins.transform.localScale = new Vector3(gui_coins.transform.localScale.x, scale_y, gui_coins.transform.localScale.z);
			r = gui_background_5.GetScreenRectMy();
			gui_coins.transform.localPosition = new Vector3(r.xMin / PlatformUtils.GetScreenWidth(),
				1.0f - (11.0f * PlatformUtils.GetScreenHeight() / (768.0f * PlatformUtils.GetScreenHeight())), 0.0f);
		
			gui_lifes_rennetix.transform.localScale = new Vector3(gui_lifes_rennetix.transform.localScale.x, scale_y, gui_lifes_rennetix.transform.localScale.z);
			// The lives text sits 0.12 of the screen width left of the coin panel and 45.5 / 768 ≈
			// 0.059 below the top.
			gui_lifes_rennetix.transform.localPosition = new Vector3(r.xMin / PlatformUtils.GetScreenWidth() - 0.12f,
				1.0f - (45.5f * PlatformUtils.GetScreenHeight() / (768.0f * PlatformUtils.GetScreenHeight())), 0.0f);
			
			gui_info_icon.transform.localPosition = new Vector3(gui_info_icon.transform.localPosition.x, 0.68f, gui_info_icon.transform.localPosition.z);
			
			gui_info_text.transform.localPosition = new Vector3(gui_info_text.transform.localPosition.x, 0.858f, gui_info_text.transform.localPosition.z);
			gui_info_texture.transform.localPosition = new Vector3(gui_info_texture.transform.localPosition.x, 0.83f, gui_info_texture.transform.localPosition.z);
			gui_info_texture.transform.localScale = new Vector3(1.25f, gui_info_texture.transform.localScale.y, gui_info_texture.transform.localScale.z);
			
			float				icon_size = 128.0f * PlatformUtils.GetScreenWidth() / 768.0f;
			
			Rect				icon_inset = gui_info_icon.pixelInset;
			icon_inset.x = -icon_size * 0.5f;
			icon_inset.width = icon_size;
			icon_inset.height = icon_size;
			gui_info_icon.pixelInset = icon_inset;
		}

		// Scale factor for the desktop wheel icons: 1.75 at 960 px of height. Each call multiplies
		// the current insets again.
		float				weapon_icon_scale = 1.75f * PlatformUtils.GetScreenHeight() / 960.0f;
		
		for (int ix = 0; ix < special_weapons.Length; ix++)
		{
			if (!special_weapons[ix])
				continue;
			
			special_weapons[ix].gui_mac_icon.gameObject.active = false;
			Rect			mac_inset = special_weapons[ix].gui_mac_icon.pixelInset;
			mac_inset.width = mac_inset.width * weapon_icon_scale;
			mac_inset.height = mac_inset.height * weapon_icon_scale;
			special_weapons[ix].gui_mac_icon.pixelInset = mac_inset;
			
			if(special_weapons[ix].gui_mac_active_icon)
			{
				special_weapons[ix].gui_mac_active_icon.gameObject.active = false;
				Rect		active_inset = special_weapons[ix].gui_mac_active_icon.pixelInset;
				active_inset.width = special_weapons[ix].gui_mac_icon.pixelInset.width;
				active_inset.height = special_weapons[ix].gui_mac_icon.pixelInset.height;
				special_weapons[ix].gui_mac_active_icon.pixelInset = active_inset;
			}
		}
		Rect				bg_inset = gui_sw_selection_bg.pixelInset;
		bg_inset.width = bg_inset.width * weapon_icon_scale;
		bg_inset.height = bg_inset.height * weapon_icon_scale;
		gui_sw_selection_bg.pixelInset = bg_inset;

	}

	/// <summary>
	/// As a coroutine, this pauses only if the game is not already paused. It opens the pause menu
	/// unless it is already shown, pins the camera, waits one frame, and then stops the music and
	/// mutes all sound.
	/// </summary>
	public virtual IEnumerator OnApplicationPause(bool _pause)
	{
		if(_pause && !s_paused)
		{
			// Clears touch and input state so no touch held while the app was in the background
			// counts as a new tap afterwards.
			PlatformUtils.TouchInternalReset();
			InputMy.ClearState();
			if(!s_gui_pause_menu.gameObject.active)
			{
				WorldPause(true);
				m_cam_transform.position = camera_movement.s_prev_cam_pos;
			}
			
			yield return null;
			
			PauseMusicAndSounds();
		}

	}
	
	/// <summary>
	/// Per-frame driver. Once unpaused, it handles the pause and shop taps, then either holds still
	/// while paused or dead, or runs the camera blend, special weapons, input, movement, camera
	/// pan, roll, placement, side planes, bombs, bullets and the HUD flush. Frames that open the
	/// pause menu or the shop return early.
	/// </summary>
	public virtual void Update()
	{
		// The camera updates even while paused. The paused branch below then moves it back to
		// s_prev_cam_pos.
		camera_movement.s_instance.UpdateInternal();
		
		// Time.deltaTime is 0 while timeScale is 0, so touches and input are not polled while
		// paused and pause-time presses are not queued up.
		if(Time.deltaTime != 0)
		{
			PlatformUtils.UpdateTouches();
			InputMy.UpdateState();
		}
		
		
		
		//вход в паузу
		if(Time.deltaTime != 0 && !s_paused && !m_mission_completed && alive && !IsTutorial())
		{
			// A touch on gui_background_1 (its x multiplied by 1.5 before conversion) pauses the
			// game, as do Escape, Menu, Pause and the controller pause button. When
			// globals.s_sony_xperia is set, Return pauses instead of Escape.
			if((!PlatformUtils.IsStandalone() && PlatformUtils.GetTouchBegan() && gui_background_1 &&
				gui_background_1.HitTest(GUIManager.s_instance.gui_camera.ScreenToWorldPoint(new Vector3(PlatformUtils.GetBeganTouchPos().x * 1.5f,
					PlatformUtils.GetBeganTouchPos().y, 1)))
				|| (!globals.s_sony_xperia && Input.GetKeyDown(KeyCode.Escape) ||
					Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Pause) ||
					InputMy.GetPauseControllerButton() || globals.s_sony_xperia && Input.GetKeyDown(KeyCode.Return)
				)
				)
			)
			{
				// Input is cleared before pausing so the tap that paused is not also seen by the
				// pause menu or by steering.
				PlatformUtils.TouchInternalReset();
				InputMy.ClearState();

				if(!s_gui_pause_menu.gameObject.active)
				{
					WorldPause(true);
					m_cam_transform.position = camera_movement.s_prev_cam_pos;		//устанавливаем камеру на позицию перед паузой, т.к. во время паузы двигается клиппер
				}
				
				return;
			}
		}
		
		// A touch on gui_background_5 opens the shop. This stops time directly instead of calling
		// WorldPause, so the pause menu stays hidden while the shop runs.
		if(Time.deltaTime != 0 && !s_paused && gui_shop.s_instance && !m_mission_completed && alive && !IsTutorial())
		{
			if(PlatformUtils.GetTouchBegan() && gui_background_5.HitTest(GUIManager.s_instance.gui_camera.ScreenToWorldPoint(
				new Vector3(PlatformUtils.GetBeganTouchPos().x, PlatformUtils.GetBeganTouchPos().y, 1))))
			{
				m_cam_transform.position = camera_movement.s_prev_cam_pos;		//устанавливаем камеру на позицию перед паузой, т.к. во время паузы двигается клиппер
				
				Time.timeScale = 0;
				s_paused = true;

				PlatformUtils.TouchInternalReset();
				InputMy.ClearState();

				gui_shop.s_instance.gameObject.active = true;
				gui_shop.s_instance.OnShowShop();
				return;
			}
		}
        
		// While paused or frozen, the camera is held at its last running position every frame, and
		// any HUD changes are still flushed.
		if(s_paused || Time.deltaTime == 0)
		{
			if(gui_fps)
			{
				// Shows elapsed flight time as scroll distance over scroll speed; speeds of 0.1 or
				// less show 0 instead of dividing by a tiny number. elapsed_sec / 60 is integer
				// division before Ceil, so 125 seconds shows as 2:05.
				int elapsed_sec = (int)(camera_movement.s_speed <= 0.1f ? 0 : (camera_movement.s_camera_transform.position.z - cam_start_position.z) / camera_movement.s_speed);
				gui_fps.text = "FPS: 30       Time: " + Mathf.Ceil(elapsed_sec / 60).ToString() + ":" + (elapsed_sec % 60).ToString("d2");
			}
			
			// Undoes the camera movement that camera_movement.UpdateInternal made at the top of
			// this frame.
			m_cam_transform.position = camera_movement.s_prev_cam_pos;
			
			if(m_gui_need_update)
			{
				m_gui_need_update = false;
				gui_manager.DoMeshUpdate();
			}

		}
		else
		{
			//в обучении духи паузят игру, поэтому взрываем сами на 2 сек
			if(IsTutorialWaitDestroy())
			{
				// Counts scaled time. Below 0.01 s the tutorial moves to its destroyed message and
				// pauses the world.
				m_tutorial_timer -= Time.deltaTime;
				if(m_tutorial_timer < 0.01f)
				{
					//двигаем в зад камеру
					m_cam_transform.position = camera_movement.s_prev_cam_pos;
					m_tutorial_timer = 0;
					//ставим соо, что взорвали
					global::gui_pause_menu.s_tutorial_state = TutorialState.TS_MSG_ENEMIES_DESTROYED;

					PlatformUtils.TouchInternalReset();
					InputMy.ClearState();
					
					//паузим игру
					WorldPause(true);
					return;
				}
			}

			//нельзя просто взять 1/60 т.к. время на слабых устройствах меняется (то 1/60.0131231)
			float dt = Time.deltaTime / Time.timeScale;
			
			if(gui_fps)
			{
				if(s_fps_visible)
				{
					// Averages over 6 frames (frames_cnt > 5): 6 frames in 0.2 s show 30. The
					// readout also lists difficulty, kill counts and the share of spawned enemies
					// killed by slot 2's weapon class.
					frames_time += Time.deltaTime;
					frames_cnt += 1;
					if(frames_cnt > 5)
					{
						// Integer division: with frames_time 0.2, 6 / 0.2 = 30. frames_time uses
						// scaled time, so a lowered timeScale makes the count read high.
						int			fps = (int)(frames_cnt / frames_time);
						
						int elapsed_sec = (int)(camera_movement.s_speed <= 0.1f ? 0 : (camera_movement.s_camera_transform.position.z - cam_start_position.z) / camera_movement.s_speed);
						gui_fps.text = "FPS: " + fps + "       Time: " + Mathf.Ceil(elapsed_sec / 60).ToString() + ":" + (elapsed_sec % 60).ToString("d2") 
						+ "     Diff: " + globals.s_difficulty
						+ "    Kill: " + globals.GetKillPercentage() + " %"
									+ " D:" + globals.s_destroyed_enemies_count + " S:" + globals.s_spawned_enemies_count
									+ " KPH:" + globals.s_game_mode_save_data.kill_percentage_high
									+ " SCH:" + globals.s_game_mode_save_data.score_high
									+ " SwKill:" + (globals.s_spawned_enemies_count == 0 ? 0 :
				 				   100 * globals.s_stats_killing_weapon[special_weapons_slots[2].weapon_type != eSpecialWeaponType.SW_SPHERE ?
				 				   	(int)eStatsWeaponType.SWT_SPECIAL_HOMING : (int)eStatsWeaponType.SWT_SPHERE] / globals.s_spawned_enemies_count) + " %";
						frames_cnt = 0;
						frames_time = 0;
					}						
				}
				else
					gui_fps.text = string.Empty;
			}

			if(!alive)
			{
				BulletsManager.UpdateInternalAll();
				
				// death_timer uses dt, which is deltaTime / timeScale, so it counts real time even
				// when time is scaled: deltaTime 0.008 at timeScale 0.5 gives dt 0.016.
				death_timer -= dt;

				// OnRennetixGameOver sets the time scale to 0, so Update takes the paused branch
				// afterwards. This line is not reached again until OnRennetixBoughtLife restores time
				// and clears the timer.
				if(death_timer < 0)
					OnRennetixGameOver();

				// Outside spline camera mode, the camera is pinned while the wreck falls, so the
				// view stops scrolling during death.
				if(!camera_movement.s_spline_cam)
					m_cam_transform.position = camera_movement.s_prev_cam_pos;
				
				if(m_gui_need_update)
				{
					m_gui_need_update = false;
					gui_manager.DoMeshUpdate();
				}
				
				return;
			}

			// Cleared first so that, if the ray below misses the plane, the aircraft does not move
			// this frame.
			move_speed = Vector3.zero;
			
			//высчитываем позицию камеры при интерполяции (ссылка "INTERPOLATION_CAM")
			if( s_lerp_timer != 0 && s_lerp_len != 0 )
			{
				s_lerp_timer = Mathf.Max(0, s_lerp_timer - Time.deltaTime);
				// Example with len 2 and timer 1.5: the ratio 0.75 gives SmoothStep 0.84375, so
				// the offset sits 84% of the way from the end value toward the start value.
				float		lerp_t = Mathf.SmoothStep(0, 1, s_lerp_timer / s_lerp_len);
				s_player_cam_offset_y = Mathf.Lerp(s_lerp_end_player_cam_offset_y, s_lerp_start_player_cam_offset_y, lerp_t);
				if(camera_movement.s_spline_cam)
				{
					// As lerp_t falls toward 0, the pull toward the saved camera position fades,
					// leaving the spline's own camera position in the end.
					m_cam_transform.position  = Vector3.Lerp(m_cam_transform.position, s_lerp_start_cam_pos, lerp_t);
					m_camera.fieldOfView = Mathf.Lerp(s_lerp_end_fov, s_lerp_start_fov, lerp_t);
				}
				else
				{
					Vector3 cam_end;
					// Blends toward the start camera's x and y while keeping the current z, so
					// forward scrolling goes on during the blend.
					if(camera_movement.s_spline_end_to_default)
					{
						cam_end = cam_start_position;
						cam_end.z = m_cam_transform.position.z;
						m_cam_transform.position  = Vector3.Lerp(cam_end, s_lerp_start_cam_pos, lerp_t);
						m_camera.fieldOfView = Mathf.Lerp(s_lerp_end_fov, s_lerp_start_fov, lerp_t);
					}
					else
					{
						// Copying the current z into the saved start position limits the blend to
						// x and y.
						s_lerp_start_cam_pos.z = m_cam_transform.position.z;
						m_cam_transform.position  = Vector3.Lerp(m_cam_transform.position, s_lerp_start_cam_pos, lerp_t);
					}
				}
				m_cam_transform.rotation = Quaternion.Lerp(m_cam_transform.rotation, s_lerp_start_cam_rot, lerp_t);
				
				//Doing barrel roll
				float				roll_angle = Mathf.Lerp(0, 720, lerp_t);
				Vector3				local_angles = m_plane_transform.localEulerAngles;
				local_angles.z = roll_angle;
				m_plane_transform.localEulerAngles = local_angles;
				
				// At the end of the blend the roll state is zeroed, so the movement tilt starts
				// level.
				if(s_lerp_timer == 0)
				{
					s_local_roll = Vector3.zero;
					s_local_roll_2 = Vector3.zero;
				}
			}

			// Camera position before this frame's sideways shift. The camera x and the aircraft x
			// are rebuilt from it later, so shifts inside this frame do not add up.
			Vector3		cam_pos = m_cam_transform.position;
			bool		bomb_btn_pressed = false;

			// A new touch on an activable special-weapon icon fires the first matching slot. A
			// touch on the bomb button sets bomb_btn_pressed, which drops a bomb later in this
			// frame.
			if (PlatformUtils.GetTouchBegan() && !PlatformUtils.IsStandalone())
			{
				Vector3		touch_pos = new Vector3(PlatformUtils.GetBeganTouchPos().x, PlatformUtils.GetBeganTouchPos().y, 1);

				touch_pos = GUIManager.s_instance.gui_camera.ScreenToWorldPoint(touch_pos);
				for (int ix = 0; ix < special_weapons_slots.Length; ix++)
				{
					if (special_weapons_slots[ix] && special_weapons_slots[ix].IsActivable() && special_weapons_slots[ix].gui_quad_icon.HitTest(touch_pos))
					{
						special_weapons_slots[ix].ActivateWeapon();
						break;
					}
				}

				if(gui_settings.s_bomb_btn_visible && !globals.s_sony_xperia && gui_bomb_btn.HitTest(touch_pos))
				{
					PlatformUtils.LockFingerId();
					PlatformUtils.ClearDoubleTapTimer();
					bomb_btn_pressed = true;
				}
			}


			// During the tutorial's destroy step, rockets fire on their own whenever they are
			// ready.
			if(IsTutorialWaitDestroy() && special_weapons_slots[(int)eSpecialWeaponType.SW_ROCKETS].IsActivable())
				special_weapons_slots[(int)eSpecialWeaponType.SW_ROCKETS].ActivateWeapon();

				
			// Off iPhone and iPad, each slot can also fire from its own key. The slot index is
			// passed as the weapon type to InputMy.GetSpecialWeaponKey.
			if (!PlatformUtils.IsIPhoneOrIPad())
			{
				for (int ix = 0; ix < special_weapons_slots.Length; ix++)
				{
					if (special_weapons_slots[ix] && special_weapons_slots[ix].IsActivable())
					{
						if (InputMy.GetSpecialWeaponKey((eSpecialWeaponType)ix))
						{
							special_weapons_slots[ix].ActivateWeapon();
							break;
						}
					}
				}
			}
			
			// выбор суперружия по кл. или мышью
			if(PlatformUtils.IsStandalone())
			{
				if(m_sw_selection_visible)
				{
					// In system-mouse mode or windowed, the cursor follows the OS pointer.
					// Otherwise it adds raw mouse deltas scaled by screen height / 480.
					if(gui_settings.s_mouse_use_system || !Screen.fullScreen)
						m_cursor_pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					else
					{
						m_cursor_pos.x += gui_settings.s_mouse_sensitivity * PlatformUtils.GetScreenHeight() / 480.0f * Input.GetAxisRaw ("Mouse X");
						m_cursor_pos.y += gui_settings.s_mouse_sensitivity * PlatformUtils.GetScreenHeight() / 480.0f * Input.GetAxisRaw ("Mouse Y");
					}
						
					// While the select control is held, the mouse button clears the choice and
					// hit-tests the icons. The keys choose by direction: up 0, left 1, down 2,
					// right 3.
					if(Input.GetButton("swSelectMouse") || InputMy.GetSelectWeaponKey())
					{
						//mouse check
						if(Input.GetButton("swSelectMouse"))
							m_sw_selected_weapon_ix = -1;
						else
						{
							//keyboard check
							if(InputMy.GetRightKey())
								m_sw_selected_weapon_ix = 3;
							else if(InputMy.GetLeftKey())
								m_sw_selected_weapon_ix = 1;
							else if(InputMy.GetUpKey())
								m_sw_selected_weapon_ix = 0;
							else if(InputMy.GetDownKey())
								m_sw_selected_weapon_ix = 2;
							
							// A key that picks a slot that cannot fire resets the choice to -1, so
							// releasing fires nothing.
							if(m_sw_selected_weapon_ix != -1)
							{
								if(!special_weapons_slots[m_sw_selected_weapon_ix].IsActivable())
									m_sw_selected_weapon_ix = -1;
							}
						}
						
						for(int ix = 0; ix < special_weapons_slots.Length; ix++)
						{
							if(special_weapons_slots[ix])
							{
								if(special_weapons_slots[ix].IsActivable())
								{
									// Activable icons are half-bright grey, the chosen one is red,
									// and icons that cannot fire keep their colour at alpha 0.1.
									special_weapons_slots[ix].gui_mac_icon.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
									if(Input.GetButton("swSelectMouse") && m_sw_selected_weapon_ix == -1 && special_weapons_slots[ix].gui_mac_icon.HitTest(m_cursor_pos))
										m_sw_selected_weapon_ix = ix;
									
									if(m_sw_selected_weapon_ix == ix)
										special_weapons_slots[ix].gui_mac_icon.color = new Color(0.75f, 0.25f, 0.25f, 0.75f);
									else
										special_weapons_slots[ix].gui_mac_icon.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
								}
								else
								{
									special_weapons_slots[ix].gui_mac_icon.color = new Color(special_weapons_slots[ix].gui_mac_icon.color.r, special_weapons_slots[ix].gui_mac_icon.color.g, special_weapons_slots[ix].gui_mac_icon.color.b, 0.1f);
								}
								
								if(special_weapons_slots[ix].gui_mac_active_icon)
									special_weapons_slots[ix].gui_mac_active_icon.color = special_weapons_slots[ix].gui_mac_icon.color;
							}
						}
					}
					
					// Releasing the select control fires the chosen slot, if there is one, and
					// hides the wheel, the cursor and the background.
					if(!(Input.GetButton("swSelectMouse") || InputMy.GetSelectWeaponKey()))
					{
						if(m_sw_selected_weapon_ix != -1)
							special_weapons_slots[m_sw_selected_weapon_ix].ActivateWeapon();
						
						for(int ix = 0; ix < special_weapons_slots.Length; ix++)
						{
							if(special_weapons_slots[ix])
							{
								special_weapons_slots[ix].gui_mac_icon.gameObject.active = false;
								if(special_weapons_slots[ix].gui_mac_active_icon)
									special_weapons_slots[ix].gui_mac_active_icon.gameObject.active = false;
							}
						}
						
						m_sw_selection_visible = false;
							
						gui_cursor.gameObject.active = false;
						gui_sw_selection_bg.gameObject.active = false;
					}
					
					// The inset's origin is its lower-left corner, so y minus height puts the
					// cursor image's top-left corner at the pointer.
					Rect			cursor_inset = gui_cursor.pixelInset;
					cursor_inset.x = m_cursor_pos.x;
					cursor_inset.y = m_cursor_pos.y - cursor_inset.height;
					gui_cursor.pixelInset = cursor_inset;
				}
				else if(Input.GetButtonDown("swSelectMouse") || InputMy.GetSelectWeaponKeyDown())
				{
					m_sw_selected_weapon_ix = -1;
					
					int				weapon_icon_size = (int)special_weapons_slots[0].gui_mac_icon.pixelInset.width;
					
					Vector2			center_pos = Vector2.zero;
					if(Input.GetButtonDown("swSelectMouse"))
					{
						if(gui_settings.s_mouse_use_system || !Screen.fullScreen)
							center_pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
						else
							center_pos = m_screen_pos;
					}
					else
						center_pos = m_screen_pos;

					// Uses Screen.width and Screen.height, not the PlatformUtils sizes used
					// elsewhere.
					center_pos.x = Mathf.Clamp(center_pos.x, weapon_icon_size * 1.5f, Screen.width - weapon_icon_size * 1.5f);
					center_pos.y = Mathf.Clamp(center_pos.y, weapon_icon_size * 1.5f, Screen.height - weapon_icon_size * 1.5f);
					
					m_cursor_pos = center_pos;

					for(int ix = 0; ix < special_weapons_slots.Length; ix++)
					{
						if(special_weapons_slots[ix])
						{
							if(special_weapons_slots[ix].gui_mac_active_icon && special_weapons_slots[ix].IsWeaponActive())
								special_weapons_slots[ix].gui_mac_active_icon.gameObject.active = true;
							else
								special_weapons_slots[ix].gui_mac_icon.gameObject.active = true;

							//                                0
							//                              |---|
							//                            3-|   |-1
							//                              |---|
							//                                2
							Rect		mac_inset = special_weapons_slots[ix].gui_mac_icon.pixelInset;
							// Slot 0 goes above the centre, slot 2 below, slot 1 to the left and
							// slot 3 to the right, each 0.8 icon widths out. With the centre at
							// (500, 300) and a 64 px icon, slot 1's inset x is 500 - 32 - 51.2 =
							// 416.8.
							mac_inset.x = center_pos.x - weapon_icon_size * 0.5f + 0.8f * ((ix == 0 || ix == 2) ? 0 : (ix == 1 ? -weapon_icon_size : weapon_icon_size));
							mac_inset.y = center_pos.y - weapon_icon_size * 0.5f + 0.8f * (ix == 2 ? -weapon_icon_size : ((ix == 1 || ix == 3) ? 0 : weapon_icon_size));
							special_weapons_slots[ix].gui_mac_icon.pixelInset = mac_inset;

							// Alpha is 0.5 for slots that can fire and 0.1 for those that cannot,
							// and the next line forces red to 0.5.
							special_weapons_slots[ix].gui_mac_icon.color = new Color(special_weapons_slots[ix].gui_mac_icon.color.r, special_weapons_slots[ix].gui_mac_icon.color.g, special_weapons_slots[ix].gui_mac_icon.color.b, special_weapons_slots[ix].IsActivable() ? 0.5f : 0.1f);
							special_weapons_slots[ix].gui_mac_icon.color = new Color(0.5f, special_weapons_slots[ix].gui_mac_icon.color.g, special_weapons_slots[ix].gui_mac_icon.color.b, special_weapons_slots[ix].gui_mac_icon.color.a);
							
							if(special_weapons_slots[ix].gui_mac_active_icon)
							{
								special_weapons_slots[ix].gui_mac_active_icon.pixelInset = special_weapons_slots[ix].gui_mac_icon.pixelInset;
								special_weapons_slots[ix].gui_mac_active_icon.color = special_weapons_slots[ix].gui_mac_icon.color;
							}
						}
					}
					
					m_sw_selection_visible = true;
					
					// The cursor is shown only when the mouse opened the wheel. A key-opened wheel
					// is steered by direction keys alone.
					if(Input.GetButtonDown("swSelectMouse"))
						gui_cursor.gameObject.active = true;

					gui_sw_selection_bg.gameObject.active = true;
					Rect			bg_inset = gui_sw_selection_bg.pixelInset;
					bg_inset.x 	= center_pos.x - bg_inset.width * 0.5f;
					bg_inset.y 	= center_pos.y - bg_inset.height * 0.5f;
					gui_sw_selection_bg.pixelInset = bg_inset;
				}

				// Desktop switches between keyboard (4) and mouse (5) by itself. The mouse must
				// move more than 20 px (a squared distance of 400) from the position recorded when
				// keys took over. An axis past 0.5 hands control back to the keys.
				if(s_controlls_type == 4)
				{
					if((Input.mousePosition - (Vector3)m_prev_mouse_pos).sqrMagnitude > 20 * 20)
						s_controlls_type = 5;
				}
				else if(Mathf.Abs(InputMy.GetHorizontalAxisRaw()) > 0.5f || Mathf.Abs(InputMy.GetVerticalAxisRaw()) > 0.5f)
				{
					s_controlls_type = 4;
					m_prev_mouse_pos = Input.mousePosition;
				}
			}
			
			
			
			// With controls off, the camera pan decays by s_cam_rel_pos_x * dt each frame, and
			// move_speed is set toward relative x 0 and z 30. The ray below replaces that velocity
			// whenever it hits the plane.
			if(!m_controls_enabled)
			{
				s_cam_rel_pos_x -= s_cam_rel_pos_x * dt;
				move_speed.x = -m_rel_pos.x;
				move_speed.z = 30.0f - m_rel_pos.z;
				Vector3		shifted_cam_pos = m_cam_transform.position;
				shifted_cam_pos.x += s_cam_rel_pos_x;
				m_cam_transform.position = shifted_cam_pos;
			}
			else if(globals.s_sony_xperia && PlatformUtils.IsSecondaryTouchPadVisible())
			{
				input_dir = Vector3.zero;
				PlatformUtils.GetSecondaryTouchJoypadLeft(ref input_dir);
	
				if(m_screen_pos.x < s_max_touch_pos_x || input_dir.x <= 0)
					if(m_screen_pos.x > s_min_touch_pos_x || input_dir.x >= 0)
						m_screen_pos.x += acceleration_joypad * dt * input_dir.x; 
	
				if(m_screen_pos.y < s_max_touch_pos_y || input_dir.z <= 0)
					if(m_screen_pos.y > 20.0f || input_dir.z >= 0)
						m_screen_pos.y += acceleration_joypad * dt * input_dir.z; 
				
				if(PlatformUtils.IsLandscape())
				{
					m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
					// In landscape the allowed x range narrows as the target rises: on 1024x768 at
					// y 729.6, the shift is 1024 * 0.14 * 0.95 ≈ 136 px on each side, so the
					// limits form a trapezoid.
					float			shift_x = PlatformUtils.GetScreenWidth() * 0.14f * m_screen_pos.y / PlatformUtils.GetScreenHeight();
					m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x + shift_x, s_max_touch_pos_x - shift_x);
				}
				else
				{
					m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x, s_max_touch_pos_x);
					m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
				}
			}
			else if(s_controlls_type == 1)
			{
				// Tilt steering: the accelerometer gives a direction, the dead zone is removed and
				// the gains from SetControllsSensitivity are applied. The direction is capped at
				// length 1 and then moves the target at acceleration_tilt.
				Vector3		acc = Vector3.zero;
				input_dir.y = 0;

				// Without a reading the input goes to zero, so the target stops instead of keeping
				// its last drift.
				if (PlatformUtils.GetAccelerationInput(ref acc))
				{
					input_dir.x = acc.x;
					input_dir.z = acc.y - s_controlls_zero_pos;
					
					if (gui_fps)
						gui_fps.text = "X: " + acc.x.ToString("f3") + " Y:" + acc.y.ToString("f3") + " input_z: "+ input_dir.z.ToString("f3");
	
					// Example: acc.x 0.1 is past the 0.028 dead zone, so it becomes (0.1 - 0.028)
					// * 2.86 ≈ 0.21.
					if(Mathf.Abs(input_dir.x) < s_acc_death_zone_x)
						input_dir.x = 0;
					else if(input_dir.x > 0)
					{
						input_dir.x 	-= s_acc_death_zone_x;
						input_dir.x 	*= s_acc_sens_x;
					}
					else
					{
						input_dir.x 	+= s_acc_death_zone_x;
						input_dir.x 	*= s_acc_sens_x;
					}
			
					// Forward and back use separate gains. With zero -0.5, acc.y -0.2 gives z 0.3,
					// which becomes (0.3 - 0.028) * 2.86 ≈ 0.78 forward.
					if(Mathf.Abs(input_dir.z) < s_acc_death_zone_y)
						input_dir.z = 0;
					else if(input_dir.z > 0)
					{
						input_dir.z 	-= s_acc_death_zone_y;
						input_dir.z 	*= s_acc_sens_max_y; //вперед
					}
					else
					{
						input_dir.z 	+= s_acc_death_zone_y;
						input_dir.z 	*= s_acc_sens_min_y;
					}
					
					// Caps diagonal input at length 1, so a diagonal tilt is no faster than a
					// straight one.
					if(input_dir.sqrMagnitude > 1)
					input_dir.Normalize();
				}
				else
				{
					input_dir.x = 0;
					input_dir.z = 0;
				}
	
				if(m_screen_pos.x < s_max_touch_pos_x || input_dir.x <= 0)
					if(m_screen_pos.x > s_min_touch_pos_x || input_dir.x >= 0)
						m_screen_pos.x += acceleration_tilt * dt * input_dir.x; 
	
				if(m_screen_pos.y < s_max_touch_pos_y || input_dir.z <= 0)
					if(m_screen_pos.y > 0 || input_dir.z >= 0)
						m_screen_pos.y += acceleration_tilt * dt * input_dir.z;
						
				if(PlatformUtils.IsLandscape())
				{
					m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
					float			shift_x = PlatformUtils.GetScreenWidth() * 0.14f * m_screen_pos.y / PlatformUtils.GetScreenHeight();
					m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x + shift_x, s_max_touch_pos_x - shift_x);
				}
				else
				{
					m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x, s_max_touch_pos_x);
					m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
				}
			}
			else if(s_controlls_type == 0)
			{
				// Absolute touch: the target is the finger position raised by
				// m_finger_touch_offset_y, then clamped.
				PlatformUtils.UpdateMovingTouch();
				m_screen_pos = PlatformUtils.GetMovingTouchPos();
				// Raises the target above the touch point by m_finger_touch_offset_y.
				m_screen_pos.y += m_finger_touch_offset_y; 
				if(PlatformUtils.IsLandscape())
				{
					m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
					float			shift_x = PlatformUtils.GetScreenWidth() * 0.14f * m_screen_pos.y / PlatformUtils.GetScreenHeight();
					m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x + shift_x, s_max_touch_pos_x - shift_x);
				}
				else
				{
					m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x, s_max_touch_pos_x);
					m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
				}
			}				
			else if(s_controlls_type == 2)
			{
				// Relative touch: the first contact fixes an anchor, and later finger movement,
				// times s_relative_sensitivity, moves the target from where it already was, so
				// putting a finger down does not make it jump.
				PlatformUtils.UpdateMovingTouch();
				
				//если первое касание
				if(PlatformUtils.GetTouchBegan() || PlatformUtils.GetTouchBeganFromWeaponButton())
				{
					// Also anchors when a touch began on a weapon button, so a finger sliding off
					// a button steers without a jump.
					m_rel_screen_start_pos = m_screen_pos - (Vector3)(gui_settings.s_relative_sensitivity * PlatformUtils.GetMovingTouchPos());
				}

				// -1 means no finger is tracked, so the target keeps its last position.
				if(PlatformUtils.GetTouchFingerId() != -1)
				{
					// When the target passes a limit, the anchor moves by the overshoot. A target
					// at y -15 shifts the anchor up by 15, so reversing the finger moves the
					// aircraft at once instead of first winding back the overshoot.
					m_screen_pos = m_rel_screen_start_pos + (Vector3)(gui_settings.s_relative_sensitivity * PlatformUtils.GetMovingTouchPos());

					//если вышли за границы вращаем данные в стартовой позиции
					//y
					if(m_screen_pos.y < 0)
						m_rel_screen_start_pos.y -= m_screen_pos.y;
					else if(m_screen_pos.y > s_max_touch_pos_y)
						m_rel_screen_start_pos.y -= (m_screen_pos.y - s_max_touch_pos_y);

					//x
					if(m_screen_pos.x < s_min_touch_pos_x)
						m_rel_screen_start_pos.x -= (m_screen_pos.x - s_min_touch_pos_x);
					else if(m_screen_pos.x > s_max_touch_pos_x)
						m_rel_screen_start_pos.x -= (m_screen_pos.x - s_max_touch_pos_x);
					
					if(PlatformUtils.IsLandscape())
					{
						m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
						float			shift_x = PlatformUtils.GetScreenWidth() * 0.14f * m_screen_pos.y / PlatformUtils.GetScreenHeight();
						m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x + shift_x, s_max_touch_pos_x - shift_x);
					}
					else
					{
						m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x, s_max_touch_pos_x);
						m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
					}
				}
			}
			else if(s_controlls_type == 3)
			{
				// Joystick mode: the stick position is a direction, scaled by acceleration_joypad
				// and the joypad sensitivity setting, and moved under the same inward-only limit
				// rules as tilt.
				if(joystick_scr)
				{
					PlatformUtils.UpdateMovingTouch();
					joystick_scr.UpdateInternal();
					
					// The stick's y drives screen y, which is forward movement.
					input_dir.x = joystick_scr.position.x;
					input_dir.z = joystick_scr.position.y;
	
					if(m_screen_pos.x < s_max_touch_pos_x || input_dir.x <= 0)
						if(m_screen_pos.x > s_min_touch_pos_x || input_dir.x >= 0)
							m_screen_pos.x += acceleration_joypad * gui_settings.s_joypad_sensitivity * dt * input_dir.x; 
	
					if(m_screen_pos.y < s_max_touch_pos_y || input_dir.z <= 0)
						if(m_screen_pos.y > 20.0f || input_dir.z >= 0)
							m_screen_pos.y += acceleration_joypad * gui_settings.s_joypad_sensitivity * dt * input_dir.z; 
					
					if(PlatformUtils.IsLandscape())
					{
						m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
						float			shift_x = PlatformUtils.GetScreenWidth() * 0.14f * m_screen_pos.y / PlatformUtils.GetScreenHeight();
						m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x + shift_x, s_max_touch_pos_x - shift_x);
					}
					else
					{
						m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x, s_max_touch_pos_x);
						m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
					}
				}
			}
			
			else if(s_controlls_type == 4)
			{
				// Keyboard mode: raw axes are capped to length 1 and scaled by the keyboard
				// sensitivity. Input is zero while the selection wheel is open.
				input_dir.y = 0;
				if(m_sw_selection_visible)
				{
					input_dir.x = 0;
					input_dir.z = 0;
				}
				else
				{
					input_dir.x = InputMy.GetHorizontalAxisRaw();
					input_dir.z = InputMy.GetVerticalAxisRaw();
					
					if(input_dir.sqrMagnitude > 1)
						input_dir.Normalize();
				}

				if(m_screen_pos.x < s_max_touch_pos_x || input_dir.x <= 0)
					if(m_screen_pos.x > s_min_touch_pos_x || input_dir.x >= 0)
						m_screen_pos.x += acceleration_tilt * gui_settings.s_keyboard_sensitivity * dt * input_dir.x; 
	
				if(m_screen_pos.y < s_max_touch_pos_y || input_dir.z <= 0)
					if(m_screen_pos.y > 0 || input_dir.z >= 0)
						m_screen_pos.y += acceleration_tilt * gui_settings.s_keyboard_sensitivity * dt * input_dir.z;

				if(PlatformUtils.IsLandscape())
				{
					m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
					float			shift_x = PlatformUtils.GetScreenWidth() * 0.14f * m_screen_pos.y / PlatformUtils.GetScreenHeight();
					m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x + shift_x, s_max_touch_pos_x - shift_x);
				}
				else
				{
					m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x, s_max_touch_pos_x);
					m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
				}
			}
			else if(s_controlls_type == 5)
			{
				// Mouse mode: the target follows the pointer, or adds up raw mouse deltas in
				// fullscreen without the system mouse. It stays frozen while the selection wheel
				// is open.
				if(!m_sw_selection_visible)
				{
					if(gui_settings.s_mouse_use_system || !Screen.fullScreen)
						m_screen_pos = Input.mousePosition;
					else
					{
						m_screen_pos.x += gui_settings.s_mouse_sensitivity * PlatformUtils.GetScreenHeight() / 480.0f * Input.GetAxisRaw ("Mouse X");
						m_screen_pos.y += gui_settings.s_mouse_sensitivity * PlatformUtils.GetScreenHeight() / 480.0f * Input.GetAxisRaw ("Mouse Y");
					}
				}
				
				if(PlatformUtils.IsLandscape())
				{
					m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
					float			shift_x = PlatformUtils.GetScreenWidth() * 0.14f * m_screen_pos.y / PlatformUtils.GetScreenHeight();
					m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x + shift_x, s_max_touch_pos_x - shift_x);
				}
				else
				{
					m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x, s_max_touch_pos_x);
					m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
				}
			}
			
			// Offsets the camera by the sideways pan before casting the ray, so the target maps
			// through the panned view. Outside spline mode the camera x is later rebuilt as
			// cam_pos.x + s_cam_rel_pos_x, which discards this temporary shift.
			if(camera_movement.s_spline_cam)
			{
				//двигаем камеру
				
				//определяем матрицу только по повороту камеры по оси y
				Matrix4x4 		rotation_matrix_y = new Matrix4x4();
				rotation_matrix_y.SetTRS(Vector3.zero, Quaternion.Euler(0,m_cam_transform.eulerAngles.y,0), new Vector3(1, 1, 1));
				
				m_cam_transform.position = m_cam_transform.position + rotation_matrix_y.MultiplyVector(new Vector3(s_cam_rel_pos_x, 0, 0));			
			}
			else
			{
				Vector3		shifted_cam_pos = m_cam_transform.position;
				shifted_cam_pos.x += s_cam_rel_pos_x;
				m_cam_transform.position = shifted_cam_pos;
			}
			
			
			// Casts the target point onto a horizontal plane at the aircraft's own y (normal -up,
			// distance y gives the plane y = distance). The hit point is where the aircraft
			// steers.
			Ray 		camera_ray = m_camera.ScreenPointToRay(m_screen_pos);
			Plane		plane = new Plane();
			plane.distance = m_transform.position.y;
			plane.normal = -Vector3.up;
			
			float distance;
			if (plane.Raycast(camera_ray, out distance))
			{
				Vector3 hitPoint = camera_ray.GetPoint(distance);
				// Velocity is ratio times distance: a hit 1.5 units ahead at ratio 10 asks for 15
				// units/s, and the cap below holds it to max_speed.
				move_speed = m_move_speed_ratio * (hitPoint - m_transform.position);
				
				//перемножем move_speed на матрицу поворота (-camera_y_rotation)
				Matrix4x4 		rotation_matrix_y = new Matrix4x4();
				// Rotating by minus the camera yaw turns the world-space velocity into camera
				// space, the frame in which m_rel_pos is stored.
				rotation_matrix_y.SetTRS(Vector3.zero, Quaternion.Euler(0,-m_cam_transform.eulerAngles.y,0), new Vector3(1, 1, 1));
				
				move_speed = rotation_matrix_y.MultiplyVector(move_speed);
			
				move_speed.y = 0;
			}
			
			// Each axis is capped on its own, so diagonal speed can reach max_speed times the
			// square root of 2.
			move_speed.x = Mathf.Clamp (move_speed.x, -max_speed, max_speed);
			move_speed.z = Mathf.Clamp (move_speed.z, -max_speed, max_speed);

			//для эмулятора ускоряем скорость движения пальца
			if(PlatformUtils.IsStandalone() && s_controlls_type == 5)
			{
				move_speed.x *= 1.5f;
				move_speed.z *= 1.5f;
			}			

			// Uses real frame time, so aircraft movement does not slow with timeScale.
			moveDirection = move_speed * dt;

			//сдвиг камеры
			float				camera_change = 0;
			if(!m_controls_enabled)
			{
				//0 - не сдвигаем
			}
			else if(m_screen_pos.x > s_screen_camera_zone_max)
			{
				// Pan speed grows with how far the target is past the zone edge. With dt 0.016,
				// speed 50, 20 px past and a 100 px zone, the change is 0.016 * 50 * 0.2 = 0.16.
				// Past half of camera_out_death_zone the change is scaled down: at 100 and rel 70,
				// 1 - 20.16 / 50 leaves about 0.6 of it.
				camera_change = dt * m_controlls_camera_speed * (m_screen_pos.x - s_screen_camera_zone_max) / screen_pos_camera_zone;
				
				//в конце 
				if(camera_change + s_cam_rel_pos_x > camera_out_death_zone * 0.5f)
					camera_change *= Mathf.Clamp(1 - (camera_change + s_cam_rel_pos_x - camera_out_death_zone * 0.5f) / (camera_out_death_zone * 0.5f), 0, 1);
					
				s_cam_rel_pos_x += camera_change;
				
				// Hard stop at the full out zone, whatever the easing left.
				if(s_cam_rel_pos_x > camera_out_death_zone)
					s_cam_rel_pos_x = camera_out_death_zone;
			}
			else if(m_screen_pos.x < s_screen_camera_zone_min)
			{
				camera_change = dt * m_controlls_camera_speed * (m_screen_pos.x - s_screen_camera_zone_min) / screen_pos_camera_zone;
				
				//в конце 
				if(camera_change + s_cam_rel_pos_x < -camera_out_death_zone * 0.5f)
					camera_change *= Mathf.Clamp(1 - (camera_change + s_cam_rel_pos_x + camera_out_death_zone * 0.5f) / (-camera_out_death_zone * 0.5f), 0, 1);
					
				s_cam_rel_pos_x += camera_change;

				if(s_cam_rel_pos_x < -camera_out_death_zone)
					s_cam_rel_pos_x = -camera_out_death_zone;
			}

			// Only x and z build up. The aircraft's height always comes from the camera offset.
			m_rel_pos.x += moveDirection.x;
			m_rel_pos.z += moveDirection.z;				
	
			// Pitch reaches half of tiltAngle and bank reaches the full tiltAngle at max_speed.
			// With the defaults, a sideways speed of 20 gives a bank target of 30 degrees.
			float		tiltAroundX = move_speed.z * tiltAngle * 0.5f / max_speed;
			tiltAroundZ = move_speed.x * tiltAngle / max_speed;
			
			
			float		new_cam_y_rot = 0;
			if(camera_movement.s_spline_cam)
			{
				// In spline mode the aircraft's yaw follows the camera, so its camera-space offset
				// keeps pointing the right way as the spline turns.
				new_cam_y_rot = m_cam_transform.rotation.eulerAngles.y;
				
				if(m_controls_enabled)
				{
					// With controls on in spline mode, the model keeps spinning at 60 degrees per
					// second around its own z.
					m_plane_transform.localEulerAngles = new Vector3(m_plane_transform.localEulerAngles.x, m_plane_transform.localEulerAngles.y, (m_plane_transform.localEulerAngles.z -60 * Time.deltaTime));
				}
				
				m_transform.eulerAngles =  new Vector3(m_transform.eulerAngles.x, new_cam_y_rot, m_transform.eulerAngles.z);
			}
			else if (s_lerp_timer != 0)
			{
				new_cam_y_rot = m_cam_transform.rotation.eulerAngles.y;

				m_transform.eulerAngles =  new Vector3(m_transform.eulerAngles.x, new_cam_y_rot, m_transform.eulerAngles.z);
			}
			
			
			
			
			//добавляем крен

			if(move_speed.z < -200)
			{
				// Loop: a backward speed beyond 200 eases the pitch roll toward -180 (upside
				// down), and otherwise back toward 0. Wrapping by 360 first keeps each Lerp going
				// the short way round.
				if(s_local_roll.x > 45)
					s_local_roll.x -= 360;
				
				s_local_roll.x = Mathf.Lerp(s_local_roll.x, -180, 3 * dt);
			}
			else
			{
				if(s_local_roll.x < -45)
					s_local_roll.x += 360;

				s_local_roll.x = Mathf.Lerp(s_local_roll.x, 0, 3 * dt);
			}
			
			// A sideways speed beyond 180 sets a full-roll target of 360 in the opposite
			// direction, but only if no roll is pending and the aircraft is nearly level in pitch.
			if(move_speed.x > 180)
			{
				if(s_local_roll_dest.z == 0)
					if(Mathf.Abs(s_local_roll.x) < 10)
						s_local_roll_dest.z = -360;
			}
			else if(move_speed.x < -180)
			{
				if(s_local_roll_dest.z == 0)
					if(Mathf.Abs(s_local_roll.x) < 10)
						s_local_roll_dest.z = 360;
			}
			else if(Mathf.Abs(s_local_roll.z - s_local_roll_dest.z) < 180)
			{
				// Once the speed is normal again and the roll is within 180 degrees of its target,
				// the target clears and the angle is wrapped into -180 to 180.
				s_local_roll_dest.z = 0;
				
				if(s_local_roll.z < -180)
					s_local_roll.z += 360;
				else if(s_local_roll.z > 180)
					s_local_roll.z -= 360;
			}
			
			
			//если включен интерполяция камеры оставляем только локальный ролл
			if(!camera_movement.s_spline_cam && s_lerp_timer == 0)
			{
				// Bank builds up at 30 times the tilt and decays at 5 per second, so it settles
				// near -6 times tiltAroundZ, and the clamp to plus or minus tiltAngle caps it. A
				// bank target of 30 therefore sits at -30.
				s_local_roll_2.z -= tiltAroundZ * 30 * dt;
				s_local_roll_2.z = Mathf.Clamp( s_local_roll_2.z - s_local_roll_2.z * 5.0f * dt, -tiltAngle, tiltAngle);
	
				s_local_roll_2.x += tiltAroundX * 30 * dt;
				s_local_roll_2.x = Mathf.Clamp( s_local_roll_2.x - s_local_roll_2.x * 5.0f * dt, -0.25f * tiltAngle, 0.25f * tiltAngle);
				
				// Written only outside spline and blend modes, where other code drives the model's
				// rotation.
				m_plane_transform.localEulerAngles = s_local_roll + s_local_roll_2;
			}

			// Rebuilds the final camera x from the position at the start of the frame plus the
			// pan, undoing the temporary shifts made before the ray cast.
			if(!camera_movement.s_spline_cam)
			{
				Vector3		shifted_cam_pos = m_cam_transform.position;
				shifted_cam_pos.x = cam_pos.x + s_cam_rel_pos_x;
				m_cam_transform.position = shifted_cam_pos;
			}
			
			camera_movement.s_instance.UpdateCameraPosition();
			
			//выставляем позиции игрока
			s_player_pos = m_cam_transform.position;
	
			if(!camera_movement.s_spline_cam)
			{
				// Outside spline mode the aircraft uses the unpanned camera x, so panning the
				// camera slides the view without moving the aircraft.
				s_player_pos.x = cam_pos.x;
				s_player_pos.y += s_player_cam_offset_y;
				s_player_pos += m_rel_pos;
			}
			else
			{
				// In spline mode the offset is turned by the camera yaw into world space, and its
				// y is replaced by the vertical camera offset.
				Matrix4x4 		rotation_matrix_y = new Matrix4x4();
				rotation_matrix_y.SetTRS(Vector3.zero, Quaternion.Euler(0,m_cam_transform.eulerAngles.y,0), new Vector3(1, 1, 1));
				
				Vector3			rot_rel_pos = rotation_matrix_y.MultiplyVector(m_rel_pos);
				rot_rel_pos.y = s_player_cam_offset_y;
				s_player_pos += rot_rel_pos;
			}
			
			// Updates the shared height and plane so other users of s_player_plane follow this
			// frame's position.
			m_transform.position = s_player_pos;
			s_player_height = s_player_pos.y;
			s_player_plane.distance = s_player_height;
			
			// Side planes sit 13 units to each side along the aircraft's right direction, with the
			// vertical part removed.
			if(side_plane_left && side_plane_left.gameObject.active || side_plane_right && side_plane_right.gameObject.active)
			{
				Vector3		right_dir = m_transform.right;
				right_dir.y = 0;
				right_dir.Normalize();
				right_dir *= 13;
				if(side_plane_left && side_plane_left.gameObject.active)
					side_plane_left.UpdateInternal(s_player_pos - right_dir);
				if(side_plane_right && side_plane_right.gameObject.active)
					side_plane_right.UpdateInternal(s_player_pos + right_dir);
			}

			// Bombs come from the second weapon set when it is not reloading: a double tap, a
			// second tap, the bomb key, the bomb button, or in tilt mode a new touch on an
			// unlocked finger.
			if(active_weapons_2 && !active_weapons_2.IsBombReloading())
			{
				if(PlatformUtils.GetTouchDoubleTap() || PlatformUtils.GetTouchSecondTap() || InputMy.GetBombKey() ||
				   s_controlls_type == 1 && PlatformUtils.GetTouchBegan() && !PlatformUtils.GetTouchLocked() ||
					bomb_btn_pressed)
				{
					active_weapons_2.StartCoroutine(active_weapons_2.OnBombFire(Quaternion.identity));
					++m_dropped_bombs_cnt;
				}
			}
			
			// Bullets move after the aircraft, so shots spawned this frame start from its new
			// position.
			BulletsManager.UpdateInternalAll();
			
			if(m_gui_need_update)
			{
				m_gui_need_update = false;
				gui_manager.DoMeshUpdate();
			}
			
			if(plane_shadow && plane_shadow.gameObject.active)
			{
				// The shadow keeps the aircraft's x and z plus the offset, at the fixed height
				// shadow_offset.y.
				s_shadow_pos = m_transform.position + shadow_offset;
				s_shadow_pos.y = shadow_offset.y;
				plane_shadow.position = s_shadow_pos;
			}
		}
	}

	public virtual void ResetPlaneRotation()
	{
		m_plane_transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Enemies update in LateUpdate, after every Update, so they react to this frame's aircraft
	/// position. They stop while paused.
	/// </summary>
	public virtual void LateUpdate()
	{
		if(!s_paused && Time.deltaTime != 0)
		 	EnemyManager.UpdateInternalAll();
	}
	
	
	/// <summary>
	/// Applies a hit. A lost life costs upgrades, a life, and either a respawn or death. A hit that
	/// is not fatal plays a short flash, sound and particle, and that flash also gives a 0.1 s
	/// damage cooldown.
	/// </summary>
	public virtual void OnDamage(float damage)
	{
		if(!alive || IsTutorial() || ((PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_SHIELD) != 0) ||
			m_invulnerable || m_inside_material_change)
			return;

		// Damage is scaled by difficulty. At a ratio of 1.5, a 40 damage hit takes 60 health.
		health -= damage * globals.s_diff_player_damage_ratio;
		
		if (health <= 0)
		{
			//если есть боковые сепланы, то даем костыль в их здоровье
			if(weapon_upgrade_side_planes != -1)
			{
				// Each lost life lowers the side-plane level by one. Only when it reaches -1 are
				// the side planes damaged and the slots told they are gone.
				weapon_upgrade_side_planes = Mathf.Max(-1, weapon_upgrade_side_planes - 1);
				
				if(weapon_upgrade_side_planes == -1)
				{
					if(side_plane_left)
						side_plane_left.OnDamage(damage);
					if(side_plane_right)
						side_plane_right.OnDamage(damage);
					
					for(int ix = 0; ix < special_weapons_slots.Length; ix++)
					{
						if(special_weapons_slots[ix])
							special_weapons_slots[ix].SidePlanesDestroyed();			//уведомляем ружья
					}
				}
			}
			
			//делаем апгрейд минус 1 (эквивалентно уничтожению двигателей)
			
			//если drop bonuses, то все апгрейды выбтасываем в эти бонусы
			if(BonusManager.s_instance)
			{
				// With a BonusManager, primary and rocket upgrades drop as pickups the player can
				// collect again, and both reset to 0. Without one, the primary weapon only loses
				// one level.
				if(weapon_upgrade > 0)
					BonusManager.s_instance.SpawnRennetixMultiBonus(eBonusType.BONUS_WEAPON, weapon_upgrade);
				
				if(special_weapons_slots[(int)eSpecialWeaponType.SW_ROCKETS].upgrade > 0)
					BonusManager.s_instance.SpawnRennetixMultiBonus(eBonusType.BONUS_SW_ROCKETS, special_weapons_slots[(int)eSpecialWeaponType.SW_ROCKETS].upgrade);
					
				weapon_upgrade = 0;
				special_weapons_slots[(int)eSpecialWeaponType.SW_ROCKETS].upgrade = 0;
				UpdateSpecialWeaponTextures();
			}
			//иначе первичное ружье минус 1
			else
			{
				// Floors differ: the primary and second sets stop at 0, and the third set and the
				// turret stop at -1 (off).
				weapon_upgrade = Mathf.Max(0, weapon_upgrade - 1);
			}
			
			weapon_upgrade_2 = Mathf.Max(0, weapon_upgrade_2 - 1);
			weapon_upgrade_3 = Mathf.Max(-1, weapon_upgrade_3 - 1);
			weapon_upgrade_turret = Mathf.Max(-1, weapon_upgrade_turret - 1);
			OnWeaponUpgrade();

			if(m_explosion_killed)
				m_explosion_killed.OnExplosion(m_transform.position);
			
			// The explosion plays at the point of death, before the aircraft moves back to the
			// camera line.
			lifes_cnt--;
			
			if(lifes_cnt <= 0)
			{
				//add bonus coins
				
				if(BonusManager.s_instance)
				{
					BonusManager.s_instance.SpawnRennetixMultiBonus(eBonusType.BONUS_COIN_200, 4);
					BonusManager.s_instance.SpawnRennetixMultiBonus(eBonusType.BONUS_COIN_100, 4);
					BonusManager.s_instance.SpawnRennetixMultiBonus(eBonusType.BONUS_COIN_50, 5);
					BonusManager.s_instance.SpawnRennetixMultiBonus(eBonusType.BONUS_COIN_10, 5);
				}

				// The body is handed to physics so the aircraft falls; OnRennetixBoughtLife reverses
				// these three settings.
				rigidbody.isKinematic = false;
				rigidbody.useGravity = true;
				rigidbody.interpolation = RigidbodyInterpolation.Interpolate;

				alive = false;
				// Update calls OnRennetixGameOver after 3 real seconds. The rigidbody changes
				// above let the wreck fall until then.
				death_timer = 3.0f;
				health = 0;
				
				//глушим звук при смерти праметры все равно потом сбросятся
				AudioListener.volume = 0;
				
				//рисуем взырвчик
				if (particle_explosion)
					particle_explosion.particleEmitter.emit = true;
			}
			else
			{
				// Fresh health for the next life, plus the 3-second invulnerable respawn.
				health = 100.0f;

				StartCoroutine( ProcessAfterDeath() );
			}

			UpdateLivesCnt();
			
			// Clears the flash flag so the damage cooldown of the flash does not carry over into
			// the new life.
			m_inside_material_change = false;
		}
		else
			if(m_material_hit && m_plane_renderer && !m_inside_material_change)
		{
			StartCoroutine( ChangeHitMaterial() );
			ExplosionSetList.s_instance.PlayHitSound();
			ExplosionSetList.s_instance.PlayHitParticle(m_transform);
		}
		
		UpdateHealthBar();
	}
	
	/// <summary>
	/// Respawn: moves the aircraft to the camera's z, 5 units behind, and holds it still at first.
	/// Speed returns to full over 3 seconds and shooting resumes after 1 second. The model blinks
	/// about 15 times per second while damage is ignored.
	/// </summary>
	public virtual IEnumerator ProcessAfterDeath()
	{
		m_invulnerable = true;
		
		// Uses the camera's z, so the aircraft reappears in line with the current view instead of
		// where it died.
		float		z_cam = camera_movement.s_camera_pos.z;
		Vector3 	pos = m_transform.position;
		pos.z = z_cam;
		m_transform.position = pos;
		m_rel_pos.z = -5;
		
		m_move_speed_ratio = 0;
		
		// Stores whether the cannon was firing, so shooting only comes back if it was on before
		// death.
		bool		should_enable_weapons = active_weapons.IsShootingEnabled();
		active_weapons.EnableShooting(false);
		
		float		blik_delta_time = 0;
		float		invulnerable_timer = 3.0f;
		
		while (invulnerable_timer > 0)
		{
			invulnerable_timer -= Time.deltaTime;
			blik_delta_time += Time.deltaTime;
			
			// Lerp(10, 0, timer / 3) runs from 0 at the start to 10 at the end. At 1.5 s left the
			// ratio is 5.
			m_move_speed_ratio = Mathf.Lerp(10.0f, 0.0f, invulnerable_timer / 3.0f);
			
			if(invulnerable_timer < 2.0f)
			{
				if(should_enable_weapons)
				{
					active_weapons.EnableShooting(true);
					should_enable_weapons = false;
				}
			}
			// Toggles the whole model every 0.067 s. It ends forced visible, so the blink never
			// leaves it hidden.
			if (blik_delta_time > 0.067f)
			{
				blik_delta_time = 0;
				m_plane_renderer.gameObject.SetActiveRecursively(!m_plane_renderer.gameObject.active);
			}
	
			yield return null;
		}
		m_move_speed_ratio = 10.0f;
		m_plane_renderer.gameObject.SetActiveRecursively(true);
		m_invulnerable = false;
	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so a pause during the flash holds the hit material until
	/// play resumes.
	/// </summary>
	public virtual IEnumerator ChangeHitMaterial()
	{
		m_inside_material_change = true;
		m_plane_renderer.sharedMaterial = m_material_hit;
	
		// Blocks damage for this 0.1 s window through m_inside_material_change.
		yield return new WaitForSeconds(0.1f);
		
		SetDefaultMaterial();
		m_inside_material_change = false;
	}
	
	public virtual void SetDefaultMaterial()
	{
		m_plane_renderer.sharedMaterial = m_shared_material;
	}

	/// <summary>
	/// Score is multiplied by difficulty + 1: at difficulty 2, a 100-point kill gives 300. Mission
	/// score gets the same amount.
	/// </summary>
	public virtual void OnAddScore(int _score)
	{
		_score *= globals.s_difficulty + 1;
		s_player_score += _score;
		
		globals.s_mission_score += _score;
		
		UpdateScoreAndCoins();
	}

	/// <summary>
	/// Coins are doubled only when the double-coin purchase was found in Start.
	/// </summary>
	public virtual void OnAddCoins(int _coins)
	{
		s_player_coins += !s_double_coins ? _coins : _coins * 2;

		UpdateScoreAndCoins();
	}
	
	public virtual void UpdateScoreAndCoins()
	{
		gui_score.text = s_player_score.ToString();
		gui_coins.text = s_player_coins.ToString();
	}
		
	/// <summary>
	/// Forwards the contact to the other object. With the shield on, only objects on layer 2
	/// (Unity's built-in Ignore Raycast layer) still get it.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		if((PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_SHIELD) == 0 ||	other.gameObject.layer == 2)
			other.SendMessage("OnPlayerTriggerEnter", null, SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// With the shield on, every touching object takes 7 damage per second of scaled time.
	/// </summary>
	public virtual void OnTriggerStay(Collider other)
	{
		//при включенном щите танняем все пули и врагов
		if((PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_SHIELD) == 0)
			return;
		
		// SendMessage runs the receiver at once, so setting the stat weapon type before the call
		// and resetting it after credits a kill made in that call to the shield.
		globals.s_weapon_type = eStatsWeaponType.SWT_SHIELD;
		other.SendMessage("OnDamage", Time.deltaTime * 7, SendMessageOptions.DontRequireReceiver);
		globals.s_weapon_type = eStatsWeaponType.SWT_NONE;
	}
	
	public virtual void SetFullHealth()
	{
		health = 100.0f;
		
		UpdateHealthBar();
	}
	
	/// <summary>
	/// Applies a pickup by type. Coin pickups add coins, point and random pickups add score, and
	/// special-weapon pickups upgrade the weapon of that type.
	/// </summary>
	public virtual void OnBonusPickUp(eBonusType bonus_type)
	{
		switch(bonus_type)
		{
			case eBonusType.BONUS_HEALTH:
				// Heals 50, capped at 100: 70 becomes 100.
				health = Mathf.Min(100.0f, health + 50);
			
				UpdateHealthBar();
				break;
				
			case eBonusType.BONUS_COIN:
				OnAddScore(100);
				break;
				
			case eBonusType.BONUS_LIFE:
				// The cap applies only while the count is below 50: 10 becomes 11 and is set back
				// to 10, while a count already at 50 or above is kept.
				lifes_cnt++;
				if(lifes_cnt > s_max_lifes_cnt && lifes_cnt < 50)
					lifes_cnt = s_max_lifes_cnt;

				UpdateLivesCnt();
				break;
				
			case eBonusType.BONUS_WEAPON:
				// Upgrades only below the last entry, so a maxed primary weapon ignores this
				// pickup.
				if(weapon_upgrade < weapons_list.Length - 1)
				{
					weapon_upgrade++;

					OnWeaponUpgrade();
				}
				break;

			// Bomb pickups do nothing here.
			case eBonusType.BONUS_BOMB:
				break;
				
			case eBonusType.BONUS_RANDOM:
				OnAddScore(100);
				break;

			case eBonusType.BONUS_COIN_10:
				OnAddCoins(BonusManager.coin_value_10);
				break;

			case eBonusType.BONUS_COIN_50:
				OnAddCoins(BonusManager.coin_value_50);
				break;

			case eBonusType.BONUS_COIN_100:
				OnAddCoins(BonusManager.coin_value_100);
				break;
				
			case eBonusType.BONUS_COIN_200:
				OnAddCoins(BonusManager.coin_value_200);
				break;
				
			case eBonusType.BONUS_POINTS:
				OnAddScore(100);
				break;
				
			case eBonusType.BONUS_SW_ROCKETS:
				special_weapons[(int)eSpecialWeaponType.SW_ROCKETS].UpgradeWeapon();
				break;

			case eBonusType.BONUS_SW_TIMEWARP:
				special_weapons[(int)eSpecialWeaponType.SW_TIMEWARP].UpgradeWeapon();
				break;

			case eBonusType.BONUS_SW_SHIELD:
				special_weapons[(int)eSpecialWeaponType.SW_SHIELD].UpgradeWeapon();
				break;
				
			case eBonusType.BONUS_SW_LIGHTING:
				special_weapons[(int)eSpecialWeaponType.SW_LIGHTING].UpgradeWeapon();
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Writes only the coin total, under a key shared by all game modes.
	/// </summary>
	public static void SaveCoins()
	{
		PlayerPrefs.SetInt("player_coins", s_player_coins);
	}
	
	/// <summary>
	/// Saves progress. Health, lives, score and camera z use keys with the game-mode suffix, while
	/// coins, weapon levels and special-weapon levels use shared keys. A level end also saves high
	/// scores and drops the camera z, and a mid-level save also saves bonuses and stats. After a
	/// shop visit, health, score and camera z are left alone.
	/// </summary>
	public virtual IEnumerator OnSaveCheckpoint(bool _level_end, bool _after_shop)
	{
		// A mid-level save waits 0.25 s of scaled time first.
		if(!_level_end && !_after_shop)
			yield return new WaitForSeconds(0.25f);
		
		if(_after_shop)
			print("OnSaveCheckpoint after shop");
		

		// The shop save skips health and score, so they keep their values from the last
		// checkpoint.
		if(!_after_shop)
			PlayerPrefs.SetFloat("player_health" + globals.GetGMSufix(), health);
		
		PlayerPrefs.SetInt("player_lifes_cnt" + globals.GetGMSufix(), lifes_cnt);
		if(!_after_shop)
			PlayerPrefs.SetInt("player_score" + globals.GetGMSufix(), s_player_score);
		
		PlayerPrefs.SetInt("player_coins", s_player_coins);
		
		// These keys carry no game-mode suffix, so all modes share the weapon levels.
		PlayerPrefs.SetInt("wu", weapon_upgrade);
		PlayerPrefs.SetInt("wu_2", weapon_upgrade_2);
		PlayerPrefs.SetInt("wu_3", weapon_upgrade_3);
		PlayerPrefs.SetInt("wu_turret", weapon_upgrade_turret);
		PlayerPrefs.SetInt("wu_side_planes", weapon_upgrade_side_planes);
	
		for(int ix = 0; ix < special_weapons.Length; ix++)
		{
			// Weapons with an empty game_state_name are not saved.
			if(special_weapons[ix] && special_weapons[ix].game_state_name != string.Empty)
				PlayerPrefs.SetInt(special_weapons[ix].game_state_name, special_weapons[ix].upgrade);
		}
			
		globals.SaveStatsOverall();
		//добовляем только если переходим к новому уровню
		if(_level_end)
		{
			// Deleting the camera z sends the next checkpoint load to the start of the new level.
			PlayerPrefs.SetInt("player_score_level_end" + globals.GetGMSufix(), s_player_score);

			PlayerPrefs.DeleteKey("camera_pos_z" + globals.GetGMSufix());

			globals.SaveHighScores();
			//если сурвайвл за уровен выполняем этот код
			if(globals.IsSurvival() && GameplaySurvival.s_instance)
				GameplaySurvival.OnClearCheckPoint();
		}
		else
			if(!_after_shop)
		{
			// Camera z is the checkpoint position that OnLoadCheckpoint puts back.
			PlayerPrefs.SetFloat("camera_pos_z" + globals.GetGMSufix(), m_cam_transform.position.z);
			
			BonusManager.s_instance.OnSaveCheckPoint();
			
			globals.SaveStats();
			
			if(globals.IsSurvival() && GameplaySurvival.s_instance)
				GameplaySurvival.s_instance.OnSaveCheckPoint();
		}
	}

	
	/// <summary>
	/// Loads score (default 0), lives (default 1) and coins (default 0) from PlayerPrefs. Weapon
	/// levels keep their current values when no key exists.
	/// </summary>
	public virtual void OnLoadRennetixWeaponsCoins()
	{
		s_player_score = PlayerPrefs.GetInt("player_score" + globals.GetGMSufix(), 0);
		lifes_cnt = PlayerPrefs.GetInt("player_lifes_cnt" + globals.GetGMSufix(), 1);
		s_player_coins = PlayerPrefs.GetInt("player_coins");

		// Loading never lowers the primary level below the field value, and never raises it past
		// the last weapons_list index.
		weapon_upgrade = Mathf.Max(weapon_upgrade, PlayerPrefs.GetInt("wu", weapon_upgrade));
		weapon_upgrade = Mathf.Min(weapons_list.Length - 1, weapon_upgrade);
		weapon_upgrade_2 = PlayerPrefs.GetInt("wu_2", weapon_upgrade_2);
		weapon_upgrade_3 = PlayerPrefs.GetInt("wu_3", weapon_upgrade_3);
		weapon_upgrade_turret = PlayerPrefs.GetInt("wu_turret", weapon_upgrade_turret);
		weapon_upgrade_side_planes = PlayerPrefs.GetInt("wu_side_planes", weapon_upgrade_side_planes);
				
		for(int ix = 0; ix < special_weapons.Length; ix++)
		{
			if(special_weapons[ix] && special_weapons[ix].game_state_name != string.Empty)
				special_weapons[ix].upgrade = PlayerPrefs.GetInt(special_weapons[ix].game_state_name, special_weapons[ix].upgrade);
		}
	}
	
	/// <summary>
	/// Deletes the shared upgrade keys, so the next load falls back to the field defaults.
	/// </summary>
	public static void ClearRennetixWeapons()
	{
		PlayerPrefs.DeleteKey("player_lifes_cnt");
		PlayerPrefs.DeleteKey("wu");
		PlayerPrefs.DeleteKey("wu_2");
		PlayerPrefs.DeleteKey("wu_3");
		PlayerPrefs.DeleteKey("wu_turret");
		PlayerPrefs.DeleteKey("wu_side_planes");

		PlayerPrefs.DeleteKey("wu_lighting");
		PlayerPrefs.DeleteKey("wu_rockets");
		PlayerPrefs.DeleteKey("wu_shield");
		PlayerPrefs.DeleteKey("wu_timewarp");
	}
	
	
	/// <summary>
	/// Restores a checkpoint. Health is at least 1, so a save never restarts a dead aircraft.
	/// </summary>
	public virtual void OnLoadCheckpoint()
	{
		health = Mathf.Max(1.0f, PlayerPrefs.GetFloat("player_health" + globals.GetGMSufix(), 100.0f));
		//загружаем уровень ружей и монеты
		OnLoadRennetixWeaponsCoins();

		// Without a saved camera z, only health and upgrades return and the level runs from its
		// start.
		if(PlayerPrefs.HasKey("camera_pos_z" + globals.GetGMSufix()))
		{
			float		z_cam = PlayerPrefs.GetFloat("camera_pos_z" + globals.GetGMSufix());
			Vector3 	cam_pos = m_cam_transform.position;
			cam_pos.z = z_cam;
			m_cam_transform.position = cam_pos;

			BonusManager.s_instance.OnLoadCheckPoint();
			globals.LoadStats();
			camera_movement.s_instance.SeekTriggers(false);
		}
	}
	
	/// <summary>
	/// Records the level and difficulty for this game mode and drops any mid-level camera z, so the
	/// level restarts from its beginning.
	/// </summary>
	public virtual void OnSaveStartCheckpoint()
	{
		print("SaveStartCheckPoint()");
		PlayerPrefs.SetInt("level_ix" + globals.GetGMSufix(), s_level_ix);
		PlayerPrefs.SetInt("difficulty" + globals.GetGMSufix(), globals.s_difficulty);
		
		PlayerPrefs.DeleteKey("camera_pos_z" + globals.GetGMSufix());
	}
	
	/// <summary>
	/// With globals.s_chinese_version set, text ids below 5 are not shown.
	/// </summary>
	public virtual void ShowInfoText(TextID _text_id)
	{
		// Compares the raw enum value, so this depends on the order of TextID.
		if(globals.s_chinese_version && (int)_text_id < 5)
			return;
		
		ShowInfoText(TextsLibrary.s_texts[(int)_text_id], false, null);
	}
	
	public virtual void ShowInfoText(string _info_text, bool _check_point, Texture _icon)
	{
		StartCoroutine(ShowInfoText(_info_text, _check_point, _icon, 2));
	}

	/// <summary>
	/// Shows a banner: fades in over 0.25 s, holds for _show_time seconds and fades out over 0.5 s.
	/// The text goes to full alpha, the panel to 0.3 and the icon to 0.5. It does nothing if any of
	/// the three GUI objects is missing.
	/// </summary>
	public virtual IEnumerator ShowInfoText(string _info_text, bool _check_point, Texture _icon, float _show_time)
	{
		if(!gui_info_text || !gui_info_texture || !gui_info_icon)
			yield break;
		
		gui_info_text.text = _info_text;
		gui_info_text.gameObject.active = true;
		gui_info_texture.gameObject.active = true;
		
		float	alpha_timer = 0.25f;
		float 	alpha = 0;
		if(_icon)
		{
			gui_info_icon.texture = _icon;
			gui_info_icon.gameObject.active = true;
		}
		
		// Checkpoint messages use a blue-green panel, and other messages a dark red one.
		gui_info_texture.color = _check_point ? new Color(0, 0.46875f, 0.4453125f, 1.0f) : new Color(0.26f, 0, 0, 1.0f);
		
		
		while(alpha_timer > 0)
		{
			// alpha = 1 - 4 * timer: with 0.125 s left, alpha is 0.5.
			alpha = 1.0f - alpha_timer * 4.0f;
			gui_info_text.material.color = new Color(gui_info_text.material.color.r, gui_info_text.material.color.g, gui_info_text.material.color.b, alpha);
			
			gui_info_texture.color = new Color(gui_info_texture.color.r, gui_info_texture.color.g, gui_info_texture.color.b, 0.3f * alpha);
			gui_info_icon.color = new Color(gui_info_icon.color.r, gui_info_icon.color.g, gui_info_icon.color.b, 0.5f * alpha);
			alpha_timer -= Time.deltaTime;
			yield return null;
		}

		alpha = 1.0f;
		gui_info_text.material.color = new Color(gui_info_text.material.color.r, gui_info_text.material.color.g, gui_info_text.material.color.b, alpha);
		
		gui_info_texture.color = new Color(gui_info_texture.color.r, gui_info_texture.color.g, gui_info_texture.color.b, 0.3f);
		gui_info_icon.color = new Color(gui_info_icon.color.r, gui_info_icon.color.g, gui_info_icon.color.b, 0.5f);
		
		// The hold uses scaled time, so the banner stays up while the game is paused.
		yield return new WaitForSeconds(_show_time);
		
		alpha_timer = 0.5f;
		
		while(alpha_timer > 0)
		{
			// alpha = 2 * timer: 0.25 s into the fade-out, alpha is 0.5.
			alpha = alpha_timer * 2.0f;
			gui_info_text.material.color = new Color(gui_info_text.material.color.r, gui_info_text.material.color.g, gui_info_text.material.color.b, alpha);
			
			gui_info_texture.color = new Color(gui_info_texture.color.r, gui_info_texture.color.g, gui_info_texture.color.b, 0.3f * alpha);
			gui_info_icon.color = new Color(gui_info_icon.color.r, gui_info_icon.color.g, gui_info_icon.color.b, 0.5f * alpha);
			alpha_timer -= Time.deltaTime;
			yield return null;
		}
		
		// Hides all three objects. A banner started during the hold of an earlier one is hidden
		// when the earlier one finishes.
		gui_info_texture.gameObject.active = false;
		gui_info_text.gameObject.active = false;
		gui_info_icon.gameObject.active = false;
	}
	
	public virtual void OnEnableControls()
	{
		m_controls_enabled = true;
	}
	
	public virtual void OnDisableControls()
	{
		m_controls_enabled = false;
	}

	/// <summary>
	/// Applies a shop purchase by slot code. Codes 1 to 5 set weapon levels, 6 sets lives, and 7 to
	/// 10 set special-weapon levels. Codes 1 to 5 only store the value, and the active weapons stay
	/// unchanged until OnWeaponUpgrade runs.
	/// </summary>
	public virtual void UpdateWeaponsFromShop(int _weapon_slot, int _weapon_upgrade)
	{

		switch(_weapon_slot)
		{
		case 1:
			weapon_upgrade = _weapon_upgrade;
			break;
			
		case 2:
			weapon_upgrade_2 = _weapon_upgrade;
			break;
			
		case 3:
			weapon_upgrade_3 = _weapon_upgrade;
			break;
			
		case 4:
			weapon_upgrade_turret = _weapon_upgrade;
			break;

		case 5:
			weapon_upgrade_side_planes = _weapon_upgrade;
			break;

		case 6:
			// Lives equal the bought level plus one, capped: level 3 gives 4 lives.
			lifes_cnt = Mathf.Min(_weapon_upgrade + 1, s_max_lifes_cnt);
			
			UpdateLivesCnt();
			break;
			
		case 7:
			special_weapons[(int)eSpecialWeaponType.SW_TIMEWARP].upgrade = _weapon_upgrade;
			break;
			
		case 8:
			special_weapons[(int)eSpecialWeaponType.SW_SHIELD].upgrade = _weapon_upgrade;
			break;
			
		case 9:
			special_weapons[(int)eSpecialWeaponType.SW_LIGHTING].upgrade = _weapon_upgrade;
			break;
			
		case 10:
			special_weapons[(int)eSpecialWeaponType.SW_ROCKETS].upgrade = _weapon_upgrade;
			break;
		default:
			break;
		}

		UpdateSpecialWeaponTextures();

		UpdateScoreAndCoins();
}
	
	/// <summary>
	/// Hides every special weapon's GUI first, then shows only the slotted ones, so weapons that
	/// lost their slot disappear. The mesh rebuild waits for the next Update.
	/// </summary>
	public virtual void UpdateSpecialWeaponTextures()
	{
		for(int ix = 0; ix < special_weapons.Length; ix++)
		{
			if(special_weapons[ix])
				special_weapons[ix].HideGui();
		}
		
		for(int ix = 0; ix < special_weapons_slots.Length; ix++)
		{
			if(special_weapons_slots[ix])
				special_weapons_slots[ix].UpdateGui();
		}
		
		m_gui_need_update = true;
	}
	
	/// <summary>
	/// Places the four special-weapon buttons on a grid of columns 0 to 5 and rows counted from the
	/// bottom, according to the layout setting. Layouts other than the six listed move nothing.
	/// </summary>
	public virtual void RecalcAllSpecialWeaponTextures(eButtonLayout _button_layout)
	{
		if(_button_layout == eButtonLayout.BL_MID)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 0, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 0, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 5, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 5, 0);
		}
		else if(_button_layout == eButtonLayout.BL_LEFT)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 0, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 0, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 0, 3);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 0, 2);
		}
		else if(_button_layout == eButtonLayout.BL_LEFT_DOWN)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 0, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 0, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 2, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 1, 0);
		}
		else if(_button_layout == eButtonLayout.BL_RIGHT)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 5, 2);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 5, 3);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 5, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 5, 0);
		}
		else if(_button_layout == eButtonLayout.BL_RIGHT_DOWN)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 4, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 3, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 5, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 5, 0);
		}
		else if(_button_layout == eButtonLayout.BL_LANDSCAPE)
		{
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_SHIELD, 0, 0);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_LIGHTING, 0, 1);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_TIMEWARP, 0, 3);
			RecalcSpecialWeaponTexturePos(_button_layout, eSpecialWeaponType.SW_ROCKETS, 0, 2);
			
		}
			
		m_gui_need_update = true;
	}
	
	public virtual void RecalcSpecialWeaponTexturePos(eButtonLayout _button_layout, eSpecialWeaponType _weapon_type, int x_pos, int y_pos)
	{
		// With the bomb button shown, buttons in column 0, or in column 5 outside BL_MID, move up
		// one row to make room for it.
		if(gui_settings.s_bomb_btn_visible && !globals.s_sony_xperia)
		{
			//отступаем для кнопи бомба
			if(x_pos == 0 || x_pos == 5 && _button_layout != eButtonLayout.BL_MID)
				y_pos++;
		}

		gui_bomb_btn.Visible = gui_settings.s_bomb_btn_visible && !globals.s_sony_xperia;

		// Updates every registered weapon whose weapon_slot equals the value passed as
		// _weapon_type.
		for(int ix = 0; ix < special_weapons.Length; ix++)
		{
			if(special_weapons[ix] && special_weapons[ix].weapon_slot == _weapon_type)
			{
				// Landscape with the landscape layout, or any standalone landscape build, uses a
				// fixed vertical column at the right instead of the grid.
				if(PlatformUtils.IsLandscape() && (_button_layout == eButtonLayout.BL_LANDSCAPE || PlatformUtils.IsStandalone()))
				{
					// The weapon type becomes a button position, with positions 2 and 3 swapped.
					// On devices other than standalone the order is then reversed (3 - position).
					int				button_pos = (int)_weapon_type;
					if(button_pos == 2)
						button_pos = 3;
					else if(button_pos == 3)
						button_pos = 2;
						
					if(!PlatformUtils.IsStandalone())
						button_pos = 3 - button_pos;

					// Position 0 sits at x 768 - 55s - shift and y 355s; position 3 sits at x 768
					// - 145s - shift and y 55s. The column curves because of the 10 * p² term.
					special_weapons[ix].gui_quad_icon.Location = new Vector2(GUIMy.s_wide_scale * (-55 - 10 * button_pos*button_pos)
						+ 768 - m_gui_shift_x,
											 GUIMy.s_wide_scale * (55 + 100 * (3 - button_pos)));
					special_weapons[ix].gui_quad_counter.Location = special_weapons[ix].gui_quad_icon.Location + new Vector2(GUIMy.s_wide_scale * -39, GUIMy.s_wide_scale * 39);
					
					special_weapons[ix].gui_quad_icon.Scale = new Vector2(GUIMy.s_wide_scale, GUIMy.s_wide_scale);
					special_weapons[ix].gui_quad_counter.Scale = new Vector2(GUIMy.s_wide_scale, GUIMy.s_wide_scale);
					
					// When this button sits in an edge column on row 1, the bomb button goes one
					// grid step (110) beyond it on y, using the portrait grid formula.
					if(x_pos == 0 || x_pos == 5 && _button_layout != eButtonLayout.BL_MID)
						if(y_pos == 1)
							gui_bomb_btn.Location = new Vector2(x_pos <= 2 ? 55 + 110 * x_pos + m_gui_shift_x : 713 - 110 * (5 - x_pos) - m_gui_shift_x,
													969 - 110 * y_pos) + new Vector2(0, 110);
				}
				else
				{
					// Grid cell to HUD units: columns 0 to 2 count from the left (55 + 110x),
					// columns 3 to 5 from the right (713 - 110(5 - x)), and rows count down from
					// 969. Column 5, row 0 lands at (713 - shift, 969).
					special_weapons[ix].gui_quad_icon.Location = new Vector2(x_pos <= 2 ? 55 + 110 * x_pos + m_gui_shift_x : 713 - 110 * (5 - x_pos) - m_gui_shift_x,
														969 - 110 * y_pos);
					// The counter sits to the left for left-side buttons and to the right for
					// right-side buttons.
					special_weapons[ix].gui_quad_counter.Location = special_weapons[ix].gui_quad_icon.Location + new Vector2(x_pos <= 2 ? -43 : 37, 39);
					
					if(x_pos == 0 || x_pos == 5 && _button_layout != eButtonLayout.BL_MID)
						if(y_pos == 1)
							gui_bomb_btn.Location = special_weapons[ix].gui_quad_icon.Location + new Vector2(0, 110);
				}
				
				if(special_weapons[ix].gui_quad_active_icon)
				{
					special_weapons[ix].gui_quad_active_icon.Location = special_weapons[ix].gui_quad_icon.Location;
					special_weapons[ix].gui_quad_active_icon.Scale = special_weapons[ix].gui_quad_icon.Scale;
				}
				
				if(special_weapons[ix].gui_quad_xperia_icon)
					special_weapons[ix].gui_quad_xperia_icon.Location = special_weapons[ix].gui_quad_icon.Location + new Vector2(-35, -10);
			}
		}
	}
	
	/// <summary>
	/// Makes the active weapon sets match the upgrade levels. Primary guns fire only while
	/// PlayerSpecialWeapon.IsCannonEnabled is true. The third set and the turret turn off at -1.
	/// Side planes are shown or hidden, and the slotted weapons are told when side planes are
	/// present.
	/// </summary>
	public virtual void OnWeaponUpgrade()
	{
		
		// With the cannon disabled, every primary gun is stopped but the active one is still
		// chosen, so re-enabling later needs only a call to this method.
		if(!PlayerSpecialWeapon.IsCannonEnabled())
		{
			for(int ix = 0; ix < weapons_list.Length; ix++)
				weapons_list[ix].EnableShooting(false);

			if(weapon_upgrade != -1 && weapon_upgrade < weapons_list.Length)
				active_weapons = weapons_list[weapon_upgrade];
		}
		else
		{
			if(weapon_upgrade != -1 && weapon_upgrade < weapons_list.Length)
			{
				if(active_weapons)
					active_weapons.EnableShooting(false);
				
				active_weapons = weapons_list[weapon_upgrade];
				
				active_weapons.EnableShooting(true);
			}
		}
		
		// The second set is only selected, never switched on here: bombs fire from Update on
		// demand.
		if(weapon_upgrade_2 != -1 && weapon_upgrade_2 < weapons_2_list.Length)
		{
			active_weapons_2 = weapons_2_list[weapon_upgrade_2];
		}
		
		// The level is checked only against the list length from above, so it must not be below
		// -1.
		if(weapon_upgrade_3 != -1)
		{
			if(weapon_upgrade_3 < weapons_3_list.Length)
			{
				if(active_weapons_3)
					active_weapons_3.EnableShooting(false);
				
				active_weapons_3 = weapons_3_list[weapon_upgrade_3];
				
				active_weapons_3.EnableShooting(true);
			}
		}
		else
		{
			if(active_weapons_3)
				active_weapons_3.EnableShooting(false);
			
			active_weapons_3 = null;
		}
		
		// SetActiveRecursively also switches every child of the turret.
		if(turret_player)
			turret_player.SetActiveRecursively(weapon_upgrade_turret != -1);
			
		if(side_plane_left)
		{
			side_plane_left.gameObject.SetActiveRecursively(weapon_upgrade_side_planes != -1);
			if(weapon_upgrade_side_planes != -1)
				side_plane_left.OnActivate();
		}

		if(side_plane_right)
		{
			side_plane_right.gameObject.SetActiveRecursively(weapon_upgrade_side_planes != -1);
			if(weapon_upgrade_side_planes != -1)
				side_plane_right.OnActivate();
		}
		
		//сообщаем бомбам что open side planes
		if(weapon_upgrade_side_planes != -1)
		{
			// Only slots whose weapon is currently active get the notice.
			for(int ix = 0; ix < special_weapons_slots.Length; ix++)
			{
				if(special_weapons_slots[ix] && special_weapons_slots[ix].IsWeaponActive())
					special_weapons_slots[ix].SidePlanesActivated();
			}
		}
		
	}
	
	/// <summary>
	/// Revives after a purchase: restores 10 or 2 lives by item, puts the rigidbody back under
	/// script control, and resets health. It then starts the 3-second invulnerable respawn and
	/// resumes time and sound.
	/// </summary>
	public virtual void OnRennetixBoughtLife(string _item_id)
	{
		// Any item id other than BIT_LIFE_10 counts as the single-life purchase.
		if(_item_id == BillingSystem.BIT_LIFE_10)
		{
			lifes_cnt = 10;
			BillingSystem.SaveItemAndAddCoins(BillingSystem.BIT_LIFE_10);
		}
		else
		{
			lifes_cnt = 2;
			BillingSystem.SaveItemAndAddCoins(BillingSystem.BIT_LIFE_1);
		}
		PlayerPrefs.SetInt("player_lifes_cnt" + globals.GetGMSufix(), lifes_cnt);
		
		// Undoes the physics fall set up in OnDamage, so the aircraft follows script positions
		// again.
		rigidbody.isKinematic = true;
		rigidbody.useGravity = false;
		rigidbody.interpolation = RigidbodyInterpolation.None;

		alive = true;
		death_timer = 0;
		
		if (particle_explosion)
			particle_explosion.particleEmitter.emit = false;
			
		m_inside_material_change = false;
		UpdateLivesCnt();
		UpdateScoreAndCoins();
		SetFullHealth();
	
		// The respawn coroutine also moves the aircraft back to the camera's z.
		StartCoroutine(ProcessAfterDeath());
		
		Time.timeScale = 1.0f;
		s_paused = false;
		
		//звук возобновляем
		gui_settings.ApplySoundVolume();
	}
	
	/// <summary>
	/// Pauses and shows the game-over screen with its purchase offer. OnRennetixBoughtLife is the
	/// path back into play.
	/// </summary>
	public virtual void OnRennetixGameOver()
	{
		Time.timeScale = 0.0f;
		s_paused = true;

		gui_game_over.s_instance.StartRennetixBilling();
		gui_game_over.s_instance.gameObject.active = true;
	}
	
	/// <summary>
	/// Final game over for arcade mode: clears the checkpoint and saved upgrades, saves overall
	/// stats, records the high score with the completed percentage, and posts the flight time.
	/// </summary>
	public virtual void OnGameOver()
	{
		gui_main_menu.s_game_over = true;
		
		Time.timeScale = 0.0f;
		s_paused = true;
		
		globals.ClearCheckpointAfterGameOver(eGameMode.GM_ARCADE);
		ClearRennetixWeapons();
		globals.SaveStatsOverall();

		// Integer percentage: mission index 3 gives 30.
		s_last_completed_percentage = 100 * globals.s_mission_ix / 10;
		gui_main_menu.SaveNewHighScore(s_player_score, s_last_completed_percentage, globals.s_difficulty);

		gui_game_over.s_instance.gameObject.active = true;
		
		// Seconds flown are camera z travel divided by the scroll speed, and 0 when the speed is
		// 0.1 or less.
		int				elapsed_sec = (int)(camera_movement.s_speed <= 0.1f ? 0 : (camera_movement.s_camera_pos.z - cam_start_position.z) / camera_movement.s_speed);
		BillingSystem.PostGameStats("GameOver", elapsed_sec);
	}
	
	/// <summary>
	/// Ends the level after 1 s of scaled time, unless the player died during that wait. It posts
	/// the bomb count and, when enemies spawned, the special-weapon kill percentages, then shows
	/// the victory screen.
	/// </summary>
	public virtual IEnumerator OnLevelWin()
	{
		yield return new WaitForSeconds(1.0f);
		
		// A death during the wait cancels the win, so the game-over path takes over.
		if(!alive)
			yield break;
		
		m_mission_completed = true;
		
		Time.timeScale = 1.0f;
		
		
		BillingSystem.PostGameStats("MissionBombCount", m_dropped_bombs_cnt);
		// Skipped when nothing spawned, to avoid dividing by zero. The percentages use integer
		// division.
		if(globals.s_spawned_enemies_count != 0)
		{
			if(globals.s_stats_killing_weapon[(int)eStatsWeaponType.SWT_SPHERE] > 0)
				BillingSystem.PostGameStats("MissionKilledFireballPercent", 100 * globals.s_stats_killing_weapon[(int)eStatsWeaponType.SWT_SPHERE] / globals.s_spawned_enemies_count);
			if(globals.s_stats_killing_weapon[(int)eStatsWeaponType.SWT_SPECIAL_HOMING] > 0)
				BillingSystem.PostGameStats("MissionKilledFlamePercent", 100 * globals.s_stats_killing_weapon[(int)eStatsWeaponType.SWT_SPECIAL_HOMING] / globals.s_spawned_enemies_count);
		}
		
		gui_victory.s_instance.gameObject.active = true;
		gui_victory.s_instance.gameObject.SendMessage("OnGuiVictory");
	}
	
	public virtual Vector3 GetRelPos()
	{
		return m_rel_pos;
	}

	/// <summary>
	/// Draws the missing part of health as a bar whose width grows as health drops and stays
	/// centred on the bar.
	/// </summary>
	public virtual void UpdateHealthBar()
	{
		if(PlatformUtils.IsLandscape())
		{
			// Landscape: width 150s * (1 - health / 100). At health 40 the width is 90s and x is
			// 195s - 45s = 150s, plus the shift.
			gui_health_bar.Location = new Vector2(195 * GUIMy.s_wide_scale -
													75 * (1 - health * 0.01f) * GUIMy.s_wide_scale + m_gui_shift_x, 117 * GUIMy.s_wide_scale);
			gui_health_bar.Width = (int)(75 * 2 * GUIMy.s_wide_scale * (1.0f - health * 0.01f));
		}
		else
		{
			// Portrait with shift 0 and health 50: the half width 129.5 gives width 129 and x 445
			// - 64.75 = 380.25.
			gui_health_bar.Location = new Vector2( 445 - (129.5f - m_gui_shift_x * 0.75f) * (1.0f - health * 0.01f) - m_gui_shift_x * 0.5f, 76);
			gui_health_bar.Width = (int)((129.5f - m_gui_shift_x * 0.75f) * 2 * (1.0f - health * 0.01f));
		}
		
		m_gui_need_update = true;
	}

	/// <summary>
	/// The bomb button fades to 0.3 alpha while reloading and returns to full when _show is false.
	/// </summary>
	public virtual void ShowBombReloadBar(bool _show)
	{
		m_gui_need_update = true;
		gui_bomb_btn.Alpha = _show ? 0.3f : 1.0f;
	}
	
	/// <summary>
	/// Sizes the reload bar from the second weapon set, so active_weapons_2 must be set before any
	/// call.
	/// </summary>
	public virtual void UpdateBombReloadBar()
	{
		// Reload timer times fire rate gives the share of reload left, and the bar width follows
		// it.
		float				reload_fill = active_weapons_2.GetBombReloadTimer() * active_weapons_2.cannon_firerate;
		
		if(PlatformUtils.IsLandscape())
		{
			gui_bomb_reload_bar.Location = new Vector2(120 * GUIMy.s_wide_scale -
													36.575f * reload_fill * GUIMy.s_wide_scale + m_gui_shift_x, 253 * GUIMy.s_wide_scale);
			gui_bomb_reload_bar.Scale = new Vector2(1.0f, GUIMy.s_wide_scale * 1.1f);
			gui_bomb_reload_bar.Width = (int)(0.55f * 133 * GUIMy.s_wide_scale * reload_fill);
		}
		else
		{
			gui_bomb_reload_bar.Location = new Vector2(621.5f - (66.5f - m_gui_shift_x * 0.25f) * reload_fill - m_gui_shift_x, 75);
			gui_bomb_reload_bar.Width = (int)((66.5f - m_gui_shift_x * 0.25f) * 2 * reload_fill);
		}

		
		m_gui_need_update = true;
	}
	
	/// <summary>
	/// "d1" prints at least one digit, so 0 shows as "0".
	/// </summary>
	public virtual void UpdateLivesCnt()
	{
		gui_lifes_rennetix.text = lifes_cnt.ToString("d1");
	}
	
	public virtual int GetMaxWeaponUpgrade()
	{
		return weapons_list.Length - 1;
	}

	public virtual void ResyncMusicWithFade(bool _first_resync)
	{
		if(!gui_settings.GetMusic())
			return;
	}
	
	/// <summary>
	/// Pauses the music track if there is one and mutes every sound through the listener.
	/// </summary>
	public static void PauseMusicAndSounds()
	{
		if(gui_settings.GetMusic())
			gui_settings.GetMusic().Pause();
		
		AudioListener.volume = 0;
	}
	
	/// <summary>
	/// Resumes the music if there is one. Sound volume is restored either way.
	/// </summary>
	public static void PlayMusicAndSounds(bool _resync)
	{
		if(gui_settings.GetMusic())
		{
			gui_settings.GetMusic().Play();
			
			gui_settings.ApplySoundVolume();
		}
		else
			gui_settings.ApplySoundVolume();
	}
	
	/// <summary>
	/// Clears the model's local rotation before the plane model's own coroutine starts its position
	/// blend.
	/// </summary>
	public virtual void StartPositionLerp()
	{
		ResetPlaneRotation();
	
		plane_models_list[s_plane_model_ix].StartCoroutine(plane_models_list[s_plane_model_ix].StartPositionLerp());
	}
	
	/// <summary>
	/// Shows the on-screen joystick only in joystick mode (3) without the s_sony_xperia flag, and
	/// resets it. Shadows, including those of active side planes, are shown only above graphic
	/// quality 0.
	/// </summary>
	public virtual void UpdateJoystickGui()
	{
		if(joystick_scr)
		{
			joystick_scr.gameObject.SetActiveRecursively(!globals.s_sony_xperia && s_controlls_type == 3);
			joystick_scr.ResetInternal();
			
			m_gui_need_update = true;

		}
			
		if(plane_shadow)
			plane_shadow.gameObject.active = gui_settings.s_graphic_quality > 0;
		
		if(side_plane_left && side_plane_left.gameObject.active && side_plane_left.shadow)
			side_plane_left.shadow.gameObject.active = gui_settings.s_graphic_quality > 0;

		if(side_plane_right && side_plane_right.gameObject.active && side_plane_right.shadow)
			side_plane_right.shadow.gameObject.active = gui_settings.s_graphic_quality > 0;
	}

	public virtual Transform GetPlaneModelTransform()
	{
		return m_plane_transform;
	}

	public virtual weapons GetActiveWeapons()
	{
		return active_weapons;
	}

	/// <summary>
	/// Only the squared radius changes. s_player_hit_radius keeps its value.
	/// </summary>
	public virtual void OnSetSmallCollider()
	{
		s_player_hit_radius_sq = s_player_hit_radius_small * s_player_hit_radius_small;
	}
	
	public virtual void OnSetNormalCollider()
	{
		s_player_hit_radius_sq = s_player_hit_radius * s_player_hit_radius;
	}
	
	/// <summary>
	/// Runs the coin tutorial once per install: the PlayerPrefs flag blocks repeats, even across
	/// levels. It grants 1250 coins and pauses into the tutorial menu.
	/// </summary>
	public virtual void OnTutorialRennetix()
	{
		// Ignored after death, so the tutorial never opens over the game-over path.
		if(alive && !m_rennetix_tutorial_shown)
		{
			m_rennetix_tutorial_shown = true;
			PlayerPrefs.SetInt("rennetix_tutorial_shown_A", 1);
			
			PlatformUtils.TouchInternalReset();
			InputMy.ClearState();
			
			s_player_coins += 1250;
			UpdateScoreAndCoins();
			
			global::gui_pause_menu.InitTutorialRennetix();
			WorldPause(true);
		}
	}

	/// <summary>
	/// Activates the tutorial trigger and, one frame later, sends it OnTriggerEnterMy, so the
	/// object has a frame to start up first.
	/// </summary>
	public virtual IEnumerator OnTutorialTriggerRennetix(GameObject _trigger_go)
	{
		if(!m_rennetix_tutorial_shown && _trigger_go)
		{
			_trigger_go.SetActiveRecursively(true);
			yield return null;
			_trigger_go.SendMessage("OnTriggerEnterMy");
		}
	}

	/// <summary>
	/// Pauses with the buy-full-game prompt only when the full game is not owned, and posts a stat
	/// each time it is shown.
	/// </summary>
	public virtual void OnTriggerBuyFullVersion()
	{
		if(!BillingSystem.IsBought(BillingSystem.BIT_UNLOCK_FULL_GAME))
		{
			global::gui_pause_menu.s_buy_full_game = true;
			WorldPause(true);
			
			BillingSystem.PostGameStats("ReachedFullGameBilling", 1);
		}
	}

	/// <summary>
	/// Saves a checkpoint through s_instance. At a level end it moves to the next level, records
	/// arcade mission progress and wraps after the last mission. A wrap shows the difficulty
	/// selection and unlocks the next difficulty.
	/// </summary>
	public static void SaveCheckpointStatic(bool _level_end)
	{
		if(_level_end)
		{
			// Moves the level index forward first, so the save below already points at the next
			// level.
			++player_controller.s_level_ix;

			// Missions take two levels each: with first mission level 2 and level index 6, (6 - 2)
			// / 2 = 2. The saved value never goes down.
			if(globals.IsArcade())
			{
				//если это аркада сохраняем у какой миссии был пройден.
				//делаем с шагом 2 mission_unlocked_ix == 0 значит только сграна нажата, миссия не пройдена
				gui_main_menu.s_mission_unlocked_ix = Mathf.Max((s_level_ix - globals.s_first_mission_level_ix)/2, gui_main_menu.s_mission_unlocked_ix);
				
				PlayerPrefs.SetInt("MissionUnlockedIx", gui_main_menu.s_mission_unlocked_ix);
			}

			// Past the last mission the index returns to the first one, which is how a finished
			// campaign loops.
			if(s_level_ix > globals.s_last_mission_level_ix)
				s_level_ix = globals.s_first_mission_level_ix;
		}
		else
		{
			// A mid-level checkpoint is ignored while dead, so a save never records the wreck.
			if(!s_instance.alive)
				return;
			
			s_instance.ShowInfoText(TextsLibrary.s_texts[(int)TextID.TEXT_CHECK_POINT], true, null);
		}
		
		// Written at once, while the rest of the save runs in the coroutine below.
		PlayerPrefs.SetInt("level_ix" + globals.GetGMSufix(), s_level_ix);

		s_instance.StartCoroutine(s_instance.OnSaveCheckpoint(_level_end, false));
		
		// Only a wrap-around reaches here: the campaign is done, so the arcade checkpoint clears
		// and the difficulty selection appears.
		if(_level_end && s_level_ix == globals.s_first_mission_level_ix)
		{
			gui_main_menu.s_show_difficulty_selection = true;
			
			globals.ClearCheckpoint(eGameMode.GM_ARCADE);
			
			// Unlocks one more difficulty, up to 2, and flags the main menu to announce it.
			if(globals.s_unlocked_difficulty < 2)
			{
				globals.s_unlocked_difficulty = Mathf.Min(2, globals.s_unlocked_difficulty + 1);
				PlayerPrefs.SetInt("unlocked_difficulty", globals.s_unlocked_difficulty);
				
				gui_main_menu.s_new_difficulty_unlocked = true;
			}
		}
	}
	
	/// <summary>
	/// Changes the input branch from the next frame on. The joystick GUI follows only after
	/// UpdateJoystickGui.
	/// </summary>
	public static void  SetControllsType(int _controlls_type)
	{
		s_controlls_type = _controlls_type;
	}

	/// <summary>
	/// Changes only the neutral reading. The tilt gains that depend on it change only on the next
	/// SetControllsSensitivity.
	/// </summary>
	public static void  SetControllsZeroPos(float _controlls_zero_pos)
	{
		s_controlls_zero_pos = _controlls_zero_pos;
	}

	/// <summary>
	/// True only during the tutorial step where enemies must be destroyed, which auto-fires rockets
	/// and ends on a timer.
	/// </summary>
	public static bool IsTutorialWaitDestroy()
	{
		return global::gui_pause_menu.s_tutorial_state == TutorialState.TS_WAIT_FOR_DESTROY;
	}
	
	public static bool IsTutorial()
	{
		return global::gui_pause_menu.s_tutorial_state != TutorialState.TS_NONE;
	}
	
	/// <summary>
	/// Converts a setting to tilt gains. A higher input means a lower divisor and so stronger
	/// response: input 0.35 gives 0.35 and gains of about 2.86.
	/// </summary>
	public static void  SetControllsSensitivity(float _controlls_sensitivity)
	{
		// The input is clamped to 0.1 to 0.6, so the divisor stays between 0.1 and 0.6. At input
		// 0.1 with zero -0.5: x gain 1 / 0.6 ≈ 1.67, back gain 1 / min(0.6, 0.5) = 2, forward gain
		// 1 / min(0.6, 0.8) ≈ 1.67.
		s_controlls_sensitivity = 0.7f - Mathf.Clamp(_controlls_sensitivity, 0.1f, 0.6f);
		s_acc_sens_min_y = 1 / Mathf.Min(s_controlls_sensitivity, 1+s_controlls_zero_pos);
		s_acc_sens_max_y = 1 / Mathf.Min(s_controlls_sensitivity, 0.3f-s_controlls_zero_pos);
		s_acc_sens_x = 1 / s_controlls_sensitivity;
	}

	/// <summary>
	/// The single pause switch for the world: timeScale and s_paused always change together.
	/// Pausing shows the menu and saves overall stats. Resuming refreshes the joystick GUI and
	/// takes a fresh mouse baseline.
	/// </summary>
	public static void WorldPause(bool _pause)
	{
		if(_pause)
		{
			Time.timeScale = 0.0f;
			
			if(s_gui_pause_menu)
			{
				s_gui_pause_menu.gameObject.active = true;
				s_gui_pause_menu.gameObject.SendMessage("OnShowPauseMenu");
				globals.SaveStatsOverall();
			}
			
			
			s_paused = true;
			
			// While paused, the screen saver is allowed.
			PlatformUtils.EnableScreenSaver(true);
		}
		else
		{
			Time.timeScale = 1.0f;
			s_paused = false;
			
			if(s_player)
				s_instance.UpdateJoystickGui();
			
			// During play the screen saver is allowed only in tilt mode (1) and blocked in every
			// other mode.
			PlatformUtils.EnableScreenSaver(s_controlls_type != 1);
			
			// A fresh baseline keeps mouse movement made while paused from pushing desktop control
			// into mouse mode on the first frame back.
			s_instance.m_prev_mouse_pos = Input.mousePosition;
		}

	}
}
