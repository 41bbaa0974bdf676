// Flying, weapons, special weapons, damage and lives, bonuses, in a mission scene
// started directly (StartAt(5) with the menu not initialised: the world runs at once).
using UnityEngine;
using Xunit;

public class GameplayTests : TestScene
{
	static player_controller P { get { return player_controller.s_instance; } }
	static GameObject Go(string name) { return GameObject.Find(name); }
	static int Particles(string name) { return Go(name).particleEmitter.particleCount; }
	static GUIQuadObj Quad(string name) { return Go(name).GetComponent<GUIQuadObj>(); }
	static string Lives { get { return P.gui_lifes_rennetix.text; } }
	static Vector3 Pos { get { return player_controller.s_player_transform.position; } }

	static void Fly(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, int controls = 0)
	{
		player_controller.s_controlls_type = controls;
		StartAt(5, platform);
	}

	[Fact]
	public void KeysAndMouseSteerThePlaneWhileTheCameraScrollsForwardAndSideways()
	{
		Fly();
		float cam_z = camera_movement.s_camera_pos.z;
		Driver.Hold(KeyCode.RightArrow, 2);
		Assert.Equal(4, player_controller.s_controlls_type);
		float right = Pos.x;
		Assert.True(right > 30 && player_controller.s_cam_rel_pos_x > 30, "right " + right);
		Driver.Hold(KeyCode.LeftArrow, 3);
		Assert.True(Pos.x < right - 40 && player_controller.s_cam_rel_pos_x < -30, "back left " + Pos.x);
		Assert.True(camera_movement.s_camera_pos.z > cam_z + 45);

		// The mouse takes over once it moves; the plane flies to the point under it.
		float left = Pos.x;
		Driver.Mouse(300, 240);
		Driver.Wait(1.5f);
		Assert.Equal(5, player_controller.s_controlls_type);
		Assert.True(Pos.x > left + 10, "mouse " + Pos.x);
	}

	[Fact]
	public void TouchSteeringTypesFlyTowardsTheFinger()
	{
		// 0 absolute, 2 relative, 3 joystick: a finger right of the start moves the plane right.
		foreach (int type in new[] { 0, 2, 3 })
		{
			Fly(RuntimePlatform.Android, type);
			Rect stick = P.joystick_scr.guiTexture.GetScreenRect();
			Vector3 at = type == 3 ? new Vector3(stick.x + stick.width / 2, stick.y + stick.height / 2, 0) : new Vector3(200, 100, 0);
			Input.SetMousePosition(at);
			Input.SetKey(KeyCode.Mouse0, true);
			Driver.Frames(1);
			Input.SetMousePosition(at + new Vector3(40, 0, 0));
			Driver.Wait(1);
			Input.SetKey(KeyCode.Mouse0, false);
			Assert.True(Pos.x > 5, "type " + type + ": " + Pos.x);
		}
		// 1 tilt: the device tipped to the left. A tap drops a bomb, a tap on an icon fires its weapon.
		PlayerPrefs.SetInt("wu_timewarp", 1);
		Fly(RuntimePlatform.Android, 1);
		Input.SetAcceleration(new Vector3(-0.5f, -0.5f, -0.7f));
		Driver.Wait(1);
		Assert.True(Pos.x < -5, "tilt " + Pos.x);
		Rect icon = Quad("wu_timewarp_icon").GetScreenRectMy();
		Driver.Click(icon.x + icon.width / 2, Screen.height - icon.y - icon.height / 2);
		Assert.True(P.special_weapons[0].IsWeaponActive());
		Assert.Equal(0, Particles("Bombs_0_bullets"));
		Driver.Click(160, 240);
		Assert.Equal(1, Particles("Bombs_0_bullets"));
	}

	[Fact]
	public void CannonFiresAtItsRateAndTheBombKeyDropsOneBombPerReload()
	{
		Fly();
		Driver.Wait(2);
		Assert.InRange(Particles("Cannon_0_bullets"), 5, 7);	// 6 a second, each lives 1 s
		Assert.Equal(0, Particles("Cannon_1_bullets"));

		Driver.Key(KeyCode.Space);
		Assert.Equal(1, Particles("Bombs_0_bullets"));
		Assert.Equal(0.3f, Quad("bomb_btn").Alpha);
		int bar = Quad("bomb_reload_bar").Width;
		Driver.Wait(0.5f);
		Assert.True(Quad("bomb_reload_bar").Width < bar);
		Driver.Key(KeyCode.Space);
		Assert.Equal(1, Particles("Bombs_0_bullets"));
		Driver.Wait(1.5f);	// the reload is 1 / 0.5 s
		Assert.Equal(1f, Quad("bomb_btn").Alpha);
		Driver.Key(KeyCode.Space);
		Assert.Equal(1, Particles("Bombs_0_bullets"));
		Assert.Equal(0.3f, Quad("bomb_btn").Alpha);
	}

	[Fact]
	public void SpecialWeaponsFireFromTheirKeysAndIconsWithAmmoRunTheirTimeAndShowOnTheHud()
	{
		PlayerPrefs.SetInt("wu_timewarp", 2);
		PlayerPrefs.SetInt("wu_rockets", 1);
		PlayerPrefs.SetInt("wu_lighting", 1);
		PlayerPrefs.SetInt("wu_shield", 0);
		Fly();
		PlayerSpecialWeapon warp = P.special_weapons[0], rockets = P.special_weapons[1], lightning = P.special_weapons[2], shield = P.special_weapons[3];
		Driver.Wait(1);
		Driver.Key(KeyCode.Alpha1);
		Driver.Key(KeyCode.Alpha1);
		Assert.True(warp.IsWeaponActive());
		Assert.Equal(1, warp.upgrade);
		Assert.True(Quad("wu_timewarp_active_icon").Visible);
		Assert.False(Quad("wu_timewarp_icon").Visible);
		Assert.Equal(0.1f, Quad("wu_timewarp_counter").uv_rect.x, 3);
		Driver.Wait(1.5f);
		Assert.InRange(Time.timeScale, 0.3f, 0.4f);
		Assert.True(Particles("Cannon_0_bullets") > 12);	// 6 / 0.3 a (slowed) second
		Driver.Wait(3);	// the warp's 4 s run in real time
		Assert.Equal(1f, Time.timeScale);
		Assert.False(warp.IsWeaponActive());
		Assert.True(Quad("wu_timewarp_icon").Visible);
		Driver.Wait(1);
		Assert.InRange(Particles("Cannon_0_bullets"), 5, 7);
		Assert.Equal(200f, P.GetActiveWeapons().bullet_particle.localVelocity.z);

		// No ammo: the key does nothing; a pick-up gives one.
		Driver.Key(KeyCode.Alpha4);
		Assert.False(shield.IsWeaponActive() || Go("plane_0_shield"));
		Assert.Equal(0.3f, Quad("wu_shield_icon").Alpha);
		P.OnBonusPickUp(eBonusType.BONUS_SW_SHIELD);
		Assert.Equal(1f, Quad("wu_shield_icon").Alpha);
		// The ring the right mouse button opens: let go over an icon to fire it.
		Input.SetKey(KeyCode.Mouse1, true);
		Driver.Frames(1);
		Rect icon = rockets.gui_mac_icon.GetScreenRect();
		Input.SetMousePosition(new Vector3(icon.x + icon.width / 2, icon.y + icon.height / 2, 0));
		Driver.Frames(1);
		Input.SetKey(KeyCode.Mouse1, false);
		Driver.Frames(1);
		Driver.Key(KeyCode.Alpha3);
		Driver.Key(KeyCode.Alpha4);
		Assert.True(rockets.IsWeaponActive() && lightning.IsWeaponActive() && shield.IsWeaponActive() && Go("plane_0_shield"));
		P.OnDamage(40);
		Assert.Equal(100f, P.health);
		Driver.Wait(1.5f);
		Assert.False(rockets.IsWeaponActive());
		Assert.Equal(0, Particles("Cannon_0_bullets"));	// the beam stops the cannon
		Driver.Wait(6);
		Assert.False(lightning.IsWeaponActive() || shield.IsWeaponActive() || Go("plane_0_shield"));
		Assert.True(Particles("Cannon_0_bullets") > 0);
		Assert.Equal(0, rockets.upgrade + lightning.upgrade + shield.upgrade);
		Assert.False(Quad("wu_lighting_counter").Visible);
	}

	static void Hit(float damage) { Engine.Send("Player", "OnDamage", damage); }

	[Fact]
	public void DamageCostsLivesWithABlinkingRespawnAndTheLastLifeOpensTheReviveOffer()
	{
		PlayerPrefs.SetInt("player_lifes_cnt", 2);
		PlayerPrefs.SetInt("wu", 2);
		PlayerPrefs.SetInt("wu_side_planes", 0);
		PlayerPrefs.SetInt("wu_rockets", 2);
		Fly();
		Driver.Wait(0.5f);
		Assert.True(Go("Wingman_left") && Go("Wingman_right") && Particles("Cannon_2_bullets") > 0);
		Hit(40);
		Hit(40);	// within the 0.1 s hit flash: ignored
		Assert.Equal(90f, P.health);	// a quarter on the first mission's easiest difficulty
		Assert.Equal(19, Quad("health_bar").Width);
		Driver.Wait(0.2f);
		Hit(400);
		Assert.Equal("1", Lives);
		Assert.Equal(100f, P.health);
		Assert.False(Go("Wingman_left") || Go("Wingman_right"));
		Assert.Equal(0, P.weapon_upgrade + P.special_weapons[1].upgrade);
		Assert.Equal(4, Particles("BonusParticler"));	// the lost upgrades, to pick up again
		int hidden = 0;
		for (int i = 0; i < 30; i++) { Driver.Frames(1); if (!Go("plane_0")) hidden++; }
		Assert.InRange(hidden, 10, 20);
		Hit(400);	// invulnerable for 3 s
		Assert.Equal("1", Lives);
		Driver.Wait(2.1f);
		Assert.True(Go("plane_0"));

		Hit(400);
		Assert.Equal("0", Lives);
		Driver.Wait(3.1f);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Go("GameOver"));
		Driver.Click(160, 220);	// the offer: one more life, through billing's test dialog here
		Assert.True(Driver.Click("Cancel"));
		Assert.True(Go("GameOver"));
		Driver.Click(160, 220);
		Assert.True(Driver.Click("Buy"));
		Assert.False(Go("GameOver"));
		Assert.Equal("2", Lives);
		Assert.Equal(2, PlayerPrefs.GetInt("player_lifes_cnt"));
		Assert.Equal(1f, Time.timeScale);

		// Exit, confirmed: the checkpoint keeps its level and rolls the score back to the last level end.
		PlayerPrefs.SetInt("player_lifes_cnt", 1);
		PlayerPrefs.SetInt("level_ix", 6);
		PlayerPrefs.SetInt("player_score_level_end", 300);
		Fly();
		Hit(400);
		Driver.Wait(3.1f);
		Driver.Click(160, 440);
		Assert.True(Go("GameOver"));
		Driver.Click(73, 343);
		Driver.Frames(1);
		Assert.Equal(2, Engine.LoadedLevel);
		Assert.Equal(300, PlayerPrefs.GetInt("player_score"));
		Assert.Equal(6, globals.LoadCheckpointLevelIndex(eGameMode.GM_ARCADE));
	}

	[Fact]
	public void PickUpsGiveHealthCoinsWeaponLevelAmmoAndLife()
	{
		PlayerPrefs.SetInt("wu_timewarp", 0);
		Fly();
		Driver.Frames(2);
		P.health = 50;
		BonusParticler bonuses = BonusParticler.s_instance;
		foreach (eBonusType type in new[] { eBonusType.BONUS_HEALTH, eBonusType.BONUS_COIN_50, eBonusType.BONUS_WEAPON, eBonusType.BONUS_SW_TIMEWARP, eBonusType.BONUS_LIFE })
			bonuses.EmitBonusParticle(type, Pos + new Vector3(3, 0, 3));
		// The level's collider reports the touch; the particler also checks each frame.
		Engine.Send("BonusParticler", "OnParticleCollision", "Player");
		Assert.Equal(100f, P.health);
		Assert.True(Go("pick_up_1"));
		Driver.Frames(4);
		Assert.Equal(0, Particles("BonusParticler"));
		Assert.Equal("50", P.gui_coins.text);
		Assert.Equal(1, P.weapon_upgrade);
		Driver.Wait(0.5f);
		Assert.True(Particles("Cannon_1_bullets") > 0);
		Assert.Equal(1, P.special_weapons[0].upgrade);
		Assert.Equal("2", Lives);

		// Bought double coins count twice.
		ShopRennetixData doubled = BillingSystem.GetBillingData(BillingSystem.BIT_DOUBLE_COINS);
		doubled.bought = true;
		Fly();
		Driver.Frames(1);
		bonuses = BonusParticler.s_instance;
		bonuses.EmitBonusParticle(eBonusType.BONUS_COIN_100, Pos);
		Driver.Frames(1);
		Assert.Equal("200", P.gui_coins.text);
		Assert.True(Go("pick_up_double_9"));
	}

	[Fact]
	public void BonusManagerChargesBudgetsDemotesCoinsAndChoosesByDistance()
	{
		PlayerPrefs.SetInt("wu_rockets", 0);
		Fly();
		Driver.Frames(1);
		BonusManager manager = BonusManager.s_instance;
		Vector3 ahead = camera_movement.s_camera_pos + new Vector3(0, 0, 150);
		System.Func<eBonusType, bool, eBonusType> spawn = (type, ignore_budget) =>
		{
			BonusParticler.s_instance.Start();	// an empty pool
			manager.SpawnBonus(type, ahead, false, ignore_budget);
			for (eBonusType t = eBonusType.BONUS_HEALTH; t <= eBonusType.BONUS_SW_SHIELD; t++)
				if (BonusParticler.s_instance.IsBonusTypeSpawned(t)) return t;
			return eBonusType.BONUS_NONE;
		};
		manager.coins_cnt = manager.ground_coins_cnt = 120;
		Assert.Equal(eBonusType.BONUS_COIN_100, spawn(eBonusType.BONUS_GROUND_COIN_200, false));
		Assert.Equal(20, manager.ground_coins_cnt);
		Assert.Equal(eBonusType.BONUS_COIN_100, spawn(eBonusType.BONUS_COIN_200, false));
		Assert.Equal(eBonusType.BONUS_COIN_10, spawn(eBonusType.BONUS_COIN_50, false));
		Assert.Equal(10, manager.coins_cnt);
		Assert.Equal(eBonusType.BONUS_COIN_200, spawn(eBonusType.BONUS_COIN_200, true));
		Assert.Equal(10, manager.coins_cnt);
		// Spent budget: a random choice; nothing is due this early in the level, so points.
		Assert.Equal(eBonusType.BONUS_POINTS, spawn(eBonusType.BONUS_COIN_10, false));
		Assert.Equal(eBonusType.BONUS_POINTS, spawn(eBonusType.BONUS_HEALTH, false));
		// Near the end the weapon upgrade is due, then the special weapons, one filler drop apart.
		camera_movement.s_camera_pos.z = 2990;
		ahead.z = 3140;
		Assert.Equal(eBonusType.BONUS_WEAPON, spawn(eBonusType.BONUS_RANDOM, false));
		Assert.Equal(eBonusType.BONUS_POINTS, spawn(eBonusType.BONUS_RANDOM, false));
		Assert.Equal(eBonusType.BONUS_SW_ROCKETS, spawn(eBonusType.BONUS_RANDOM, false));
		Assert.Equal(0, manager.weapon_cnt + manager.sw_rockets_cnt);

		// A boss drops a 200 coin and seven more over the next frames, budget or not, and scores.
		BonusParticler.s_instance.Start();
		GameObject boss = new GameObject("boss");
		boss.transform.position = ahead;
		manager.OnBonusSpawnDisable();
		Engine.Send("BonusManager", "SpawnBossBonus", "boss");
		Driver.Frames(7);
		Assert.Equal(8, Particles("BonusParticler"));
		Assert.True(BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_COIN_200));
		Assert.Equal("200", P.gui_score.text);
	}
}
