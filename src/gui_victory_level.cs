/*
 * Shows the stage-complete screen with score and coin totals and a Continue button that returns to
 * the main menu. Awake restarts the music, picks an enemy texture set from s_stast_type_name,
 * swaps in a GUI texture and derives m_total_score from saved prefs. Start fills sample statistics
 * in debug runs and works out m_continue_enabled in survival mode. OnGUI draws the screen and,
 * once Continue sets m_load_next_level, loads the main menu on the next pass.
 */
using UnityEngine;
using System;

[Serializable]
public class gui_victory_level : MonoBehaviour
{
	public GUISkin mySkin;

	public Texture gui_victory_texture;
	public Texture new_icon_texture;
	public Color color_total_score = new Color(1, 1, 1, 1);
	public Color color_mission_score = new Color(1, 1, 1, 1);
	public Color color_kill_percentage = new Color(1, 1, 1, 1);
	public Color color_highest_score = new Color(1, 1, 1, 1);

	public Texture[] enemy_textures;
	public Texture[] enemy_textures_siberia;
	public Texture[] enemy_textures_egypt;
	public Texture[] enemy_textures_sea;
	public Texture[] enemy_textures_normandy;

	public static bool s_show_full_version_info = false;
	
	/// <summary>
	/// Best results from before this run, set outside this class; s_last_highest_mission_score
	/// adjusts m_total_score.
	/// </summary>
	public static int s_last_highest_total_score;
	public static int s_last_highest_mission_score;
	public static int s_last_highest_kill_percentage;
	/// <summary>
	/// Set by gui_victory from globals.s_gizmo_dir; any value not matched in Awake, including this
	/// default, selects enemy_textures.
	/// </summary>
	public static string s_stast_type_name = "green";

	//------------------------------------
	private bool m_load_next_level = false;
	private bool m_load_main_menu = false;
	
	private Texture[] m_enemy_textures;
	
	private GUIMy m_gui_my;
	private int m_total_score = 0;
	private bool m_continue_enabled = true;

	/// <summary>
	/// Shared layout: labels end at x 155, and values fill 155 to 225.
	/// </summary>
	public static int m_score_1_col_x = 155;
	public static int m_score_1_col_w = 70;
	public static int m_score_2_col_x = 255;

	
	public virtual void Awake()
	{
		// Added at runtime to supply the focus-aware ButtonAccept used in OnGUI.
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
		
		// The saved music volume, defaulting to full, scales the music source's own volume.
		float music_volume = 1.0f;
		if (PlayerPrefs.HasKey("music_volume")) music_volume = PlayerPrefs.GetFloat("music_volume");
		
		GameObject music_go = GameObject.Find("Music");
		AudioSource au = music_go? music_go.audio :null;
		if(au)
		{
			au.ignoreListenerVolume = true;
			au.volume  =  au.volume*music_volume;
			au.minDistance  =  20000;
			au.maxDistance  =  20000;
			au.Play();
		}
		// Names must match exactly; "normandia" selects enemy_textures_normandy.
		if(s_stast_type_name == "siberia") m_enemy_textures = enemy_textures_siberia;
		else if(s_stast_type_name == "sea") m_enemy_textures = enemy_textures_sea;
		else if(s_stast_type_name == "egypt") m_enemy_textures = enemy_textures_egypt;
		else if(s_stast_type_name == "normandia") m_enemy_textures = enemy_textures_normandy;
		else m_enemy_textures = enemy_textures;
		
		if(globals.s_chinese_version || PlatformUtils.IsLandscape())
		{
			Texture texture = GUIMy.LoadGUITexture(gui_victory_texture.name);
			if(texture) gui_victory_texture = texture;
		}
		
		// When this run's mission score is below the previous best, the shortfall is subtracted:
		// saved 23000, best 12000 and run 10000 give 23000 - 2000 = 21000. A run at or above the
		// best leaves it unchanged.
		m_total_score = PlayerPrefs.GetInt(globals.GetTotalScoreID(), 0);
		if(globals.s_mission_score < s_last_highest_mission_score)
			m_total_score -= s_last_highest_mission_score - globals.s_mission_score;
		
		AdsUtils.ShowAds();
		AdsUtils.RequestFreshAd();
		GUIMy.ShowCursor();
		if(PlatformUtils.IsLandscape())
		{
			PlatformUtils.SetWideGui(true);
		}
	}
	
	public virtual void Start()
	{
		// In debug runs with no stats yet, sample values are filled in: entry 0 is skipped and
		// entry di gets di kills of (di+1)*2 spawned, e.g. 5 of 12. Indices reach 29, so
		// InitStatsArrays must create at least 30 entries.
		if(globals.s_debug && globals.s_stats_killed == null)
		{
			globals.InitStatsArrays();
			for(int di = 0; di < 30; di++)
			{
				if(di == 0) continue;
				globals.s_stats_killed[di] = di;
				globals.s_stats_spawned[di] = (di+1)*2;
			}
			globals.s_destroyed_enemies_count = 6;
			globals.s_spawned_enemies_count = 50;
			globals.s_mission_score = 15000;
			m_total_score = 23000;
			s_last_highest_total_score = 20000;
			s_last_highest_mission_score = 12000;
			s_last_highest_kill_percentage = 10;
			
			// The same shortfall rule as in Awake, on the sample numbers: 15000 is not below
			// 12000, so 23000 stays.
			if(globals.s_mission_score < s_last_highest_mission_score)
				m_total_score -= s_last_highest_mission_score - globals.s_mission_score;
		}

		InputMy.ClearState();
		
		// The checkpoint's offset from the first mission level is halved to give a mission index,
		// e.g. first+6 gives 3. Continue counts as enabled only if that mission is unlocked.
		if( globals.IsSurvival())
		{
			int missionCheckpointIndex = (globals.LoadCheckpointLevelIndex( (eGameMode) globals.s_game_mode) 
					- globals.s_first_mission_level_ix)/2;
			m_continue_enabled = missionCheckpointIndex <= gui_main_menu.s_mission_unlocked_ix;
		}
	}

	public virtual void OnGUI () 
	{
		GUI.skin = mySkin;
		
		// The flag set by Continue loads the main menu level.
		if( m_load_next_level)
			globals.LoadLevelMy( globals.s_mainmenu_level_ix, false);
		else
		{
			GUI.Label(PlatformUtils.GuiRect(160, 240, 20, 20)," ");
			
			// The background is skipped when no texture is assigned.
			if( gui_victory_texture)
				if( PlatformUtils.IsLandscape())
					GUI.DrawTexture( PlatformUtils.GuiRectWide(0,0,854,480), gui_victory_texture, ScaleMode.StretchToFill, false);
				else
					GUI.DrawTexture( PlatformUtils.GuiRectFull(), gui_victory_texture, ScaleMode.StretchToFill, false);
			
			globals.EmbosedText(PlatformUtils.GuiRect(0, 70, 320, 30), "Congratulation", new Color(0.2f, 0.1f, 0.05f), true);
			
			//-- mission number text -----------------------
			globals.EmbosedText(PlatformUtils.GuiRect(0, 100, 320, 30), globals.GetGameModeAndDifficultyText(), new Color(0, 0, 0), false);
			globals.EmbosedText(PlatformUtils.GuiRect(0, 130, 320, 30), "Stage Completed", new Color(0.2f, 0.1f, 0.05f), true);
			
			//-- shooting infos -----------------------
			GUIMy.BoxColored(PlatformUtils.GuiRect(0, 185, 320, 30), color_total_score);
			GUIMy.BoxColored(PlatformUtils.GuiRect(0, 215, 320, 30), color_mission_score);
			GUIMy.BoxColored(PlatformUtils.GuiRect(0, 245, 320, 30), color_kill_percentage);
			
			// Labels are right-aligned to end at m_score_1_col_x; "Completed:" starts 50 further
			// left with 50 more width, so it ends there too.
			globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 185, m_score_1_col_x, 30), "Score:", new Color(2, 2, 2, 1), eTextAlign.TA_RIGHT);
			globals.ShadowTextSmall(PlatformUtils.GuiRect(-50, 215, m_score_1_col_x+50, 30), "Completed:", new Color(2, 2, 2, 1), eTextAlign.TA_RIGHT);
			globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 245, m_score_1_col_x, 30), "Coins:", new Color(1f, 0.8f, 0, 1), eTextAlign.TA_RIGHT, true);
			
			globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_1_col_x, 185, m_score_1_col_w, 30), 
				player_controller.s_player_score.ToString(), new Color(2, 2, 2, 1), eTextAlign.TA_RIGHT, false);
			// Completion always shows a fixed 100 %.
			globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_1_col_x, 215, 70, 30), "100 %", new Color(2, 2, 2, 1), eTextAlign.TA_RIGHT, false);
			globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_1_col_x, 245, m_score_1_col_w, 30), 
				player_controller.s_player_coins.ToString(), new Color(1f, 0.8f, 0, 1), eTextAlign.TA_RIGHT, false);
			
			//-- continue button -----------------------
			if( m_gui_my.ButtonAccept(PlatformUtils.IsLandscape()? PlatformUtils.GuiRect(40,400, 240, 40): PlatformUtils.GuiRectFullY(40,400, 240, 40), "Continue"))
			{
				m_load_next_level = true;
			}
		}
	}
};
