/*
 * Draws the main menu with immediate-mode GUI on every OnGUI event and keeps each choice in a
 * field that later events read. Awake reads the unlocked mission and difficulty from PlayerPrefs;
 * Start clears InputMy and Update refreshes it each frame. OnGUI draws the background, then either
 * keeps calling a requested load or draws exactly one page between GUIMy's BeginKeys and EndKeys.
 * High scores live in PlayerPrefs, up to five per difficulty tier, under numbered keys that
 * LoadHighScores and SaveNewHighScore share.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The main menu (build index 1). One-shot messages come first, then the difficulty choice after
/// the last mission, then the page of m_menu_type.
/// </summary>
[Serializable]
public class gui_main_menu : MonoBehaviour
{
	public GUISkin mySkin;

	public Texture menu_texture;

	/// <summary>
	/// Set once the menu has run: missions started from it open behind the plane selection.
	/// </summary>
	public static bool s_initialized = false;
	/// <summary>
	/// The menu only clears these: GUIMessages shows every set flag at once, and its OK button
	/// clears all three together.
	/// </summary>
	public static bool s_game_over = false;
	public static bool s_show_high_score_msg = false;
	/// <summary>
	/// Cleared only by picking a difficulty in GUIDifficulty, which has no Back button.
	/// </summary>
	public static bool s_show_difficulty_selection = false;
	public static bool s_new_difficulty_unlocked = false;
	/// <summary>
	/// The highest mission the player may start: 0 is the first mission.
	/// </summary>
	public static int s_mission_unlocked_ix = 0;
	/// <summary>
	/// GetDifficultyName picks one of these two arrays by a flag but with the same index, so both
	/// keep the same entries in the same order.
	/// </summary>
	public static string[] s_difficulty_texts = new string[] { "Easy", "Medium", "Hard" };
	public static string[] s_difficulty_texts_translated = new string[] { "简单", "中等", "困难" };
	/// <summary>
	/// High score entries kept per difficulty.
	/// </summary>
	private const int MAX_HIGH_SCORES = 5;
	/// <summary>
	/// Rows are 50 units high from y 50, so the seventh row starts at y 350, above the page arrows
	/// at y 395.
	/// </summary>
	private const int ACHIEVEMENTS_PER_PAGE = 7;

	private GUIMy m_gui_my;
	private eMenuType m_menu_type = eMenuType.MENU_MAINMENU;
	private int m_achievements_page;
	/// <summary>
	/// Load requests set by buttons; -1 in m_load_level_ix means none. m_loading_screen is passed
	/// to LoadLevelMy: true for missions, false for the credits.
	/// </summary>
	private bool m_load_checkpoint;
	private int m_load_level_ix = -1;
	private bool m_loading_screen;

	/// <summary>
	/// Runs before the first OnGUI, so the unlocked mission and difficulty, 0 for a new player, are
	/// known before any page shows them.
	/// </summary>
	public virtual void Awake()
	{
		s_initialized = true;
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
		s_mission_unlocked_ix = PlayerPrefs.GetInt("MissionUnlockedIx", 0);
		globals.s_unlocked_difficulty = PlayerPrefs.GetInt("unlocked_difficulty", 0);
		BillingSystem.Init();
		FontSet font_set = GetComponent(typeof(FontSet)) as FontSet;
		if (font_set)
			font_set.SetGuiFonts(mySkin);
		GUIMy.ShowCursor();
		// In landscape the menu uses the plain 320x480 space centred on screen; in portrait the
		// wide setting is left as it was.
		if (PlatformUtils.IsLandscape())
			PlatformUtils.SetWideGui(false);
	}

	public virtual void Start()
	{
		InputMy.ClearState();
	}

	public virtual void Update()
	{
		InputMy.UpdateState();
	}

	/// <summary>
	/// OnGUI can run several times per frame, once per GUI event, so every page is redrawn each
	/// time, and a choice acts only when a later event reads the field its button set.
	/// </summary>
	public virtual void OnGUI()
	{
		GUI.skin = mySkin;
		if (menu_texture)
			GUI.DrawTexture(PlatformUtils.GuiRectFull(), menu_texture, ScaleMode.StretchToFill, false);
		// Loads run from OnGUI on every event until the scene changes, so the loading box shows.
		if (m_load_checkpoint)
		{
			globals.LoadCheckpointAndLevel();
			return;
		}
		if (m_load_level_ix != -1)
		{
			globals.LoadLevelMy(m_load_level_ix, m_loading_screen);
			return;
		}
		// Both load branches return before this point, so each BeginKeys is matched by the EndKeys
		// below.
		m_gui_my.BeginKeys();
		// Only one page is drawn, in this priority: pending messages hide the difficulty choice,
		// which in turn hides the menu pages.
		if (s_game_over || s_show_high_score_msg || s_new_difficulty_unlocked)
			GUIMessages();
		else if (s_show_difficulty_selection)
			GUIDifficulty();
		else if (m_menu_type == eMenuType.MENU_MISSION_SELECT)
			GUIMissions();
		else if (m_menu_type == eMenuType.MENU_SCORE)
			GUIScores();
		else if (m_menu_type == eMenuType.MENU_ACHIEVEMENTS)
			GUIAchievements();
		else
			GUIMainPage();
		m_gui_my.EndKeys();
		GUIMy.RenderCursor();
	}

	private void SetMenu(eMenuType _menu_type)
	{
		m_menu_type = _menu_type;
		m_gui_my.InitFocus(0);
	}

	public virtual void GUIMainPage()
	{
		// Each shown button moves y down 58 units, a 50-unit button plus an 8-unit gap, so a
		// hidden button leaves no hole: without Continue, Missions sits at y 100.
		float y = 100;
		// Continue appears only while a checkpoint level exists for the current game mode.
		if (globals.LoadCheckpointLevelIndex((eGameMode)globals.s_game_mode) != -1)
		{
			if (m_gui_my.Button(PlatformUtils.GuiRect(50, y, 220, 50), "Continue"))
				m_load_checkpoint = true;
			y += 58;
		}
		if (m_gui_my.Button(PlatformUtils.GuiRect(50, y, 220, 50), "Missions"))
			SetMenu(eMenuType.MENU_MISSION_SELECT);
		y += 58;
		if (m_gui_my.Button(PlatformUtils.GuiRect(50, y, 220, 50), "High Scores"))
			SetMenu(eMenuType.MENU_SCORE);
		y += 58;
		if (globals.s_use_achievements)
		{
			if (m_gui_my.Button(PlatformUtils.GuiRect(50, y, 220, 50), "Achievements"))
			{
				m_achievements_page = 0;
				SetMenu(eMenuType.MENU_ACHIEVEMENTS);
			}
			y += 58;
		}
		if (globals.s_credits_in_mainmenu)
		{
			if (m_gui_my.Button(PlatformUtils.GuiRect(50, y, 220, 50), "Credits"))
			{
				gui_victory_finished_game_level.s_from_main_menu = true;
				m_loading_screen = false;
				// The credits are the last scene in the build, loaded without the loading screen.
				m_load_level_ix = Application.levelCount - 1;
			}
			y += 58;
		}
		if (m_gui_my.Button(PlatformUtils.GuiRect(50, y, 220, 50), "Exit"))
			BillingSystem.ExitApp();
	}

	/// <summary>
	/// Mission i starts at its loading scene, s_first_mission_level_ix + 2i, with a fresh arcade
	/// game.
	/// </summary>
	public virtual void GUIMissions()
	{
		globals.ShadowText(PlatformUtils.GuiRect(0, 5, 320, 40), "Select mission", new Color(1f, 1f, 1f, 1f));
		// Lists missions up to the unlocked one, capped at the last mission, unless all are
		// unlocked; buttons are 37 units apart from y 50, so mission 3 sits at y 161.
		int last_ix = globals.s_all_missions_unlocked ? globals.s_last_missions_ix : Mathf.Min(s_mission_unlocked_ix, globals.s_last_missions_ix);
		for (int i = 0; i <= last_ix; i++)
		{
			if (m_gui_my.Button(PlatformUtils.GuiRect(20, 50 + i * 37, 280, 33), globals.GetMissionName(i), "button_small"))
			{
				globals.ClearCheckpoint(eGameMode.GM_ARCADE);
				m_loading_screen = true;
				// Each mission spans two scenes, its loading scene first: if
				// s_first_mission_level_ix were 2, mission 3 would load scene 8.
				m_load_level_ix = globals.s_first_mission_level_ix + 2 * i;
			}
		}
		if (m_gui_my.ButtonCancel(PlatformUtils.GuiRect(100, 430, 120, 40), "Back"))
			SetMenu(eMenuType.MENU_MAINMENU);
	}

	public virtual void GUIMessages()
	{
		GUI.Box(PlatformUtils.GuiRect(17, 97, 286, 246), string.Empty, new GUIStyle("box_2_dark"));
		// Lines stack 50 units apart from y 120, so with all three messages the last is at y 220,
		// above the OK button at y 280.
		float y = 120;
		if (s_game_over)
		{
			globals.ShadowText(PlatformUtils.GuiRect(20, y, 280, 40), "Game over", new Color(1f, 1f, 1f, 1f));
			y += 50;
		}
		if (s_show_high_score_msg)
		{
			globals.ShadowText(PlatformUtils.GuiRect(20, y, 280, 40), "New high score!", GUIMy.s_color_gold);
			y += 50;
		}
		if (s_new_difficulty_unlocked)
			globals.ShadowText(PlatformUtils.GuiRect(20, y, 280, 40), "New difficulty unlocked!", GUIMy.s_color_gold);
		if (m_gui_my.ButtonAccept(PlatformUtils.GuiRect(100, 280, 120, 50), "OK"))
		{
			s_game_over = false;
			s_show_high_score_msg = false;
			s_new_difficulty_unlocked = false;
			m_gui_my.InitFocus(0);
		}
	}

	/// <summary>
	/// Offered after the last mission: the next game is played on the chosen difficulty.
	/// </summary>
	public virtual void GUIDifficulty()
	{
		globals.ShadowText(PlatformUtils.GuiRect(0, 60, 320, 40), "Select difficulty", new Color(1f, 1f, 1f, 1f));
		// One button per unlocked difficulty, 60 units apart from y 130; the choice is stored in
		// globals.s_difficulty.
		for (int i = 0; i <= globals.s_unlocked_difficulty; i++)
		{
			if (m_gui_my.Button(PlatformUtils.GuiRect(50, 130 + i * 60, 220, 50), GetDifficultyName(i)))
			{
				globals.s_difficulty = i;
				s_show_difficulty_selection = false;
				m_gui_my.InitFocus(0);
			}
		}
	}

	private static string GetDifficultyName(int _difficulty)
	{
		return globals.s_rennetix_version ? s_difficulty_texts_translated[_difficulty] : s_difficulty_texts[_difficulty];
	}

	/// <summary>
	/// One block per unlocked difficulty: its name, then rank, score and completed percentage.
	/// </summary>
	public virtual void GUIScores()
	{
		globals.ShadowText(PlatformUtils.GuiRect(0, 5, 320, 40), "High Scores", new Color(1f, 1f, 1f, 1f));
		// Each tier adds a 22-unit heading and 20 units per entry: three full tiers end at y 50 +
		// 3 × 122 = 416, above Back at y 430.
		float y = 50;
		for (int d = 0; d <= globals.s_unlocked_difficulty; d++)
		{
			globals.ShadowTextSmall(PlatformUtils.GuiRect(0, y, 320, 22), GetDifficultyName(d), GUIMy.s_color_gold, eTextAlign.TA_CENTER, false);
			y += 22;
			ArrayList scores = LoadHighScores(d);
			for (int i = 0; i < scores.Count; i++)
			{
				PlayerScoreData data = scores[i] as PlayerScoreData;
				globals.ShadowTextSmall(PlatformUtils.GuiRect(20, y, 40, 20), (i + 1) + ".", new Color(1f, 1f, 1f, 1f), eTextAlign.TA_LEFT, false);
				globals.ShadowTextSmall(PlatformUtils.GuiRect(60, y, 140, 20), data.score.ToString(), new Color(1f, 1f, 1f, 1f), eTextAlign.TA_RIGHT, false);
				globals.ShadowTextSmall(PlatformUtils.GuiRect(200, y, 100, 20), data.completed + " %", new Color(1f, 1f, 1f, 1f), eTextAlign.TA_RIGHT, false);
				y += 20;
			}
		}
		if (m_gui_my.ButtonCancel(PlatformUtils.GuiRect(100, 430, 120, 40), "Back"))
			SetMenu(eMenuType.MENU_MAINMENU);
	}

	/// <summary>
	/// Pages of ACHIEVEMENTS_PER_PAGE rows. A done achievement not yet collected has a Collect
	/// button that pays its coins.
	/// </summary>
	public virtual void GUIAchievements()
	{
		globals.ShadowText(PlatformUtils.GuiRect(0, 5, 320, 40), "Achievements", new Color(1f, 1f, 1f, 1f));
		AchievementMy[] achievements = Achievements.s_achievements;
		// Rounds up: 15 achievements give (15 + 6) / 7 = 3 pages. With none, pages is 0 and both
		// arrows are disabled.
		int pages = (achievements.Length + ACHIEVEMENTS_PER_PAGE - 1) / ACHIEVEMENTS_PER_PAGE;
		for (int row = 0; row < ACHIEVEMENTS_PER_PAGE; row++)
		{
			int i = m_achievements_page * ACHIEVEMENTS_PER_PAGE + row;
			if (i >= achievements.Length)
				break;
			AchievementMy ach = achievements[i];
			float y = 50 + row * 50;
			// The tint greys only the icon of an achievement not yet done; it is set back to white
			// before the texts are drawn.
			GUI.color = ach.done ? new Color(1f, 1f, 1f, 1f) : new Color(0.3f, 0.3f, 0.3f, 0.75f);
			if (ach.icon)
				GUI.DrawTexture(PlatformUtils.GuiRect(5, y + 5, 36, 36), ach.icon);
			GUI.color = new Color(1f, 1f, 1f, 1f);
			globals.ShadowTextSmall(PlatformUtils.GuiRect(46, y, 184, 26), ach.text_1, ach.done ? GUIMy.s_color_gold : new Color(1f, 1f, 1f, 1f), eTextAlign.TA_LEFT, false);
			if (ach.mission_ix >= 0)
				globals.ShadowTextSmall(PlatformUtils.GuiRect(46, y + 24, 184, 22), globals.GetMissionName(ach.mission_ix), new Color(0.7f, 0.7f, 0.7f, 1f), eTextAlign.TA_LEFT, false);
			if (ach.collected)
				globals.ShadowTextSmall(PlatformUtils.GuiRect(230, y, 85, 46), "Collected", new Color(1f, 1f, 1f, 1f), eTextAlign.TA_CENTER);
			else if (ach.done && m_gui_my.Button(PlatformUtils.GuiRect(230, y + 5, 85, 36), "Collect", "button_small"))
			{
				// The coins are added to the saved total, not to what a left mission held.
				player_controller.s_player_coins = PlayerPrefs.GetInt("player_coins");
				Achievements.CollectAchievement(ach);
			}
		}
		// GUI.enabled greys the arrow at either end; it is set back to true before the page label
		// and Back are drawn.
		GUI.enabled = m_achievements_page > 0;
		if (m_gui_my.Button(PlatformUtils.GuiRect(10, 395, 70, 30), "<", "button_small"))
			m_achievements_page--;
		GUI.enabled = m_achievements_page < pages - 1;
		if (m_gui_my.Button(PlatformUtils.GuiRect(240, 395, 70, 30), ">", "button_small"))
			m_achievements_page++;
		GUI.enabled = true;
		globals.ShadowTextSmall(PlatformUtils.GuiRect(80, 395, 160, 30), (m_achievements_page + 1) + " / " + pages, new Color(1f, 1f, 1f, 1f), eTextAlign.TA_CENTER, false);
		if (m_gui_my.ButtonCancel(PlatformUtils.GuiRect(100, 435, 120, 40), "Back"))
			SetMenu(eMenuType.MENU_MAINMENU);
	}

	/// <summary>
	/// The saved entries of a difficulty tier (0..2), best first.
	/// </summary>
	private static ArrayList LoadHighScores(int _difficulty)
	{
		ArrayList scores = new ArrayList();
		// Stops at the first missing key, so only entries saved from index 0 without a gap are
		// read, five at most.
		for (int i = 0; i < MAX_HIGH_SCORES && PlayerPrefs.HasKey("high_score" + _difficulty + "_" + i); i++)
		{
			PlayerScoreData data = new PlayerScoreData();
			data.score = PlayerPrefs.GetInt("high_score" + _difficulty + "_" + i);
			data.completed = PlayerPrefs.GetInt("high_score_completed" + _difficulty + "_" + i);
			scores.Add(data);
		}
		return scores;
	}

	/// <summary>
	/// Adds the result to its difficulty tier (difficulty % 3) and keeps the best MAX_HIGH_SCORES.
	/// </summary>
	public static void SaveNewHighScore(int score, int completed, int difficulty)
	{
		// Difficulties above 2 share a tier: difficulty 4 is saved with tier 1.
		int tier = difficulty % 3;
		ArrayList scores = LoadHighScores(tier);
		PlayerScoreData data = new PlayerScoreData();
		data.score = score;
		data.completed = completed;
		scores.Add(data);
		scores.Sort(new ScoreComparer());
		// Only keys 0..4 are written, so with five saved entries plus the new one, the entry
		// sorted sixth is dropped.
		for (int i = 0; i < Mathf.Min(scores.Count, MAX_HIGH_SCORES); i++)
		{
			data = scores[i] as PlayerScoreData;
			PlayerPrefs.SetInt("high_score" + tier + "_" + i, data.score);
			PlayerPrefs.SetInt("high_score_completed" + tier + "_" + i, data.completed);
		}
	}
}
