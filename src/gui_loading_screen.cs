/*
 * Shows a loading screen and then loads the next scene index. Awake may force landscape in the
 * first scene from a saved PlayerPrefs choice, picks the mission name for the current scene index,
 * and sets up the cursor, wide GUI and ads. OnGUI draws the background, Loading... text, mission
 * name and mode text, and counts repaint passes. After more than five passes it loads
 * Application.loadedLevel + 1, but waits longer in the first scene while the screen turns to
 * landscape.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object=UnityEngine.Object;
using Input=InputMy;
using Random=UnityEngine.Random;
using Screen=UnityEngine.Screen;

[System.Serializable]
public class gui_loading_screen : MonoBehaviour
{
    public GUISkin mySkin;

    public Texture loading_texture;
    public bool show_loading_text;
    public bool full_screen;
    private int frame_cnt;
    private string m_mission_name;
    public gui_loading_screen()
    {
        show_loading_text = true;
        full_screen = true;
        // A single space is shown as the mission name when the scene does not map to a mission.
        m_mission_name = " ";
    }

    public override void Awake()
    {
        frame_cnt = 0;
        if (PlatformUtils.IsPortraitLandsapeChangeAllowed())
        {
            if (Application.loadedLevel == 0)
            {
                string orientation_key = "xperia_screen_orientation";
                int default_orientation;
                if (globals.IsSonyXperiaPlay())
                {
                    default_orientation = 0;
                }
                else
                {
                    default_orientation = 1;
                }
                // The saved orientation defaults to 0 on Sony Xperia Play and to 1 otherwise; only
                // 0 forces LandscapeLeft.
                int screen_orientation = PlayerPrefs.GetInt(orientation_key, default_orientation);
                if (screen_orientation == 0)
                {
                    Screen.orientation = ScreenOrientation.LandscapeLeft;
                }
            }
        }
        if (globals.s_chinese_version || PlatformUtils.IsLandscape())
        {
            Texture texture = GUIMy.LoadGUITexture(loading_texture.name);
            if (texture)
            {
                loading_texture = texture;
            }
        }
        if (show_loading_text)
        {
            // Two consecutive scene indices share one mission index. With a first mission index of
            // 3, scenes 3 and 4 give mission 0 and scene 5 gives mission 1. Scene 2 would also
            // give 0 because integer division truncates toward zero, which is why the >= check is
            // needed.
            int mission_ix = (Application.loadedLevel - globals.s_first_mission_level_ix) / 2;
            if (Application.loadedLevel >= globals.s_first_mission_level_ix && mission_ix < globals.s_mission_info_list.Length)
			{
                m_mission_name = globals.GetMissionName(mission_ix);
			}
        }
        GUIMy.HideCursor();
        if (PlatformUtils.IsLandscape())
        {
            PlatformUtils.SetWideGui(true);
        }
        AdsUtils.ShowAds();
        AdsUtils.RequestFreshAd();
    }

    public override void OnGUI()
    {
        if (mySkin)
        {
            GUI.skin = mySkin;
        }
        if (loading_texture)
        {
            GUI.Label(PlatformUtils.GuiRect(160f, 240f, 20f, 20f), " ");
            if (full_screen)
            {
                if (PlatformUtils.IsLandscape())
                {
                    GUI.DrawTexture(PlatformUtils.GuiRectWide(0, 0, 854f, 480f), loading_texture, ScaleMode.StretchToFill, false);
                }
                else
                {
                    GUI.DrawTexture(PlatformUtils.GuiRectFull(globals.s_ads_enabled), loading_texture, ScaleMode.StretchToFill, false);
                }
            }
            else
            {
                // When not full screen, the texture is scaled and cropped into the 320x480
                // portrait rect.
                GUI.DrawTexture(PlatformUtils.GuiRect(0f, 0f, 320f, 480f), loading_texture, ScaleMode.ScaleAndCrop, false);
            }
        }
        if (show_loading_text)
        {
            globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 50, 320, 50), "Loading...", new Color(2.0F, 2.0F, 2.0F, 1.0F));
            Matrix4x4 old_matrix = GUI.matrix;
            // Landscape places the mission name higher and in a shorter rect.
            Rect mission_rect = PlatformUtils.GuiRect(0, (!PlatformUtils.IsLandscape()) ? 375 : 360, 320, (!PlatformUtils.IsLandscape()) ? 60 : 45);
            // The same centring offset as on the game-over title keeps the name centred while
            // scaled by 1.5.
            Vector3 translation = new Vector3(-mission_rect.x * 0.5F - mission_rect.width * 0.25F, -mission_rect.y * 0.5F - mission_rect.height * 0.25F, 0f);
            GUI.matrix = Matrix4x4.TRS(translation, Quaternion.identity, new Vector3(1.5F, 1.5F, 1.5F));
            globals.EmbosedText(mission_rect, m_mission_name, new Color(0.0F, 0.0F, 0.0F, 1.0F), false);
            GUI.matrix = old_matrix;
            globals.EmbosedText(PlatformUtils.GuiRect(0, (!PlatformUtils.IsLandscape()) ? 440f : 425f, 320f, 40f), globals.GetGameModeAndDifficultyText(), new Color(0.2F, 0.1F, 0.05F, 1.0F));
        }
        // Counting only Repaint passes makes frame_cnt track drawn frames rather than every OnGUI
        // call.
        if (Input.eventType == EventType.Repaint)
        {
            if (frame_cnt > 5)
            {
                if (PlatformUtils.IsPortraitLandsapeChangeAllowed())
                {
                    if (Application.loadedLevel == 0)
                    {
                        if (Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)
                        {
                            // In the first scene, if the orientation is already landscape but
                            // PlatformUtils does not yet report it, loading waits for up to 120
                            // repaints for the rotation to take effect.
                            if (!PlatformUtils.IsLandscape() && frame_cnt < 120)
                            {
                                frame_cnt++;
                                return;
                            }
                        }
                    }
                }
                if (globals.s_chinese_version)
                {
                    // Chinese builds release the loading texture and unload unused assets before
                    // the next scene loads.
                    loading_texture = null;
                    Resources.UnloadUnusedAssets();
                }
                Application.LoadLevel(Application.loadedLevel + 1);
            }
            frame_cnt++;
        }
    }
}
