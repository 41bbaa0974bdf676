// The build list: one setup per scene, creating the objects, components and inspector values its
// scripts look up, as the scene file would: values and wiring only, with blank placeholder textures
// and one empty skin. Indexes as globals and the screens fix them.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Each mission adds a loading scene and a mission scene to the build list.
	/// </summary>
	public const int MissionCount = 10;
	/// <summary>
	/// One skin is shared by every component that needs one. It is made on first use and kept
	/// across scene setups, since it is static.
	/// </summary>
	static GUISkin s_skin;

	public static List<Action> BuildList()
	{
		// The order fixes the indexes: 0 is splash, 1 main menu, 2 game over and 3 victory.
		// Mission k (counting from 0) has its loading scene at 4 + 2k and itself at 5 + 2k, so the
		// tenth mission is 23. The empty scene is 24 and the finished-game scene 25, 26 scenes in
		// all.
		List<Action> list = new List<Action> { Splash, MainMenu, GameOver, Victory };
		for (int i = 0; i < MissionCount; i++)
		{
			list.Add(Loading);
			list.Add(Mission);
		}
		list.Add(EmptyScene);
		list.Add(FinishedGame);
		return list;
	}

	// --- small helpers: objects, placeholders, inspector values -----------------------------------

	static Texture2D Tex(string name) { return new Texture2D(64, 64) { name = name }; }

	/// <summary>
	/// The parent is set before the position, so pos is relative to the parent.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, Vector3 pos = default(Vector3))
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.parent = parent.transform;
		go.transform.localPosition = pos;
		return go;
	}

	// Adds a script and gives its unset textures, skin and sounds placeholders, as the scene's
	// inspector values would; unset arrays and strings come empty, as the engine's serializer makes them.
	static T Add<T>(GameObject go, Action<T> init = null) where T : Component
	{
		// Only public instance fields still null after AddComponent get a placeholder, so field
		// initializers and value-type fields (which box to non-null) are kept. The type must match
		// exactly, so a Texture2D field stays null.
		T c = go.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			if (f.GetValue(c) != null) continue;
			if (f.FieldType == typeof(Texture)) f.SetValue(c, Tex(f.Name));
			else if (f.FieldType == typeof(GUISkin)) f.SetValue(c, s_skin ? s_skin : (s_skin = new GUISkin { name = "skin" }));
			else if (f.FieldType == typeof(AudioSource)) f.SetValue(c, go.GetComponent<AudioSource>() ?? go.AddComponent<AudioSource>());
			else if (f.FieldType.IsArray && !f.IsNotSerialized) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
			else if (f.FieldType == typeof(string) && !f.IsNotSerialized) f.SetValue(c, "");
		}
		// init runs last, so whatever it assigns replaces the placeholders.
		init?.Invoke(c);
		return c;
	}

	static T Add<T>(string name, Action<T> init = null) where T : Component { return Add(Obj(name), init); }

	static Camera MainCamera(Vector3 pos, Vector3 euler)
	{
		GameObject go = Obj("Main Camera", null, pos);
		// The MainCamera tag is what Camera.main looks up.
		go.tag = "MainCamera";
		go.transform.rotation = Quaternion.Euler(euler);
		return Add<Camera>(go);
	}

	static void Music() { Add<AudioSource>("Music", a => a.loop = true); }

	static ParticleEmitter Emitter(string name, GameObject parent = null)
	{
		// emit is off, so the emitter makes particles only on an explicit Emit call; each particle
		// lives 1 s.
		return Add<ParticleEmitter>(Obj(name, parent), e => { e.emit = false; e.minEnergy = e.maxEnergy = 1f; });
	}

	static explosion Explosion(string name, GameObject parent = null)
	{
		// The particle emitter is a child named after the explosion, for example
		// "explosion_house_particle", and particle_1 holds its GameObject.
		GameObject go = Obj(name, parent);
		ParticleEmitter particle = Emitter(name + "_particle", go);
		particle.minEmission = particle.maxEmission = 30f;
		return Add<explosion>(go, e => { e.particle_1 = particle.gameObject; e.sound_1 = Add<AudioSource>(go); });
	}

	static Texture[] Textures(string name, int count)
	{
		Texture[] list = new Texture[count];
		// Names are numbered from 0, so Textures("enemy", 3) gives enemy_0, enemy_1 and enemy_2.
		for (int i = 0; i < count; i++) list[i] = Tex(name + "_" + i);
		return list;
	}

	// --- the scenes -----------------------------------------------------------------------------

	static void Splash()
	{
		MainCamera(Vector3.zero, Vector3.zero);
		// Two splash entries, each shown for 2 s.
		Add<gui_splash_screen>("Splash", s => s.splash_textures = new[]
		{
			new SplashTextureInfo { splash_texture = Tex("splash_publisher"), show_time = 2f },
			new SplashTextureInfo { splash_texture = Tex("splash_developer"), show_time = 2f }
		});
	}

	static void MainMenu()
	{
		MainCamera(Vector3.zero, Vector3.zero);
		Music();
		Add<Achievements>("Achievements");
		GameObject menu = Obj("MainMenu");
		// Two font entries, keyed by optimal GUI widths of 320 and 640, with button overflow 2 and
		// 4.
		Add<FontSet>(menu, f => f.fonts = new[]
		{
			new FontInfo { description = "small", gui_optimal_size_x = 320, button_overflow = 2 },
			new FontInfo { description = "large", gui_optimal_size_x = 640, button_overflow = 4 }
		});
		Add<gui_main_menu>(menu);
	}

	static void GameOver()
	{
		MainCamera(Vector3.zero, Vector3.zero);
		Music();
		Add<gui_game_over_level>("GameOverScreen");
	}

	static void Victory()
	{
		MainCamera(Vector3.zero, Vector3.zero);
		Music();
		Add<gui_victory_level>("VictoryScreen", v =>
		{
			// Each of the five lists gets eight placeholder textures with its own name prefix.
			v.enemy_textures = Textures("enemy", 8);
			v.enemy_textures_siberia = Textures("enemy_siberia", 8);
			v.enemy_textures_egypt = Textures("enemy_egypt", 8);
			v.enemy_textures_sea = Textures("enemy_sea", 8);
			v.enemy_textures_normandy = Textures("enemy_normandy", 8);
		});
	}

	static void Loading()
	{
		MainCamera(Vector3.zero, Vector3.zero);
		Add<gui_loading_screen>("LoadingScreen");
	}

	static void EmptyScene()
	{
		MainCamera(Vector3.zero, Vector3.zero);
		Add<gui_empty_scene>("EmptyScene");
	}

	static void FinishedGame()
	{
		MainCamera(Vector3.zero, Vector3.zero);
		Music();
		Add<gui_victory_finished_game_level>("FinishedGame", f => f.screen_textures = Textures("finished_slide", 3));
	}

	// One setup for the ten missions: the level's managers, the HUD, the screens and the player.
	static void Mission()
	{
		Music();
		// The two explosions are built before globals' own object, so its init can hand them over.
		Add<globals>("globals", g => { g.explosion_house = Explosion("explosion_house"); g.explosion_factory = Explosion("explosion_factory"); });
		Add<Achievements>("Achievements");
		// The camera sits 100 up and 40 back, pitched 60 degrees down. Its view ray reaches y = 0
		// after 100 / 0.866 ≈ 115.5 units, at z ≈ -40 + 57.7 ≈ 17.7, a little ahead of the origin.
		Camera camera = MainCamera(new Vector3(0, 100, -40), new Vector3(60, 0, 0));
		Add<camera_movement>(camera.gameObject, c => c.speed = 10f);
		Add<ExplosionSetList>("ExplosionSetList", e =>
		{
			// The one set has type EXPLOSION_SET_DEFAULT. That is the type
			// player_controller.explosion_type gets below, so GetExplosionSet finds it instead of
			// returning null.
			e.explosion_sets = new[] { new ExplosionSet { type = eExplosionSetType.EXPLOSION_SET_DEFAULT, explosion_air = Explosion("explosion_air", e.gameObject) } };
			e.hit_particle = Emitter("hit_particle", e.gameObject);
		});
		GameObject quality = Obj("QualityManager");
		Add<RenderSettingsMy>(quality);
		// There is one quality entry, for PC_Mac, and it disables no objects.
		Add<QualityManager>(quality, q => q.quality_list = new[] { new QualityInfo { platform_type = QualityPlatform.PC_Mac, disable_objects = new GameObject[0] } });
		Add<WorldClipper>("WorldClipper");
		// The GUI camera is a child of the manager, and GUIManager.Awake turns it into the
		// orthographic HUD camera.
		Add<GUIManager>("GUIManager", m => m.gui_camera = Add<Camera>(Obj("GuiCamera", m.gameObject)));

		// The HUD: quads in the 768x1024 layout space under the quad manager, and the GUI objects.
		GameObject hud = Obj("HUD");
		// The MeshFilter goes on the HUD object before the quad manager, because
		// GUIQuadMgr.DoMeshUpdate fetches it to hang its mesh on.
		Add<MeshFilter>(hud);
		GUIQuadMgr quads = Add<GUIQuadMgr>(hud);
		// Quads are children of the HUD, so GUIQuadMgr's GetComponentsInChildren finds them; x and
		// y are the centre in HUD units.
		Func<string, float, float, int, int, GUIQuadObj> quad = (name, x, y, w, h) =>
			Add<GUIQuadObj>(Obj(name, hud), q => { q.location = new Vector2(x, y); q.width = w; q.height = h; });
		Func<string, GUIText> text = name => Add<GUIText>(Obj(name, hud));
		// A zero x and y scale makes the GUITexture's size come from its pixel inset alone, here
		// 64 by 64 pixels.
		Func<string, GUITexture> texture = name => Add<GUITexture>(Obj(name, hud), t => { t.texture = Tex(name); t.pixelInset = new Rect(0, 0, 64, 64); t.transform.localScale = new Vector3(0, 0, 1); });

		GameObject pause_menu = Obj("PauseMenu");
		Add<gui_settings>(pause_menu);
		// The level length of 3000 equals the z of the BonusManager below.
		Add<gui_pause_menu>(pause_menu, p => p.level_length = 3000);
		Add<gui_shop>("Shop", s => s.shop_icons = Textures("shop_icon", 8));
		Add<gui_game_over>("GameOver");
		Add<gui_victory>("Victory");
		Add<BonusManager>(Obj("BonusManager", null, new Vector3(0, 0, 3000)), b =>
		{
			// One of each pickup kind and ten of each coin kind.
			b.health_cnt = b.life_cnt = b.weapon_cnt = b.sw_rockets_cnt = b.sw_timewarp_cnt = b.sw_lighting_cnt = b.sw_shield_cnt = 1;
			b.coins_cnt = b.ground_coins_cnt = 10;
		});
		GameObject bonuses = Obj("BonusParticler");
		Add<ParticleEmitter>(bonuses, e => e.emit = false);
		Add<BonusParticler>(bonuses, b =>
		{
			// Sixteen emitters for single pick-ups and sixteen for doubles, all children of the
			// particler.
			b.particle_pick_up = new ParticleEmitter[16];
			b.particle_pick_up_double = new ParticleEmitter[16];
			for (int i = 0; i < 16; i++)
			{
				b.particle_pick_up[i] = Emitter("pick_up_" + i, bonuses);
				b.particle_pick_up_double[i] = Emitter("pick_up_double_" + i, bonuses);
			}
		});

		// The player: collider, plane models, weapon containers, special weapons, wingmen, turret.
		GameObject player = Obj("Player", null, new Vector3(0, 20, 0));
		// The rigidbody is kinematic with no gravity, so scripts move the player and physics only
		// reports contacts.
		Add<SphereCollider>(player, c => c.radius = 6f);
		Add<Rigidbody>(player, r => { r.isKinematic = true; r.useGravity = false; });
		// Builds a child of the player holding one weapons object per upgrade level. Each level
		// has its own bullet emitter firing along +z at speed 200.
		Func<string, int, float, GameObject> weapon_container = (name, levels, firerate) =>
		{
			GameObject container = Obj(name, player);
			for (int i = 0; i < levels; i++)
			{
				GameObject level = Obj(name + "_" + i, container);
				Add<weapons>(level, w =>
				{
					// init runs inside Add before the loop moves on, so i is this level's index.
					// Cannon's eight levels fire at 6 to 13, and Bombs' four at 0.5 to 3.5.
					w.cannon_firerate = firerate + i;
					w.bullet_particle = Emitter(level.name + "_bullets", level);
					w.bullet_particle.localVelocity = new Vector3(0, 0, 200);
				});
			}
			return container;
		};
		GameObject weapons1 = weapon_container("Cannon", 8, 6f);
		GameObject weapons2 = weapon_container("Bombs", 4, 0.5f);
		GameObject weapons3 = weapon_container("AutoRockets", 4, 2f);
		Func<string, PlayerPlaneModel> model = name =>
		{
			GameObject go = Obj(name, player);
			return Add<PlayerPlaneModel>(go, m =>
			{
				m.shadow = Obj(name + "_shadow", go).transform;
				// Each model gets its own renderer material and hit material, so changing one
				// model's materials leaves the others alone.
				m.plane_renderer = Add<Renderer>(go, r => r.sharedMaterial = new Material { name = name });
				m.material_hit = new Material { name = "hit" };
				m.selection_texture = Tex(name + "_selection");
				m.shield = Obj(name + "_shield", go);
			});
		};
		PlayerPlaneModel[] models = { model("plane_0"), model("plane_1"), model("plane_2"), model("plane_3") };
		Func<string, float, float, GUIQuadObj> icon = (name, x, y) => quad(name, x, y, 96, 96);
		// Fills the fields every special weapon has. The slot equals the type, upgrade starts at
		// -1, the icons are 96 by 96 quads and the counter is 32 by 32, all at the HUD origin.
		Func<PlayerSpecialWeapon, eSpecialWeaponType, string, PlayerSpecialWeapon> special = (w, type, state_name) =>
		{
			w.weapon_type = w.weapon_slot = type;
			w.upgrade = -1;
			w.game_state_name = state_name;
			w.gui_quad_icon = icon(state_name + "_icon", 0, 0);
			w.gui_quad_counter = quad(state_name + "_counter", 0, 0, 32, 32);
			// The counter shows only the left tenth of its texture.
			w.gui_quad_counter.uv_rect = new Rect(0, 0, 0.1f, 1);
			w.gui_quad_active_icon = icon(state_name + "_active_icon", 0, 0);
			w.gui_mac_icon = texture(state_name + "_mac_icon");
			w.gui_mac_active_icon = texture(state_name + "_mac_active_icon");
			return w;
		};
		GameObject sw = Obj("SpecialWeapons", player);
		// The array order is timewarp, rockets, lightning, shield.
		PlayerSpecialWeapon[] specials =
		{
			Add<PlayerSpecialWeaponTimewarp>(Obj("Timewarp", sw), w => special(w, eSpecialWeaponType.SW_TIMEWARP, "wu_timewarp")),
			Add<PlayerSpecialWeaponRocketsRennetix>(Obj("Rockets", sw), w =>
			{
				special(w, eSpecialWeaponType.SW_ROCKETS, "wu_rockets");
				// The rockets get their own weapons object, a volumetric blast on the same object
				// and an explosion effect under it.
				w.special_weapon_rockets = Add<weapons>(Obj("SuperRockets", w.gameObject), r => r.bullet_particle = Emitter("rockets", r.gameObject));
				w.explosion_vol_prog = Add<ExplosionVolumetricProgressive>(w.gameObject);
				w.explosion_effect = Explosion("rockets_explosion", w.gameObject);
			}),
			Add<PlayerSpecialWeaponLightning>(Obj("Lightning", sw), w =>
			{
				special(w, eSpecialWeaponType.SW_LIGHTING, "wu_lighting");
				w.special_weapon_lighting = Emitter("lightning_beam", w.gameObject);
			}),
			Add<PlayerSpecialWeaponShield>(Obj("Shield", sw), w => special(w, eSpecialWeaponType.SW_SHIELD, "wu_shield"))
		};
		// A wingman sits 12 units to one side and 10 behind the player. Its one-level gun
		// container is made under the player and then moved under the wingman, so its gun fires at
		// 4.
		Func<string, float, SidePlane> wingman = (name, x) =>
		{
			GameObject go = Obj(name, player, new Vector3(x, 0, -10));
			weapon_container(name + "_guns", 1, 4f).transform.parent = go.transform;
			return Add<SidePlane>(go, s => s.shadow = Obj(name + "_shadow", go).transform);
		};
		GameObject turret = Obj("Turret", player);
		Add<weapons>(turret, w => { w.cannon_firerate = 2f; w.bullet_particle = Emitter("turret_bullets", turret); });
		// The joystick's position is in viewport units, 20% across and 15% up. Its 96-pixel inset
		// is centred on that point, so Joystick_2 measures a radius of 48 pixels.
		GameObject joystick = Obj("Joystick", hud, new Vector3(0.2f, 0.15f, 0));
		Add<GUITexture>(joystick, t => { t.pixelInset = new Rect(-48, -48, 96, 96); t.transform.localScale = new Vector3(0, 0, 1); });

		Add<player_controller>(player, p =>
		{
			// HUD rects are given as centre and size in the 768x1024 space. The health bar spans x
			// 120 to 270, and the two bomb reload bars overlap exactly at 585 to 735.
			p.gui_health_bar = quad("health_bar", 195, 60, 150, 20);
			p.gui_bomb_reload_bar = quad("bomb_reload_bar", 660, 60, 150, 20);
			p.gui_bomb_reload_bar_dark = quad("bomb_reload_bar_dark", 660, 60, 150, 20);
			// The 96-unit bomb button centred at (713, 969) reaches x 761 and y 1017, just inside
			// the bottom-right corner.
			p.gui_bomb_btn = icon("bomb_btn", 713, 969);
			// The five backgrounds are centred at 64, 224, 384, 544 and 704 with widths 128, 192,
			// 128, 192 and 128. They tile the top strip from x 0 to 768 without gaps or overlap.
			p.gui_background_1 = quad("background_1", 64, 40, 128, 80);
			p.gui_background_2 = quad("background_2", 224, 40, 192, 80);
			p.gui_background_3 = quad("background_3", 384, 40, 128, 80);
			p.gui_background_4 = quad("background_4", 544, 40, 192, 80);
			p.gui_background_5 = quad("background_5", 704, 40, 128, 80);
			p.gui_lifes = quad("lifes", 700, 120, 64, 32);
			p.gui_background_wide_left = texture("background_wide_left");
			p.gui_background_wide_right = texture("background_wide_right");
			p.gui_cursor = texture("cursor");
			p.gui_sw_selection_bg = texture("sw_selection_bg");
			p.gui_info_texture = texture("info_texture");
			p.gui_info_icon = texture("info_icon");
			p.gui_pause_texture = texture("pause_texture");
			p.gui_score = text("score");
			p.gui_coins = text("coins");
			p.gui_lifes_rennetix = text("lifes");
			p.gui_fps = text("fps");
			p.gui_info_text = text("info_text");
			p.gui_pause_menu = pause_menu;
			// gui_manager is the HUD quad manager that draws every quad made above.
			p.gui_manager = quads;
			p.explosion_type = eExplosionSetType.EXPLOSION_SET_DEFAULT;
			p.particle_explosion = Emitter("player_explosion", player).gameObject;
			p.plane_models_list = models;
			p.player_weapons1 = weapons1;
			p.player_weapons2 = weapons2;
			p.player_weapons3 = weapons3;
			p.special_weapons_list = specials;
			p.side_plane_left = wingman("Wingman_left", -12);
			p.side_plane_right = wingman("Wingman_right", 12);
			p.turret_player = turret;
			// The joystick script is added inside the player's init, after the joystick's
			// GUITexture.
			p.joystick_scr = Add<Joystick_2>(joystick);
		});
	}
}
