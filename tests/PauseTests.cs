// The pause menu with its settings page, the shop and its tutorial, the full-version
// offer, billing and the checkpoints, in a mission as the host plays it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test flies a mission, then drives the pause, shop and billing screens by visible text or
/// tap position, checking Time.timeScale and what PlayerPrefs holds.
/// </summary>
public class PauseTests : TestScene
{
	// A mission flying at once (no plane selection), with nothing bought.
	static player_controller Fly(RuntimePlatform platform = RuntimePlatform.WindowsPlayer, int plane = 0)
	{
		// The plane index is set before StartAt so the level starts with it, and thirty frames let
		// the mission get flying.
		player_controller.s_plane_model_ix = plane;
		StartAt(5, platform);
		Frames(30);
		return player_controller.s_instance;
	}

	static string T(string text) { return TextsLibrary.LocalizeText(text); }
	/// <summary>
	/// Only enabled items count, so a text that is drawn but disabled does not pass.
	/// </summary>
	static bool Shows(string text) { return Engine.GuiItems.Any(i => i.Text == text && i.Enabled); }

	static void Click(string text, int frames = 2)
	{
		// Fails, with the text as the message, when the driver finds no item to click.
		Assert.True(Driver.Click(text), text);
		Frames(frames);
	}

	static void Tap(float x, float y, int frames = 2)
	{
		Driver.Click(x, y);
		Frames(frames);
	}

	/// <summary>
	/// The shop icon sits at (293, 19), and 35 frames let the shop open.
	/// </summary>
	static void OpenShop() { Tap(293, 19, 35); }

	[Fact]
	public void PauseMenuResumesShowsTheMissionsAchievementsSettingsAndConfirmsExit()
	{
		Fly();
		Driver.Key(KeyCode.Escape);
		Frames(20);
		// Escape pauses the game by stopping time.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shows(globals.GetGameModeAndDifficultyText()));
		AchievementMy[] mine = Achievements.s_achievements.Where(a => a.mission_ix == globals.s_mission_ix && (int)a.game_mode == globals.s_game_mode).ToArray();
		Assert.NotEmpty(mine);
		// Every achievement of the current mission and game mode is listed with its text.
		Assert.All(mine, a => Assert.True(Shows(T(a.text_1)), a.text_1));

		Click(T("Settings"));
		// Clicking the quality button switches it to Low and saves graphic_quality 0. The read
		// default of 1 would show if nothing were saved.
		Click(T("High"));
		Assert.True(Shows(T("Low")));
		Assert.Equal(0, PlayerPrefs.GetInt("graphic_quality", 1));
		GuiItem music = Engine.GuiItems.Where(i => i.Kind == "Slider").ElementAt(2);
		// The third slider is music. A tap a quarter of the way along sets 0.25 in the prefs and
		// on the playing source.
		Tap(music.Rect.x + music.Rect.width / 4, music.Rect.y + 10);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("music_volume"), 2);
		Assert.Equal(0.25f, gui_settings.GetMusic().volume, 2);
		Click(T("Back"));
		Assert.False(Shows(T("Music")));
		Click(T("Resume"), 20);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shows(T("Resume")));

		Driver.Key(KeyCode.Escape);
		Frames(20);
		Click(T("Exit to menu"));
		Assert.True(Shows(T("Exit to menu?")));
		Click(T("No"));
		Click(T("Exit to menu"));
		// Exit asks first: No keeps the mission, and Yes loads the main menu level.
		Click(T("Yes"), 10);
		Assert.Equal(globals.s_mainmenu_level_ix, Engine.LoadedLevel);
	}

	[Fact]
	public void ShopBuysWithCoinsRechargesThroughBillingAndSavesOnBack()
	{
		player_controller player = Fly(plane: 3);
		OpenShop();
		Assert.Equal(0f, Time.timeScale);
		Click(T("Buy"));
		// With no coins, Buy only shows the warning. After Confirm, a tap opens recharge, where
		// Cancel grants nothing and Buy grants 1888 coins.
		Assert.True(Shows(T("Not Enough Coins!")));
		Click(T("Confirm"));
		Tap(160, 200);
		Click(T("Buy"));
		Click("Cancel");
		Assert.Equal(0, player_controller.s_player_coins);
		Click(T("Buy"));
		Click("Buy");
		Assert.Equal(1888, player_controller.s_player_coins);

		Click(T("Items"));
		Click(T("Buy"));
		// The item costs 1888 - 1488 = 400 coins and raises weapon_upgrade to 1.
		Assert.Equal(1488, player_controller.s_player_coins);
		Assert.Equal(1, player.weapon_upgrade);
		Click(T("Lightning"));
		// Lightning is unavailable for plane 3, so no Buy button shows.
		Assert.True(Shows(T("Not available for this plane")));
		Assert.False(Shows(T("Buy")));
		// Nothing is saved until Back closes the shop, which also resumes time.
		Assert.False(PlayerPrefs.HasKey("wu"));
		Click(T("Back"), 35);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("wu"));
		Assert.Equal(1488, PlayerPrefs.GetInt("player_coins"));
	}

	[Fact]
	public void ShopTutorialGivesCoinsOnceAndWalksToTheSuperRockets()
	{
		player_controller player = Fly();
		Engine.Send("Player", "OnTutorialRennetix", null);
		Frames(35);
		// The tutorial grants 1250 coins, exactly the price of the super rockets, so buying
		// upgrade 4 leaves 0.
		Assert.Equal(1250, player_controller.s_player_coins);
		Assert.True(Shows(T("Please tap the shop icon")));
		Tap(290, 30, 50);
		Click(T("Super Rockets"), 20);
		Click(T("Buy"), 20);
		Assert.Equal(0, player_controller.s_player_coins);
		Assert.Equal(4, player.special_weapons[(int)eSpecialWeaponType.SW_ROCKETS].upgrade);
		Click(T("Back"), 50);
		Assert.True(Shows(T("Click to shoot super bomb")));
		Tap(293, 453, 120);
		// Firing the super bomb uses up rocket upgrade.
		Assert.True(player.special_weapons[(int)eSpecialWeaponType.SW_ROCKETS].upgrade < 4);
		Assert.True(Shows(T("Congratulations! You have killed the enemies!")));
		Tap(160, 240, 20);
		Assert.Equal(TutorialState.TS_NONE, gui_pause_menu.s_tutorial_state);
		Assert.Equal(1f, Time.timeScale);

		// A second tutorial trigger neither pauses nor grants coins again.
		Engine.Send("Player", "OnTutorialRennetix", null);
		Frames(1);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, player_controller.s_player_coins);
	}

	[Fact]
	public void FullVersionOfferAsksBeforeExitAndAddsTwoLivesWhenBought()
	{
		player_controller player = Fly();
		Engine.Send("Player", "OnTriggerBuyFullVersion", null);
		Frames(20);
		// The offer pauses the game, and the tap at (290, 100) asks about exiting.
		Assert.Equal(0f, Time.timeScale);
		Tap(290, 100);
		Assert.True(Shows(T("Exit to menu?")));
		Click(T("No"));
		Tap(167, 396);
		Click("Cancel");
		Assert.Equal(1, player.lifes_cnt);
		Tap(167, 396);
		Click("Buy", 20);
		// Cancel keeps one life. Buy adds two, giving 3, saves them and marks the full game as
		// bought, which survives a reload of the billing prefs.
		Assert.Equal(3, player.lifes_cnt);
		Assert.Equal(3, PlayerPrefs.GetInt("player_lifes_cnt"));
		BillingSystem.LoadPlayerPrefsAll();
		Assert.True(BillingSystem.IsBought(BillingSystem.BIT_UNLOCK_FULL_GAME));
		Assert.Equal(1f, Time.timeScale);

		// Once the full game is bought, the offer no longer pauses the game.
		Engine.Send("Player", "OnTriggerBuyFullVersion", null);
		Assert.Equal(1f, Time.timeScale);
	}

	// The carrier stand-ins answer unpaid: the package check quits, the purchase and the redeem
	// fail and grant nothing; only a paid answer given here grants the coins.
	[Fact]
	public void BillingOnAndroidGoesThroughTheCarrierAndGrantsNothingUnpaid()
	{
		Fly(RuntimePlatform.Android);
		OpenShop();
		Click(T("Recharge"));
		BillingSystem.Billing(BillingSystem.BIT_COINS_1);
		Assert.True(Engine.QuitRequested);
		Assert.Equal(BillingResultType.BRT_FAILED, BillingSystem.s_result);
		// The quit flag is reset so the rest of the test runs on.
		Engine.QuitRequested = false;
		Frames(1);
		Assert.False(BillingSystem.IsWaiting());
		Assert.Equal(0, player_controller.s_player_coins);
		Assert.False(PlayerPrefs.HasKey("player_coins"));

		BillingSystem.RedeemCode(BillingSystem.BIT_UNLOCK_FULL_GAME);
		Assert.Equal(BillingResultType.BRT_FAILED, BillingSystem.s_result);
		Frames(1);
		Assert.False(BillingSystem.IsBought(BillingSystem.BIT_UNLOCK_FULL_GAME));

		// Console output is captured with the debug log switched on. Both are restored before the
		// asserts, so a failing assert cannot leave them changed.
		TextWriter stdout = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Debug.Quiet = false;
		BillingSystem.Billing(BillingSystem.BIT_COINS_1);
		// A paid result of "1" grants the 1888 coins of BIT_COINS_1 and logs a request carrying
		// coins_1 as its item id.
		BillingSystem.s_instance.OnBillingResult("1");
		Frames(1);
		Console.SetOut(stdout);
		Debug.Quiet = true;
		Assert.Contains("WWW http://stats.example/notifications/android_rennetix_2013/pb.php?cid=MM&", log.ToString());
		Assert.Contains("&sid=coins_1&s=1&mid=", log.ToString());
		Assert.Equal(1888, player_controller.s_player_coins);
	}

	[Fact]
	public void CheckpointsSaveMidLevelAndAtTheEndAndLoad()
	{
		player_controller player = Fly();
		player.OnAddScore(300);
		// A mid-level checkpoint shows the second text of TextsLibrary and saves the score and a
		// camera z ahead of the start position.
		player_controller.SaveCheckpointStatic(false);
		Frames(10);
		Assert.Equal(TextsLibrary.s_texts[1], player.gui_info_text.text);
		float z = PlayerPrefs.GetFloat("camera_pos_z", float.NaN);
		Assert.True(z > player_controller.cam_start_position.z);
		Assert.Equal(300, PlayerPrefs.GetInt("player_score"));

		// Loading reloads level 5, puts the camera back within two units of the saved z and
		// restores the score.
		globals.LoadCheckpointAndLevel();
		Frames(12);
		Assert.Equal(5, Engine.LoadedLevel);
		Assert.InRange(Camera.main.transform.position.z, z, z + 2);
		Assert.Equal(300, player_controller.s_player_score);

		// An end-of-level checkpoint points at the next level, 6, keeps the score under its
		// level-end key and drops the camera position.
		player_controller.SaveCheckpointStatic(true);
		Frames(1);
		Assert.Equal(6, globals.LoadCheckpointLevelIndex(eGameMode.GM_ARCADE));
		Assert.Equal(300, PlayerPrefs.GetInt("player_score_level_end"));
		Assert.False(PlayerPrefs.HasKey("camera_pos_z"));

		// After clearing, the checkpoint level index reads -1.
		globals.ClearCheckpoint(eGameMode.GM_ARCADE);
		Assert.Equal(-1, globals.LoadCheckpointLevelIndex(eGameMode.GM_ARCADE));
	}
}
