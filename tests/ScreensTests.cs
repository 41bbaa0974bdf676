// The screens and flows as the host runs them (the Chinese build's texts), the main menu's
// checks, and the text table.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each Fact gets a fresh engine with the game's statics set back to their first values by the
/// TestScene constructor, so a value set at a test's start is what the screens read.
/// </summary>
public class ScreensTests : TestScene
{
	// Build indexes (host/Scenes.cs): the last mission and the finished-game screen.
	const int LastMission = 23, FinishedGame = 25;

	/// <summary>
	/// Matches the whole text of any GUI item now listed, so "30 %" has to match with its space.
	/// </summary>
	static bool Shows(string text) { return Engine.GuiItems.Any(i => i.Text == text); }
	static string InfoText() { return GameObject.Find("info_text").GetComponent<GUIText>().text; }

	static void Click(string text)
	{
		// Driver.Click reports false when no item carries the text, and the test then fails with
		// that text named.
		Assert.True(Driver.Click(text), text + " is not on screen");
	}

	// A level change through the empty scene: it shows "Loading..." and loads its level on its sixth pass.
	static void Hop(int level)
	{
		// Precondition: the loaded level must already be the empty scene, two below the level
		// count, and it must hold the target index.
		Assert.Equal(Engine.LevelCount - 2, Engine.LoadedLevel);
		Assert.Equal(level, gui_empty_scene.s_load_level_ix);
		Frames(6);
		Assert.Equal(level, Engine.LoadedLevel);
	}

	[Fact]
	public void SplashShowsEachTextureForItsTimeThenLoadsTheMenu()
	{
		StartAt(0);
		Assert.True(Shows("splash_publisher"));
		// Checks at 1.95 s and then at 2.05 s show that the publisher texture gives way to the
		// developer one at about two seconds.
		Driver.Wait(1.95f);
		Assert.True(Shows("splash_publisher"));
		Driver.Wait(0.1f);
		Assert.True(Shows("splash_developer"));
		Driver.Wait(2f);
		// The menu level is loaded when the splash ends, but its GUI only shows after one more
		// frame.
		Assert.Equal(1, Engine.LoadedLevel);
		Frames(1);
		Assert.True(Shows("任务"));
	}

	[Fact]
	public void LoadingShowsTheMissionAndDifficultyThenLoadsTheMissionAfterSixRepaints()
	{
		StartAt(6);
		Assert.True(Shows("加载中..."));
		Assert.True(Shows("绿狐 - 城堡"));
		Assert.True(Shows("简单"));
		// StartAt has already run one frame, so five more leave the loading scene at index 6 and
		// the next one loads mission level 7.
		Frames(5);
		Assert.Equal(6, Engine.LoadedLevel);
		Frames(1);
		Assert.Equal(7, Engine.LoadedLevel);
	}

	[Fact]
	public void LoadLevelWithoutLoadingScreenHopsThroughTheEmptyScene()
	{
		StartAt(1);
		// This menu button loads the finished-game screen without a loading screen, so the change
		// goes through the empty scene, and the screen is told it was opened from the menu.
		Click("制作人员");
		Assert.True(Shows("加载中..."));
		Hop(FinishedGame);
		Assert.True(gui_victory_finished_game_level.s_from_main_menu);
	}

	// From the menu a mission starts behind the plane selection.
	[Fact]
	public void MenuStartsAnUnlockedMissionBehindThePlaneSelection()
	{
		PlayerPrefs.SetInt("MissionUnlockedIx", 1);
		StartAt(1);
		Click("任务");
		Assert.True(Shows("黑沙 - 超级士兵"));
		// With the unlock index at 1, the unlocked entries are listed and a later mission stays
		// hidden.
		Assert.False(Shows("绿狐 - 发电厂"));
		Click("绿狐 - 城堡");
		Assert.Equal(6, Engine.LoadedLevel);
		// Eight frames are more than the six the loading scene needs, and the mission then opens
		// paused under the plane selection.
		Frames(8);
		Assert.Equal(7, Engine.LoadedLevel);
		Assert.Equal(1, globals.s_mission_ix);
		Assert.True(Shows("选择战机"));
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void MenuOffersTheDifficultiesThenContinuesTheCheckpoint()
	{
		PlayerPrefs.SetInt("level_ix", 8);
		PlayerPrefs.SetInt("unlocked_difficulty", 1);
		gui_main_menu.s_show_difficulty_selection = true;
		StartAt(1);
		// Since the difficulty selection is forced open, continue stays hidden until a difficulty
		// is picked, and the third one stays locked with unlocked_difficulty at 1.
		Assert.False(Shows("继续"));
		Assert.False(Shows("困难"));
		Click("中等");
		Assert.Equal(1, globals.s_difficulty);
		Click("继续");
		Assert.True(globals.s_load_check_point);
		// Continue loads the saved level index 8 directly and flags the checkpoint load.
		Assert.Equal(8, Engine.LoadedLevel);
	}

	// A saved high score shows in the list in order.
	[Fact]
	public void HighScoreListShowsTheSavedScoresBestFirstAndExitQuits()
	{
		gui_main_menu.SaveNewHighScore(500, 20, 0);
		gui_main_menu.SaveNewHighScore(1500, 30, 3);
		StartAt(1);
		Click("高分榜");
		// Distinct drops repeated texts and SkipWhile cuts everything before the list header, so
		// the assertion fixes 1500 before 500.
		string[] texts = Engine.GuiItems.Select(i => i.Text).Distinct().ToArray();
		Assert.Equal(new[] { "简单", "1.", "1500", "30 %", "2.", "500", "20 %", "返回" }, texts.SkipWhile(t => t != "简单").ToArray());
		Click("返回");
		Click("退出");
		Assert.True(Engine.QuitRequested);
	}

	// Collect pays an achievement's 1000 coins once.
	[Fact]
	public void CollectPaysTheAchievementCoinsOnce()
	{
		StartAt(1);
		AchievementMy ach = Achievements.s_achievements[0];
		ach.done = true;
		ach.collected = false;
		player_controller.s_player_coins = 0;
		// The saved coin count of 250, not the in-memory 0, is the base: 250 + 1000 = 1250.
		PlayerPrefs.SetInt("player_coins", 250);
		Click("成就");
		// The button's rect is kept because collecting changes its text, and the same spot is
		// clicked again to show that no second 1000 is paid.
		GuiItem collect = Driver.Find("领取");
		Click("领取");
		Assert.True(Shows("已领取"));
		Driver.Click(collect.Rect.x + 5, collect.Rect.y + 5);
		Assert.Equal(1250, PlayerPrefs.GetInt("player_coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("ach_col" + ach.identifier));
	}

	[Fact]
	public void PlaneSelectionPicksAPlaneAndStartSavesItAndResumesTheWorld()
	{
		gui_main_menu.s_initialized = true;
		StartAt(5);
		Assert.Equal(0f, Time.timeScale);
		// The plane index follows from where the click lands: y 230, 370 and 90 pick planes 3, 2
		// and 0.
		Driver.Click(160, 230);
		Assert.Equal(3, player_controller.s_plane_model_ix);
		Driver.Click(160, 370);
		Assert.Equal(2, player_controller.s_plane_model_ix);
		Driver.Click(160, 90);
		Assert.Equal(0, player_controller.s_plane_model_ix);
		Driver.Click(160, 230);
		Click("Start");
		// Start stores the choice under both keys, and after 0.6 s time runs again and the
		// selection is gone.
		Assert.Equal(3, PlayerPrefs.GetInt("selected_plane"));
		Assert.Equal(3, PlayerPrefs.GetInt("last_selected_plane"));
		Driver.Wait(0.6f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shows("选择战机"));
		Assert.Equal("关卡1-1", InfoText());
	}

	[Fact]
	public void LevelWinSavesTheScoresGoesToTheNextMissionAndAfterTheLastToTheVictoryScreen()
	{
		PlayerPrefs.SetInt("mission_score_high0", 300);
		PlayerPrefs.SetInt("mission_score_high3", 700);
		StartAt(5);
		// A score of 500 replaces the stored best of 300 for mission 0, and the total adds mission
		// 3's 700: 500 + 700 = 1200.
		Engine.Send("Player", "OnAddScore", 500f);
		globals.StatsEnemyKilled(eEnemyType.ET_TURRET);
		Engine.Send("Player", "OnLevelWin", null);
		Driver.Wait(1.1f);
		Assert.True(Shows("任务完成"));
		Driver.Wait(3.3f);
		Assert.Equal(6, PlayerPrefs.GetInt("level_ix"));
		Assert.Equal(1, PlayerPrefs.GetInt("MissionUnlockedIx"));
		Assert.Equal(10, PlayerPrefs.GetInt("high_score_completed0_0"));
		Assert.Equal(500, PlayerPrefs.GetInt("mission_score_high0"));
		Assert.Equal(1200, PlayerPrefs.GetInt("missions_total"));
		Assert.Equal(500, PlayerPrefs.GetInt("total_highest_score"));
		Assert.Equal(1, PlayerPrefs.GetInt("sta1"));
		Assert.Equal(7, Engine.LoadedLevel);

		// The statics are not reset between the two starts, so the 500 earned above stays in the
		// running score.
		StartAt(LastMission);
		Engine.Send("Player", "OnAddScore", 900);
		Engine.Send("Player", "OnLevelWin", null);
		Driver.Wait(4.1f);
		// A win on the last mission goes through the empty scene to the victory screen rather than
		// to a loading screen.
		Hop(globals.s_victory_level_ix);
		Frames(1);
		Assert.True(Shows("关卡完成"));
		Assert.True(Shows("1400"));	// with the first mission's 500
		Click("继续");
		Hop(globals.s_mainmenu_level_ix);
		Frames(1);
		Assert.True(Shows("新难度已解锁！"));
		Assert.True(gui_main_menu.s_show_difficulty_selection);
		// Returning to the menu unlocks the next difficulty, opens its selection and deletes the
		// checkpoint key.
		Assert.False(PlayerPrefs.HasKey("level_ix"));
	}

	[Fact]
	public void FinishedGameChangesSlidesAndReturnsToTheMenuOnAndroid()
	{
		StartAt(FinishedGame, RuntimePlatform.Android);
		Assert.True(Shows("finished_slide_0"));
		Assert.True(Shows("购买完整版"));
		// The first change comes at about 4.2 s, so a wait of 4.25 s catches it.
		Driver.Wait(4.25f);
		Assert.True(Shows("finished_slide_1"));
		Driver.Wait(10f);	// each change waits 4.2 s after the last half-second crossfade
		// The last texture drawn is the top one, and after ten more seconds the slides have looped
		// back to the first.
		Assert.Equal("finished_slide_0", Engine.GuiItems.Last(i => i.Kind == "Texture").Text);
		Click("返回主菜单");
		Hop(1);
		Assert.True(gui_main_menu.s_game_over);
	}

	[Fact]
	public void BuyFullVersionOnAndroidAsksTheCarrierAndStaysUnpaid()
	{
		StartAt(FinishedGame, RuntimePlatform.Android);
		Click("购买完整版");
		Assert.False(BillingSystem.IsBought(BillingSystem.BIT_UNLOCK_FULL_GAME));
		Assert.False(BillingSystem.IsWaiting());
		Assert.True(Engine.QuitRequested);	// the channel package check of BillingSystem.Init
	}

	[Fact]
	public void GameOverScreenShowsTheResultAndExitsToTheMenu()
	{
		player_controller.s_player_score = 700;
		player_controller.s_last_completed_percentage = 30;
		player_controller.s_player_coins = 40;
		StartAt(globals.s_gameover_level_ix);
		Assert.True(Shows("游戏结束"));
		Assert.True(Shows("700"));
		Assert.True(Shows("30 %"));
		Assert.True(Shows("40"));
		Click("返回主菜单");
		Hop(1);
	}

	[Fact]
	public void LocalizeTextTranslatesAnEntryAndReturnsAMissingOneUnchanged()
	{
		Assert.Equal("高分榜", TextsLibrary.LocalizeText("High Scores"));
		Assert.Equal("Mouse wheel", TextsLibrary.LocalizeText("Mouse wheel"));
	}
}
