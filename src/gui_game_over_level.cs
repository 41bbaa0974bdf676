/*
 * Runs the game-over scene. Awake restores music volume from PlayerPrefs, swaps in an alternate
 * background for some builds, and shows ads and the cursor; Start clears InputMy state and Update
 * refreshes it each frame. OnGUI draws the background, a title scaled by 1.5, and rows for score,
 * completion percentage and diamonds read from player_controller statics, followed by an Exit to
 * menu button. Pressing that button sets m_load_main_menu, and the next OnGUI pass shows
 * Loading... and loads the main menu instead of drawing the screen.
 */
using System;
using UnityEngine;
using Object=UnityEngine.Object;
using Input=InputMy;
using Random=UnityEngine.Random;
using Screen=UnityEngine.Screen;

[System.Serializable]
public class gui_game_over_level : MonoBehaviour
{
    public GUISkin mySkin;

    public Texture gui_game_over_texture;
	public Color color_total_score;
    public Color color_mission_score;
    public Color color_kill_percentage;
    public Color color_highest_score;

    private bool m_load_main_menu;
    private bool m_retry;
    private GUIMy m_gui_my;

    /// <summary>
    /// Layout columns in GUI units: labels right-align in the 0 to 155 span, and values right-align
    /// in the 155 to 225 span.
    /// </summary>
    public static int m_score_1_col_x;
    public static int m_score_1_col_w;
    public static int m_score_2_col_x;

    public gui_game_over_level()
    {
        // game result colors
		color_total_score = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        color_mission_score = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        color_kill_percentage = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        color_highest_score = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    static gui_game_over_level()
    {
        m_score_1_col_x = 155;
        m_score_1_col_w = 70;
        m_score_2_col_x = 255;
    }

    public override void Awake()
    {
        m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
        // Full volume is the default when no music_volume has been saved.
        float music_volume = 1.0F;
        if (PlayerPrefs.HasKey("music_volume"))
        {
            music_volume = PlayerPrefs.GetFloat("music_volume");
        }
        GameObject music_object = GameObject.Find("Music");
        // A missing Music object gives a null source, which skips the audio setup.
        AudioSource music = !music_object ? null : music_object.audio;
        if (music)
        {
            // ignoreListenerVolume stops AudioListener.volume from scaling the music, and equal
            // min and max distances of 20000 keep it from fading with distance.
            music.ignoreListenerVolume = true;
            music.volume = music_volume;
            music.minDistance = 20000;
            music.maxDistance = 20000;
            music.Play();
        }
        // For these builds a texture of the same name is loaded through GUIMy; if nothing comes
        // back, the texture assigned in the inspector stays in use.
        if (globals.s_chinese_version || PlatformUtils.IsLandscape())
        {
            Texture texture = GUIMy.LoadGUITexture(gui_game_over_texture.name);
            if (texture)
            {
                gui_game_over_texture = texture;
            }
        }
        AdsUtils.ShowAds();
        AdsUtils.RequestFreshAd();
		GUIMy.ShowCursor();

        if (PlatformUtils.IsLandscape())
        {
            PlatformUtils.SetWideGui(true);
        }
    }

    public override void Start()
    {
        InputMy.ClearState();
    }

    public override void Update()
    {
        InputMy.UpdateState();
    }

    public override void OnGUI()
    {
        GUI.skin = mySkin;
        GUI.Label(PlatformUtils.GuiRect(160f, 240f, 20f, 20f), " ");
        if (gui_game_over_texture)
        {
            if (PlatformUtils.IsLandscape())
            {
                // Landscape draws the background across the wide 854x480 GUI space instead of the
                // full portrait rect.
                GUI.DrawTexture(PlatformUtils.GuiRectWide(0, 0, 854f, 480f), gui_game_over_texture, ScaleMode.StretchToFill, false);
            }
            else
            {
                GUI.DrawTexture(PlatformUtils.GuiRectFull(globals.s_ads_enabled), gui_game_over_texture, ScaleMode.StretchToFill, false);
            }
        }

        // Once the button has set this flag, each pass only draws Loading... and requests the menu
        // level, then returns before the score screen is drawn.
        if (m_load_main_menu)
        {
            globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 50, 320, 50), "Loading...", new Color(2.0F, 2.0F, 2.0F, 1.0F));
			
            Time.timeScale = 1.0F;
            // Chinese builds drop the background reference and unload unused assets before the
            // level change to free its memory.
            if (globals.s_chinese_version)
            {
                gui_game_over_texture = null;
                Resources.UnloadUnusedAssets();
            }
            globals.LoadLevelMy(globals.s_mainmenu_level_ix, false);
            return;
        }
        
        if (m_retry)
        {
            Time.timeScale = 1.0F;
            if (globals.s_chinese_version)
            {
                gui_game_over_texture = null;
                Resources.UnloadUnusedAssets();
            }
            globals.LoadCheckpointAndLevel();
            return;
        }

        Matrix4x4 old_matrix = GUI.matrix;
        Rect title_rect = PlatformUtils.GuiRect(0, 50, 320, 80);
        // This offset keeps the rect centred while scaling it by 1.5; for a rect at x 0, y 50,
        // 320x80 the offset is (-80, -45), so the scaled rect spans x -80 to 400 and y 30 to 150,
        // with the same centre at (160, 90).
        Vector3 translation = new Vector3(-title_rect.x * 0.5F - title_rect.width * 0.25F, -title_rect.y * 0.5F - title_rect.height * 0.25F, 0f);
        GUI.matrix = Matrix4x4.TRS(translation, Quaternion.identity, new Vector3(1.5F, 1.5F, 1.5F));

        globals.EmbosedText(title_rect, "Game over", new Color(0.0F, 0.0F, 0.0F, 1.0F));
        // Restoring the matrix keeps the rows below unscaled.
        GUI.matrix = old_matrix;
        GUIMy.BoxColored(PlatformUtils.GuiRect(0, 185, 320, 30), color_total_score);
        GUIMy.BoxColored(PlatformUtils.GuiRect(0, 215, 320, 30), color_mission_score);
        GUIMy.BoxColored(PlatformUtils.GuiRect(0, 245, 320, 30), color_kill_percentage);
        GUIMy.BoxColored(PlatformUtils.GuiRect(0, 275, 320, 30), color_highest_score);
        globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 185, m_score_1_col_x, 30), "Score:", new Color(2.0F, 2.0F, 2.0F, 1.0F), eTextAlign.TA_RIGHT);
        // This label's rect starts at -50 so the longer text has room, yet it still ends at x 155
        // like the other labels.
        globals.ShadowTextSmall(PlatformUtils.GuiRect(-50, 215, m_score_1_col_x + 50, 30), "Completed:", new Color(2.0F, 2.0F, 2.0F, 1.0F), eTextAlign.TA_RIGHT);
        globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 245, m_score_1_col_x, 30), "Diamonds:", new Color(1.0F, 0.8F, 0.0F, 1.0F), eTextAlign.TA_RIGHT, true);
        globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_1_col_x, 185, m_score_1_col_w, 30), Convert.ToString(player_controller.s_player_score), new Color(2.0F, 2.0F, 2.0F, 1.0F), eTextAlign.TA_RIGHT);
        globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_1_col_x, 215, 70, 30), player_controller.s_last_completed_percentage + " %", new Color(2.0F, 2.0F, 2.0F, 1.0F), eTextAlign.TA_RIGHT);
        globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_1_col_x, 245, m_score_1_col_w, 30), Convert.ToString(player_controller.s_player_coins), new Color(1.0F, 0.8F, 0.0F, 1.0F), eTextAlign.TA_RIGHT);
        m_gui_my.BeginKeys();
        if (m_gui_my.Button(PlatformUtils.GuiRect(50, 420, 220, 50), "Exit to menu"))
        {
            // Ads are hidden before the menu loads.
            AdsUtils.HideAds();
            m_load_main_menu = true;
        }
        m_gui_my.EndKeys();
        // The cursor is drawn last so it appears above every other GUI element.
        GUIMy.RenderCursor();
    }
}
