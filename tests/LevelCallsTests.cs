// The calls level objects make, on a mission as the host starts it; and
// the layout, finger and key rules of PlatformUtils and InputMy.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a level with StartAt, steps it with Frames or Driver, then reads the static
/// state kept by globals, Achievements, PlatformUtils, AdsUtils and the GUI item list. Several
/// tests set such statics back at their end so that later tests do not inherit them.
/// </summary>
public class LevelCallsTests : TestScene
{
	// A mission started straight from its scene flies at once.
	static player_controller Mission(int level = 5)
	{
		// player_controller.s_instance is read after StartAt, so it refers to the player of the
		// level just started. Level 5 is the default mission.
		StartAt(level);
		return player_controller.s_instance;
	}

	static string L(string text) { return TextsLibrary.LocalizeText(text); }
	/// <summary>
	/// When several items carry the same text, the last one drawn is returned.
	/// </summary>
	static GuiItem Item(string text) { return Engine.GuiItems.FindLast(i => i.Text == text); }
	/// <summary>
	/// Returns null when no item has a style ending in _focused, that is, when nothing holds the
	/// keyboard focus.
	/// </summary>
	static string Focused() { return Engine.GuiItems.Find(i => i.Style != null && i.Style.EndsWith("_focused"))?.Text; }
	/// <summary>
	/// Null stands for no message. The text is only read while its game object is active, so a
	/// hidden old text is never returned.
	/// </summary>
	static string Info() { return player_controller.s_instance.gui_info_text.gameObject.active ? player_controller.s_instance.gui_info_text.text : null; }

	[Fact]
	public void AnAchievementCompletesInFlightAndShowsItsName()
	{
		Mission();
		// Level 5 yields these three level achievements in this order. Only the first
		// s_level_achs_count entries of the array are current, so Take cuts off the rest.
		Assert.Equal(new[] { "cleaner_5", "sw_fireball_5", "bombarder_5" }, Achievements.s_level_achs.Take(Achievements.s_level_achs_count).Select(a => a.identifier));
		// Twenty-nine building kills are one short: after ten frames no info text shows, and the
		// thirtieth kill below completes Bombarder.
		for (int i = 0; i < 29; i++) globals.StatsEnemyKilled(eEnemyType.ET_BUILDING);
		Frames(10);
		Assert.Null(Info());
		globals.StatsEnemyKilled(eEnemyType.ET_BUILDING);
		Frames(10);
		// The completed achievement shows its localized name in the info text and is saved as 1
		// under "ach" plus its identifier.
		Assert.Equal(L("Bombarder"), Info());
		Assert.Equal(1, PlayerPrefs.GetInt("achbombarder_5"));
	}

	[Fact]
	public void SavedAchievementsLeaveTheLevelListAndTheDebugCallsCompleteOrClearAll()
	{
		// A saved cleaner_1 counts as done before the level starts, so level 7 lists only the two
		// _1 achievements still open.
		PlayerPrefs.SetInt("achcleaner_1", 1);
		Mission(7);
		Assert.Equal(new[] { "sw_flame_1", "bombarder_1" }, Achievements.s_level_achs.Take(Achievements.s_level_achs_count).Select(a => a.identifier));
		AchievementMy fireball = Achievements.s_achievements.First(a => a.identifier == "sw_fireball_2");
		// The fireball achievement of mission 2 is checked against the current mission index, so
		// that index is set to 2 first.
		globals.s_mission_ix = 2;
		// With nothing spawned, the check fails.
		Assert.False(Achievements.CheckAchievement(fireball, true));
		// Eight sphere kills out of ten spawned enemies meet the condition. The check right after
		// returns false because the achievement is already done, so completion is reported once.
		globals.s_spawned_enemies_count = 10;
		globals.s_stats_killing_weapon[(int)eStatsWeaponType.SWT_SPHERE] = 8;
		Assert.True(Achievements.CheckAchievement(fireball, true));
		Assert.False(Achievements.CheckAchievement(fireball, true));
		// Zeroed again so the spawn count does not carry into later checks.
		globals.s_spawned_enemies_count = 0;

		// Without s_debug, CompleteAllAchievements changes nothing. The two done entries are the
		// loaded cleaner_1 and the fireball just completed.
		Achievements.CompleteAllAchievements();
		Assert.Equal(2, Achievements.s_achievements.Count(a => a.done));
		globals.s_debug = true;
		Achievements.CompleteAllAchievements();
		// The result is stored before clearing so that s_debug is switched off again even when the
		// assert fails.
		bool all_saved = Achievements.s_achievements.All(a => a.done && PlayerPrefs.GetInt("ach" + a.identifier) == 1);
		Achievements.ClearAllAchievements();
		globals.s_debug = false;
		Assert.True(all_saved);
		// ClearAllAchievements also deletes the saved keys, so reloading finds none done and no
		// key left.
		Achievements.LoadAchievements();
		Assert.DoesNotContain(Achievements.s_achievements, a => a.done || PlayerPrefs.HasKey("ach" + a.identifier));

		// Switched off, a first instance builds no table and its Start has nothing to localize.
		globals.s_use_achievements = false;
		// Nulling both statics makes the new component behave as the first instance.
		Achievements.s_achievements = null;
		Achievements.s_instance = null;
		new GameObject("no achievements").AddComponent<Achievements>().Start();
		Assert.Null(Achievements.s_achievements);
	}

	[Fact]
	public void KillsCountByCategoryAndWeaponAndStatsRoundTripPerGameMode()
	{
		Mission();
		// Kills count against s_weapon_type while it is set. It goes back to SWT_NONE before the
		// asserts.
		globals.s_weapon_type = eStatsWeaponType.SWT_FLAME;
		globals.StatsEnemyKilled(eEnemyType.ET_TURRET);
		globals.StatsEnemyKilled(eEnemyType.ET_FORMATION);
		globals.StatsEnemyKilled(eEnemyType.ET_TENT);
		globals.s_weapon_type = eStatsWeaponType.SWT_NONE;
		// After one turret, one formation and one tent kill, slots 27 to 29 read 1, 1 and 2. The
		// flame tally holds two of the three kills.
		Assert.Equal(new[] { 1, 1, 2 }, new[] { 27, 28, 29 }.Select(i => globals.s_stats_killed[i]));
		Assert.Equal(2, globals.s_stats_killing_weapon[(int)eStatsWeaponType.SWT_FLAME]);
		Assert.Equal(1, globals.s_stats_killed[(int)eEnemyType.ET_TENT]);
		globals.StatsEnemySpawned(eEnemyType.ET_TURRET);
		// In the default game mode the kill percentage is 0 here, even with a spawn recorded.
		Assert.Equal(0, globals.GetKillPercentage());

		globals.s_game_mode = 1;
		globals.StatsEnemySpawned(eEnemyType.ET_TURRET);
		globals.StatsEnemySpawned(eEnemyType.ET_TURRET);
		globals.StatsEnemySpawned(eEnemyType.ET_TURRET);
		globals.s_destroyed_enemies_count = 2;
		// In mode 1, three spawns and two destroyed give 2 * 100 / 3 = 66.67, which integer
		// arithmetic cuts to 66.
		Assert.Equal(66, globals.GetKillPercentage());
		globals.SaveStats();
		// The formation and tent entries of s_stats_enemy_type are set between the reset and
		// LoadStats. With them, the load brings slots 27 to 29 back to 1, 1 and 2 and the spawn
		// count back to 3.
		globals.InitStatsArrays();
		globals.s_stats_enemy_type[(int)eEnemyType.ET_FORMATION] = 1;
		globals.s_stats_enemy_type[(int)eEnemyType.ET_TENT] = 2;
		globals.LoadStats();
		Assert.Equal(new[] { 1, 1, 2 }, new[] { 27, 28, 29 }.Select(i => globals.s_stats_killed[i]));
		Assert.Equal(3, globals.s_spawned_enemies_count);
		Assert.Equal(4, PlayerPrefs.GetInt("sts1_surv"));
		// The next survival mission counts its own spawns, as it does its kills.
		Mission(7);
		globals.StatsEnemySpawned(eEnemyType.ET_TURRET);
		globals.s_destroyed_enemies_count = 1;
		// One spawn and one kill in the new mission give 100, not a share of the three earlier
		// spawns.
		Assert.Equal(100, globals.GetKillPercentage());

		globals.s_difficulty = 4;
		// Difficulty 4 in mode 1 maps to this score ID for index 2 and to online total score ID 4.
		Assert.Equal("mission_score_high_surv_medium2", globals.GetScoreID(2));
		Assert.Equal(4, globals.GetOnlineTotalScoreID());
		Assert.Equal("中等", globals.GetGameModeAndDifficultyText());
		// The flag is switched off for this one call and restored at once, so the other text is
		// read without leaving the flag changed.
		globals.s_rennetix_version = false;
		string text = globals.GetGameModeAndDifficultyText();
		globals.s_rennetix_version = true;
		// Mode and difficulty are reset before the assert so a failing assert cannot leave them
		// set for other tests.
		globals.s_game_mode = globals.s_difficulty = 0;
		Assert.Equal("Survival - Medium+1", text);
	}

	[Fact]
	public void TheEnemyRegistryGivesTheNearestGroundUnitAndRotatesThroughAll()
	{
		Mission();
		globals g = globals.s_instance;
		Transform sender = new GameObject("gun").transform;
		GameObject far = new GameObject("far"), near = new GameObject("near"), air = new GameObject("air"), wingman = new GameObject("wingman");
		far.transform.position = new Vector3(0, 0, 50);
		near.transform.position = new Vector3(0, 0, 10);
		// AddEnemy returns the slot index. With the sender at the origin, the ground query picks
		// the nearer unit: near at z 10 over far at z 50.
		int ix_far = g.AddEnemy(far, eActiveEnemyType.AET_ENEMY_GROUND);
		g.AddEnemy(near, eActiveEnemyType.AET_ENEMY_GROUND);
		g.AddEnemy(air, eActiveEnemyType.AET_ENEMY_AIR);
		g.AddEnemy(wingman, eActiveEnemyType.AET_PLAYER_AIR);
		Assert.Same(near.transform, g.GetRandomEnemyTransform(eActiveEnemyType.AET_ENEMY_GROUND, sender));
		Assert.Same(air.transform, g.GetRandomEnemyTransform(eActiveEnemyType.AET_ENEMY_AIR, sender));
		// Without a sender, the player-side query still finds the wingman, while AET_PLAYER
		// returns the player's own transform.
		Assert.Same(wingman.transform, g.GetRandomEnemyTransform(eActiveEnemyType.AET_PLAYER_ALL, null));
		Assert.Same(player_controller.s_player_transform, g.GetRandomEnemyTransform(eActiveEnemyType.AET_PLAYER, null));
		// Queries over all enemies with no sender step through the three enemy slots in order and
		// wrap to the first on the fourth call. The wingman, a player-side entry, is never
		// returned.
		Transform[] all = Enumerable.Range(0, 4).Select(i => g.GetRandomEnemyTransform(eActiveEnemyType.AET_ENEMY_ALL, null)).ToArray();
		Assert.Equal(new[] { far.transform, near.transform, air.transform, far.transform }, all);

		g.RemoveEnemy(ix_far);
		// An index of -1 is ignored without error.
		g.RemoveEnemy(-1);
		Assert.Same(near.transform, g.GetRandomEnemyTransform(eActiveEnemyType.AET_ENEMY_GROUND, null));
		// The next AddEnemy reuses the freed slot, whatever type it is added with.
		Assert.Equal(ix_far, g.AddEnemy(far, eActiveEnemyType.AET_ENEMY_AIR));
		// With no player ground unit registered, the query returns null.
		Assert.Null(g.GetRandomEnemyTransform(eActiveEnemyType.AET_PLAYER_GROUND, sender));
	}

	[Fact]
	public void AnExplosionClonesOrMovesItsParticlesAfterItsDelaysWithItsSounds()
	{
		Mission();
		// A fixed seed makes the random pitch repeatable.
		Random.seed = 3;
		explosion house = globals.s_explosion_house;
		house.transform.position = new Vector3(5, 0, 80);
		house.particle_offset_y_1 = 2;
		house.sound_delay_1 = 0.5f;
		house.randomize_pitch_1 = 0.2f;
		Engine.Send("explosion_house", "OnExplosionSelf", null);
		GameObject clone = GameObject.Find("explosion_house_particle(Clone)");
		// The particle prefab is cloned at the explosion position raised by particle_offset_y_1,
		// so (5, 0, 80) becomes (5, 2, 80).
		Assert.Equal(new Vector3(5, 2, 80), clone.transform.position);
		// The sound waits for sound_delay_1, which is 0.5 seconds.
		Assert.False(house.sound_1.isPlaying);
		Driver.Wait(0.5f);
		Assert.NotEqual(0, clone.particleEmitter.particleCount);
		Assert.True(house.sound_1.isPlaying);
		// A randomize_pitch_1 of 0.2 keeps the pitch within 1 ± 0.2, and with this seed it differs
		// from 1.
		Assert.InRange(house.sound_1.pitch, 0.8f, 1.2f);
		Assert.NotEqual(1f, house.sound_1.pitch);

		GameObject smoke = new GameObject("smoke");
		ParticleEmitter emitter = smoke.AddComponent<ParticleEmitter>();
		emitter.emit = false;
		GameObject boom = new GameObject("boom") { active = false };
		explosion moved = boom.AddComponent<explosion>();
		moved.disable_particles = new GameObject[0];
		// With particle_instanced off and particle_set_pos on, the existing particle object is
		// moved and switched on instead of cloned.
		moved.particle_instanced = false;
		moved.particle_set_pos = true;
		moved.particle_2 = smoke;
		moved.particle_delay_2 = 0.3f;
		boom.active = true;
		// Activating the explosion object switches its particle object off until it is needed.
		Assert.False(smoke.active);
		moved.OnExplosion(new Vector3(1, 1, 1));
		// The 0.3 second particle_delay_2 has not passed after five frames but has after eleven.
		Frames(5);
		Assert.False(smoke.active);
		Frames(6);
		Assert.True(smoke.active);
		Assert.Equal(new Vector3(1, 1, 1), smoke.transform.position);
		// The emitter has emitted a single particle.
		Assert.Equal(1, emitter.particleCount);
		Driver.Wait(2.1f);
		// About two seconds later the particle object is switched off again.
		Assert.False(smoke.active);
	}

	class Enemy : MonoBehaviour
	{
		/// <summary>
		/// Starts at a weapon type this test never sets, so a changed value proves OnDamage ran.
		/// </summary>
		public eStatsWeaponType hit_by = eStatsWeaponType.SWT_LIGHTNING;
		public float damage;
		/// <summary>
		/// Damage is summed, and the global weapon type is copied at the moment of each hit.
		/// </summary>
		void OnDamage(float d) { damage += d; hit_by = globals.s_weapon_type; }
	}

	[Fact]
	public void EnemyParticlesNearThePlayerDamageItOnceAFrame()
	{
		player_controller player = Mission();
		Frames(1);
		GameObject go = new GameObject("flak");
		go.AddComponent<ParticleEmitter>().emit = false;
		particle_damage flak = go.AddComponent<particle_damage>();
		flak.damage = 40;
		flak.explosion_hit = globals.s_explosion_factory;
		// Three particles sit on the player and one sits 100 units away. The three near ones
		// together cost a single hit of 40 scaled by s_diff_player_damage_ratio.
		for (int i = 0; i < 3; i++) go.particleEmitter.Emit(player_controller.s_player_pos, Vector3.zero, 1, 5, Color.white);
		go.particleEmitter.Emit(player_controller.s_player_pos + new Vector3(0, 0, 100), Vector3.zero, 1, 5, Color.white);
		float health = player.health;
		Frames(1);
		Assert.Equal(health - 40 * globals.s_diff_player_damage_ratio, player.health);
		// The next frame adds no damage. Only the far particle remains, because the near ones were
		// removed.
		Frames(1);
		Assert.Equal(health - 40 * globals.s_diff_player_damage_ratio, player.health);
		Assert.Equal(1, go.particleEmitter.particleCount);
		// The hit clones the explosion_hit particle.
		Assert.NotNull(GameObject.Find("explosion_factory_particle(Clone)"));
		go.particleEmitter.ClearParticles();
		Frames(3);
		// Once the emitter is empty, the object switches itself off within three frames.
		Assert.False(go.active);

		health = player.health;
		GameObject flames = new GameObject("flames");
		flames.AddComponent<particle_damage_FlameThrower>().damage = 20;
		// Colliding with rock, an object with no damage handler, still costs the player 20 times
		// the ratio.
		flames.SendMessage("OnParticleCollision", new GameObject("rock"));
		Assert.Equal(health - 20 * globals.s_diff_player_damage_ratio, player.health);
		Enemy tank = new GameObject("tank").AddComponent<Enemy>();
		flames.AddComponent<particle_damage_SwFlamethrower>().damage = 7;
		flames.AddComponent<particle_damage_player>().damage = 3;
		// Both handlers hit the tank, 7 + 3 = 10. With particle_damage_player present, the weapon
		// type reads SWT_NONE during the hit and afterwards.
		flames.SendMessage("OnParticleCollision", tank.gameObject);
		Assert.Equal(10, tank.damage);
		Assert.Equal(eStatsWeaponType.SWT_NONE, tank.hit_by);
		Assert.Equal(eStatsWeaponType.SWT_NONE, globals.s_weapon_type);
		Object.Destroy(flames.GetComponent<particle_damage_player>());
		// Object.Destroy takes effect at the end of the frame, so one frame passes before the next
		// collision. That hit is then recorded as SWT_FLAME.
		Frames(1);
		flames.SendMessage("OnParticleCollision", tank.gameObject);
		Assert.Equal(eStatsWeaponType.SWT_FLAME, tank.hit_by);
	}

	class QualityPage : MonoBehaviour
	{
		public QualityInfo info = new QualityInfo();
		/// <summary>
		/// Draws the settings rows of its QualityInfo on every GUI pass, so clicks reach them.
		/// </summary>
		void OnGUI() { info.OnGuiQualitySettings(); }
	}

	[Fact]
	public void TheMissionAppliesThePcQualityAndTheSettingsRowsToggleIt()
	{
		RenderSettings.fog = true;
		Mission();
		// Starting the mission applies the PC entry, which turns off the fog set before it.
		Assert.False(RenderSettings.fog);
		QualityManager manager = (QualityManager)Object.FindObjectsOfType(typeof(QualityManager))[0];
		GameObject tree = new GameObject("tree");
		// There are two PC_Mac entries. The fog and the hidden tree after ApplyQuality show that
		// the first matching one, index 1, is used.
		manager.quality_list = new[]
		{
			new QualityInfo { platform_type = QualityPlatform.iPad1, disable_objects = new GameObject[0] },
			new QualityInfo { platform_type = QualityPlatform.PC_Mac, use_fog = true, disable_objects = new[] { tree } },
			new QualityInfo { platform_type = QualityPlatform.PC_Mac, disable_objects = new GameObject[0] }
		};
		Engine.Send("QualityManager", "ApplyQuality", null);
		Assert.True(RenderSettings.fog);
		Assert.False(tree.active);

		QualityPage page = new GameObject("page").AddComponent<QualityPage>();
		// CopyFrom leaves platform_type at iPad1, and IsEqual still reports a match.
		page.info.CopyFrom(manager.quality_list[1]);
		Assert.True(page.info.IsEqual(manager.quality_list[1]));
		Assert.Equal(QualityPlatform.iPad1, page.info.platform_type);
		Frames(1);
		// Rows are 45 high, so y = 7 * 45 = 315 is the fog row. Toggle[x] marks it as switched on.
		GuiItem fog = Engine.GuiItems.Last(i => i.Kind.StartsWith("Toggle") && i.Rect.y == 7 * 45);
		Assert.Equal("Toggle[x]", fog.Kind);
		Assert.Equal(new Rect(45, 7 * 45, 5, 45), Engine.GuiItems.Last(i => i.Style == "rect_right" && i.Rect.y == 7 * 45).Rect);
		// A click at x 25 in that row turns fog off, and IsEqual then reports a difference.
		Driver.Click(25, 7 * 45 + 20);
		Assert.False(page.info.use_fog);
		Assert.False(page.info.IsEqual(manager.quality_list[1]));
		manager.quality_list[1] = page.info;
		manager.ApplyQuality();
		Assert.False(RenderSettings.fog);
		// In the editor the entry for editor_platform is applied instead.
		Application.platform = RuntimePlatform.WindowsEditor;
		manager.editor_platform = QualityPlatform.iPad1;
		manager.quality_list[0].use_fog = true;
		manager.ApplyQuality();
		Assert.True(RenderSettings.fog);
	}

	[Fact]
	public void TheMenuPicksTheFontSetForTheGuiWidthAndFontChangeSetsATextFont()
	{
		// On a 640 wide portrait screen, the larger style numbers are set.
		Screen.SetResolution(640, 960, false);
		StartAt(1);
		GUISkin skin = ((gui_main_menu)Object.FindObjectsOfType(typeof(gui_main_menu))[0]).mySkin;
		Assert.Equal(4, skin.GetStyle("button").overflow.left);
		Assert.Equal(16, skin.GetStyle("horizontalsliderthumb").padding.left);
		// Restarting at 256 wide rewrites the same skin object with the smaller set, so the
		// reference fetched earlier sees the change.
		Screen.SetResolution(256, 384, false);
		StartAt(1);
		Assert.Equal(2, skin.GetStyle("button").overflow.left);
		Assert.Equal(6, skin.GetStyle("horizontalsliderthumb").padding.left);
		Assert.Equal(5, skin.GetStyle("horizontalsliderthumb").overflow.top);

		Font font = new Font { name = "small" };
		// The label starts inactive so that its GUIText and FontChange are both attached before it
		// wakes. On activation, FontChange takes the font of the text_small style.
		GameObject label = new GameObject("label") { active = false };
		label.AddComponent<GUIText>();
		label.AddComponent<FontChange>().mySkin = new GUISkin { customStyles = new[] { new GUIStyle { name = "text_small", font = font } } };
		label.active = true;
		Assert.Same(font, label.GetComponent<GUIText>().font);
	}

	[Fact]
	public void MenuKeysMoveTheFocusAndFireButtonsWithATwoFrameLockAndTheCursorFollowsTheMouse()
	{
		StartAt(1);
		// The menu opens with Missions focused.
		Assert.Equal(L("Missions"), Focused());
		Driver.Key(KeyCode.DownArrow);
		Assert.Equal(L("High Scores"), Focused());
		Driver.Key(KeyCode.UpArrow);
		Driver.Key(KeyCode.UpArrow);
		Assert.Equal(L("Missions"), Focused());
		// Return and Escape fall in consecutive frames. Return opens mission selection, and the
		// Escape right after it has no effect, so the selection screen is still up.
		Input.SetKey(KeyCode.Return, true);
		Frames(1);
		Input.SetKey(KeyCode.Return, false);
		Input.SetKey(KeyCode.Escape, true);
		Frames(1);
		Input.SetKey(KeyCode.Escape, false);
		Frames(1);
		Assert.NotNull(Item(L("Select mission")));
		Driver.Key(KeyCode.Escape);
		Assert.Equal(L("Missions"), Focused());

		// A cursor style with a texture makes the cursor draw at the mouse position in a 24 by 24
		// rect.
		GUISkin skin = ((gui_main_menu)Object.FindObjectsOfType(typeof(gui_main_menu))[0]).mySkin;
		skin.customStyles = new[] { new GUIStyle { name = "icon_cursor", normal = { background = new Texture2D(64, 64) { name = "cursor" } } } };
		Driver.Mouse(100, 200);
		Frames(1);
		skin.customStyles = new GUIStyle[0];
		// The cached cursor texture is cleared by reflection, together with the style, so later
		// tests draw no cursor.
		typeof(GUIMy).GetField("s_cursor_texture", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
		Assert.Equal(new Rect(100, 200, 24, 24), Item("cursor").Rect);
	}

	[Fact]
	public void GuiTexturesComeFromThePlatformFolderThenTheWideOneAndInPortraitFromGui()
	{
		// Each folder gets a loading texture named after the folder, so the drawn item's text
		// tells which folder was used. The finally block empties the table again.
		foreach (string dir in new[] { "_Gui/", "_GuiWide/", "_GuiMac/" })
			Resources.assets[dir + "loading_texture"] = new Texture2D(64, 64) { name = dir };
		try
		{
			// In portrait, _Gui is used. At 854 x 480, the default platform uses _GuiMac and
			// Android uses _GuiWide, whose _CHN subfolder wins when it holds the texture.
			StartAt(4);
			Assert.NotNull(Item("_Gui/"));
			Screen.SetResolution(854, 480, false);
			StartAt(4);
			Assert.NotNull(Item("_GuiMac/"));
			StartAt(4, RuntimePlatform.Android);
			Assert.NotNull(Item("_GuiWide/"));
			Resources.assets["_GuiWide/_CHN/loading_texture"] = new Texture2D(64, 64) { name = "_GuiWide/_CHN/" };
			StartAt(4, RuntimePlatform.Android);
			Assert.NotNull(Item("_GuiWide/_CHN/"));
		}
		finally { Resources.assets.Clear(); }
	}

	[Fact]
	public void AdsSwitchedOffDoNothingAndOnAndroidTheBannerPushesTheLoadingScreenDown()
	{
		Application.platform = RuntimePlatform.Android;
		// With ads disabled, InitAds creates no facade and the loading texture covers the full 320
		// x 480.
		AdsUtils.InitAds();
		StartAt(4, RuntimePlatform.Android);
		Assert.Null(AdsUtils.s_ad_mob_facade);
		Assert.False(AdsUtils.s_ad_visible);
		Assert.Equal(new Rect(0, 0, 320, 480), Item("loading_texture").Rect);
		globals.s_ads_enabled = true;
		// ShowAds before InitAds shows nothing.
		AdsUtils.ShowAds();
		Assert.False(AdsUtils.s_ad_visible);
		AdsUtils.InitAds();
		AdMobFacade facade = AdsUtils.s_ad_mob_facade;
		// A second InitAds keeps the facade already made.
		AdsUtils.InitAds();
		Assert.Same(facade, AdsUtils.s_ad_mob_facade);
		StartAt(4, RuntimePlatform.Android);
		Assert.True(AdsUtils.s_ad_visible);
		// The visible banner moves the loading texture down 50 pixels and shortens it to 480 - 50
		// = 430.
		Assert.Equal(new Rect(0, 50, 320, 430), Item("loading_texture").Rect);
		AdsUtils.HideAds();
		Assert.False(AdsUtils.s_ad_visible);
	}

	[Fact]
	public void AnXperiaPlayIsKnownByItsModelAndOpenPadAndCountsOnlyInLandscape()
	{
		string model = SystemInfo.deviceModel;
		Application.platform = RuntimePlatform.Android;
		Screen.SetResolution(854, 480, false);
		try
		{
			// The model alone is not enough: the check also needs secondary touch enabled and a
			// landscape screen.
			globals.CheckSonyXperiaPlay();
			Assert.False(globals.s_sony_xperia);
			SystemInfo.deviceModel = "R800i";
			Assert.False(globals.IsSonyXperiaPlay());
			AndroidInput.secondaryTouchEnabled = true;
			globals.CheckSonyXperiaPlay();
			Assert.True(globals.s_sony_xperia);
			Assert.True(GUIMy.HasKeys());
			// In portrait the flag is cleared even though the device is still recognized. A
			// non-Android platform fails the check.
			Screen.SetResolution(480, 854, false);
			globals.CheckSonyXperiaPlay();
			Assert.False(globals.s_sony_xperia);
			Assert.True(globals.IsSonyXperiaPlay());
			Application.platform = RuntimePlatform.IPhonePlayer;
			Assert.False(globals.IsSonyXperiaPlay());
		}
		finally
		{
			// The device model and secondary touch are restored so later tests see the default
			// device.
			SystemInfo.deviceModel = model;
			AndroidInput.secondaryTouchEnabled = false;
		}
	}

	[Fact]
	public void GuiRectFitsThePortraitLayoutCentredOnPortraitAndLandscapeScreens()
	{
		Screen.SetResolution(640, 960, false);
		StartAt(0);
		Assert.Equal(new Rect(0, 0, 640, 960), Item("splash_publisher").Rect);
		Assert.Equal(640, PlatformUtils.GetGuiMaxSizeX());
		Screen.SetResolution(854, 480, false);
		StartAt(0);
		// In landscape the rect keeps the screen height, takes a width of height × 16 / 15 and is
		// centred. At 854 x 480 that gives width 512 and x = (854 - 512) / 2 = 171; at 1280 x 720
		// it gives 768 and 256.
		Assert.Equal(new Rect(171, 0, 512, 480), Item("splash_publisher").Rect);
		Screen.SetResolution(1280, 720, false);
		StartAt(0);
		Assert.Equal(new Rect(256, 0, 768, 720), Item("splash_publisher").Rect);
		// GetGuiMaxSizeX reads 640 in portrait and 480 in this landscape case.
		Assert.Equal(480, PlatformUtils.GetGuiMaxSizeX());
	}

	[Fact]
	public void TheLeftMouseButtonIsTheFingerThatAWeaponKeyLocksUntilItMoves()
	{
		player_controller player = Mission();
		player.special_weapons_list[1].upgrade = 1;
		Frames(1);
		Driver.Mouse(100, 300);
		Input.SetKey(KeyCode.Mouse0, true);
		Frames(1);
		// The held left mouse button reports finger 0, and -1 once released.
		Assert.Equal(0, PlatformUtils.GetTouchFingerId());
		Input.SetKey(KeyCode.Mouse0, false);
		Frames(1);
		Assert.Equal(-1, PlatformUtils.GetTouchFingerId());
		Input.SetKey(KeyCode.Mouse0, true);
		Input.SetKey(KeyCode.Alpha2, true);
		Frames(1);
		Input.SetKey(KeyCode.Alpha2, false);
		Assert.True(PlatformUtils.GetTouchBegan());
		// Pressing the weapon key with the button held starts a locked touch. The mouse y of 300
		// becomes 180, measured from the top of a 480 high screen.
		Assert.Equal(new Vector2(100, 180), PlatformUtils.GetBeganTouchPos());
		Assert.True(PlatformUtils.GetTouchLocked());
		// While locked, no finger is reported and UpdateMovingTouch does not give the began
		// position.
		Assert.Equal(-1, PlatformUtils.GetTouchFingerId());
		PlatformUtils.UpdateMovingTouch();
		Assert.NotEqual(new Vector2(100, 180), PlatformUtils.GetMovingTouchPos());
		// Moving the mouse releases the lock. The touch counts as begun from the weapon button,
		// finger 0 returns, and the moving position follows to (150, 180).
		Driver.Mouse(150, 300);
		Frames(1);
		Assert.True(PlatformUtils.GetTouchBeganFromWeaponButton());
		Assert.Equal(0, PlatformUtils.GetTouchFingerId());
		PlatformUtils.UpdateMovingTouch();
		Assert.Equal(new Vector2(150, 180), PlatformUtils.GetMovingTouchPos());
		Input.SetKey(KeyCode.Mouse0, false);
		Frames(1);
		Assert.Equal(-1, PlatformUtils.GetTouchFingerId());
	}

	[Fact]
	public void AnArrowKeyHeldWhenAScreenOpensIsNotReadAndANewPressIsReadOnce()
	{
		// A key held before the menu opens is not read in three frames. Only after release and a
		// new press does the focus move, and only by one entry despite five frames held.
		Input.SetKey(KeyCode.DownArrow, true);
		StartAt(1);
		Frames(3);
		Assert.Equal(L("Missions"), Focused());
		Input.SetKey(KeyCode.DownArrow, false);
		Frames(1);
		Input.SetKey(KeyCode.DownArrow, true);
		Frames(5);
		Assert.Equal(L("High Scores"), Focused());
	}
}
