/*
 * Draws the in-level overlay screens with Unity's immediate-mode GUI. When a level loads it shows
 * a plane-selection screen once, and after that it shows the pause menu, an exit confirmation, a
 * full-game purchase offer and step-by-step tutorial prompts. OnGUI drives everything from one
 * integer phase, m_state, which fades screens in and out on the realtime clock. m_menu_type and
 * the static s_buy_full_game and s_tutorial_state choose which screen is drawn. OnShowPauseMenu
 * resets the phase before the overlay is shown again, and closing a screen deactivates the object
 * and unpauses the world. Purchases go through BillingSystem, whose results are polled every frame
 * and applied here.
 */
using System;
using UnityEngine;
[Serializable]
public class gui_pause_menu : MonoBehaviour
{
    public GUISkin mySkin;
    
    /// <summary>
    /// Upper bound of the debug camera-position slider in GUIPauseMenu, in the same units as the
    /// camera's z distance from its start position.
    /// </summary>
    public int level_length = 6500;
    
    public AudioSource pause_sound;
    
    public Texture close_icon;
    
    public Texture extra_reward_texture;
    
    public Texture redeem_texture;
    
    public Texture shop_icon_texture;
    
    public Texture super_rockets_icon_texture;
    
    public Texture hand_icon_texture;
    
    public Texture start_game_button;
    
    private gui_settings m_gui_settings;
    
    private float m_debug_pos;
    
    /// <summary>
    /// Screen phase read by OnGUI. 0 fades in and becomes 2, which is the only phase where buttons
    /// act. 3 fades out and becomes 5. 5 closes the overlay and moves to 6. 666 is a short tutorial
    /// input lock that returns to 2. The plane-selection screen uses 0, 2 and 3 with its own
    /// timing.
    /// </summary>
    private int m_state;
    
    /// <summary>
    /// Realtime stamp of when the current fade or delay began. realtimeSinceStartup keeps advancing
    /// even when Time.timeScale is 0, so fades still run while the game is paused.
    /// </summary>
    private float m_fade_in_start_time;
    
    /// <summary>
    /// True from Start until the plane-selection fade-out ends. While it is set, OnGUI draws only
    /// the selection screen. Afterwards the same object serves as the pause overlay.
    /// </summary>
    private bool m_level_loaded_screen;
    
    /// <summary>
    /// Set by the Yes button of the exit confirmation. From then on, each OnGUI pass loads the main
    /// menu and draws nothing else.
    /// </summary>
    private bool m_load_main_menu;
    
    /// <summary>
    /// GUIMy helpers created in Awake. This one steers keyboard focus over the pause menu buttons.
    /// m_gui_exit does the same for the exit confirmation and reads the cancel key on the purchase
    /// offer.
    /// </summary>
    private GUIMy m_gui_my;
    
    private GUIMy m_gui_exit;
    
    /// <summary>
    /// Set once the debug slider has moved by more than half a unit. While debug mode is on and
    /// this is set, the pause menu is drawn at quarter opacity without the dark backdrop, so the
    /// repositioned level stays visible behind it.
    /// </summary>
    private bool m_debug_pos_changed;
    
    private Texture m_locked_icon;
    
    private float m_prev_button_click_time;
    
    /// <summary>
    /// When true, the paused overlay shows the full-game purchase offer instead of the pause menu.
    /// Awake clears it, and so does the close step after a successful purchase.
    /// </summary>
    public static bool s_buy_full_game;
    
    private ePauseMenuType m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;
    
    /// <summary>
    /// Current tutorial step. While it is not TS_NONE, the paused overlay runs GUITutorial instead
    /// of the pause menu or the offer.
    /// </summary>
    public static TutorialState s_tutorial_state = TutorialState.TS_NONE;
    
    public static Color s_tutorial_color_text_bkg = new Color(0.75f, 0.05f, 0.05f, 1f);
    
    public static float s_tutorial_text_size = 1.25f;
    
    public virtual void Awake()
    {
        // Both helpers are added to this GameObject at runtime. The exit helper is set horizontal
        // to match its side-by-side Yes/No buttons.
        m_gui_my = this.gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
        m_gui_exit = this.gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
        m_gui_exit.SetHorizontal(true);
        m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;
        m_gui_settings = this.GetComponent(typeof(gui_settings)) as gui_settings;
        if (pause_sound)
        {
            pause_sound.ignoreListenerVolume = true;
        }
        if (PlatformUtils.IsLandscape())
        {
            PlatformUtils.SetWideGui(false);
        }
        // Static fields keep their values across scene loads. Resetting them here keeps an offer
        // flag or tutorial step from an earlier level from reappearing when this component wakes.
        s_buy_full_game = false;
        s_tutorial_state = TutorialState.TS_NONE;
    }
    
    public virtual void Start()
    {
        m_locked_icon = gui_shop.s_instance.shop_locked;
        // The selection screen appears only once the main menu has initialized, or when the debug
        // flag forces it. Otherwise music starts and the object is deactivated until the pause
        // menu is needed.
        if (gui_main_menu.s_initialized || globals.s_debug_show_plane_select_always)
        {
            m_level_loaded_screen = true;
            // The conditional chooses the whole key. Without a checkpoint it reads
            // "last_selected_plane"; with one it reads "selected_plane" plus the game-mode suffix.
            // A missing key yields plane 0.
            player_controller.s_plane_model_ix = PlayerPrefs.GetInt((!globals.s_load_check_point ? "last_selected_plane" : "selected_plane" + globals.GetGMSufix()), 0);
            // Only indices 0, 2 and 3 can be chosen on this screen. Any other stored value, for
            // example 1, falls back to 0.
            if (player_controller.s_plane_model_ix != 0 && player_controller.s_plane_model_ix != 2 && player_controller.s_plane_model_ix != 3)
            {
                player_controller.s_plane_model_ix = 0;
            }
            // A stored plane that is still locked also falls back to 0: flame (2) without its
            // flame purchase, or fireball (3) without its fireball purchase.
            if ((!(BillingSystem.IsBought(BillingSystem.BIT_UNLOCK_PLANE_FLAME)) && player_controller.s_plane_model_ix == 2) || (!(BillingSystem.IsBought(BillingSystem.BIT_UNLOCK_PLANE_FIREBALL)) && player_controller.s_plane_model_ix == 3))
            {
                player_controller.s_plane_model_ix = 0;
            }
            player_controller.s_instance.UpdatePlaneModel();
        }
        else
        {
            if (gui_settings.GetMusic())
            {
                gui_settings.GetMusic().Play();
            }
            this.gameObject.active = false;
        }
        GUIMy.ShowCursor();
        GUIMy.HideSystemCursor();
        if (globals.s_ads_enabled)
        {
            if (PlatformUtils.GuiAdsOffset())
            {
                AdsUtils.ShowAds();
            }
            else
            {
                AdsUtils.HideAds();
            }
        }
        // Input state is cleared before the first Update, so the first key reads on this screen
        // start from an empty state.
        InputMy.ClearState();
    }
    
    public virtual void Update()
    {
        // Refreshes InputMy's key state once per frame. The arrow-key reads in OnGUI's plane
        // selection rely on this.
        InputMy.UpdateState();
    }
    
    public virtual void OnGUI()
    {
        // Skips the GUILayout pass. Every control here is placed with an explicit rect.
        this.useGUILayout = false;
        GUI.skin = mySkin;
        float deltaAlpha = default(float);
        bool reselectPlaneModelClick = false;
        if (m_level_loaded_screen)
        {
            // The selection screen has no fade-in. Phase 0 jumps straight to 2 and stamps the time
            // that the 0.3 s start delay below is measured from.
            if (m_state == 0)
            {
                m_fade_in_start_time = Time.realtimeSinceStartup;
                m_state = 2;
            }
            if (m_state == 2)
            {
                GUI.color = new Color(0f, 0f, 0f, 0.8f);
                GUI.DrawTexture(PlatformUtils.GuiRectFull(), m_gui_settings.white_texture);
                GUI.color = new Color(1f, 1f, 1f, 1f);
                int w = 310;
                int h = 140;
                int x = 5;
                // Three slots of h = 140 units are stacked from y 20, so the box is 20 + 3 * 140 =
                // 440 units tall in the 320-wide virtual layout.
                GUI.Box(PlatformUtils.GuiRect(0f, 0f, 320f, (20 + h * 3)), string.Empty, new GUIStyle("box_2_dark"));
                GUIMy.Label(PlatformUtils.GuiRect(0f, 1f, 320f, 25f), "Select plane", new GUIStyle("text_small"));
                int tempPlaneIndex = player_controller.s_plane_model_ix;
                // Slot buttons are drawn fully transparent and the plane pictures are drawn over
                // them afterwards. The buttons provide only the hit areas.
                GUI.color = new Color(1f, 1f, 1f, 0f);
                // Every selection control, including Start, is disabled while a purchase is
                // pending.
                GUI.enabled = !BillingSystem.IsWaiting();
                // Arrow keys mirror the slots: left or up selects plane 0, right selects the
                // fireball (3) and down selects the flame plane (2). The else-chain lets at most
                // one slot react per frame.
                if (GUI.Button(PlatformUtils.GuiRect(x, 20, w, h), string.Empty) || InputMy.GetLeftKey() || InputMy.GetUpKey())
                {
                    // Activating the slot that is already selected sets reselectPlaneModelClick.
                    // Further down this starts the level exactly like the Start button, so a
                    // second tap on the same plane confirms it.
                    if (player_controller.s_plane_model_ix == 0)
                    {
                        reselectPlaneModelClick = true;
                    }
                    else
                    {
                        m_prev_button_click_time = Time.realtimeSinceStartup;
                    }
                    player_controller.s_plane_model_ix = 0;
                }
                else
                {
                    if (GUI.Button(PlatformUtils.GuiRect(x, (20 + h), w, h), string.Empty) || InputMy.GetRightKey())
                    {
                        if (player_controller.s_plane_model_ix == 3)
                        {
                            reselectPlaneModelClick = true;
                        }
                        else
                        {
                            m_prev_button_click_time = Time.realtimeSinceStartup;
                        }
                        // The fireball plane is paid for with in-game coins. With at least 3000
                        // coins and no pending purchase, SaveItemAndAddCoins records it and it is
                        // selected at once. With fewer coins the click leaves the selection
                        // unchanged, and the warning text drawn below stays visible.
                        if (BillingSystem.IsBought(BillingSystem.BIT_UNLOCK_PLANE_FIREBALL))
                        {
                            player_controller.s_plane_model_ix = 3;
                        }
                        else
                        {
                            if (!(BillingSystem.IsWaiting()) && player_controller.s_player_coins >= 3000)
                            {
                                BillingSystem.SaveItemAndAddCoins(BillingSystem.BIT_UNLOCK_PLANE_FIREBALL);
                                player_controller.s_plane_model_ix = 3;
                                player_controller.s_instance.UpdateScoreAndCoins();
                            }
                        }
                    }
                    else
                    {
                        // The flame slot is both active and drawn only when more than two planes
                        // are offered.
                        if (globals.s_plane_selection_count > 2)
                        {
                            if (GUI.Button(PlatformUtils.GuiRect(x, (20 + h * 2), w, h), string.Empty) || InputMy.GetDownKey())
                            {
                                // Unlike the fireball, a locked flame plane starts a BillingSystem
                                // store purchase. The selection changes later, when the finished
                                // result is polled below.
                                if (BillingSystem.IsBought(BillingSystem.BIT_UNLOCK_PLANE_FLAME))
                                {
                                    if (player_controller.s_plane_model_ix == 2)
                                    {
                                        reselectPlaneModelClick = true;
                                    }
                                    else
                                    {
                                        m_prev_button_click_time = Time.realtimeSinceStartup;
                                    }
                                    player_controller.s_plane_model_ix = 2;
                                }
                                else
                                {
                                    if (!(BillingSystem.IsWaiting()))
                                    {
                                        BillingSystem.Billing(BillingSystem.BIT_UNLOCK_PLANE_FLAME);
                                    }
                                }
                            }
                        }
                    }
                }
                // Rebuilds the player's plane model only when the index actually changed in this
                // frame's input.
                if (tempPlaneIndex != player_controller.s_plane_model_ix)
                {
                    player_controller.s_instance.UpdatePlaneModel();
                }
                GUI.color = new Color(1f, 1f, 1f, 1f);
                // Highlights the selected slot with a translucent cyan fill and an outline, inset
                // 3 units inside the slot.
                if (player_controller.s_plane_model_ix == 0)
                {
                    GUIMy.BoxColored(PlatformUtils.GuiRect(x + 3, 23, w - 6, h - 6), new Color(0f, 1f, 1f, 0.25f));
                    GUIMy.Rectangle(PlatformUtils.GuiRect(x + 3, 23, w - 6, h - 6));
                }
                else
                {
                    if (player_controller.s_plane_model_ix == 3)
                    {
                        GUIMy.BoxColored(PlatformUtils.GuiRect(x + 3, 23 + h, w - 6, h - 6), new Color(0f, 1f, 1f, 0.25f));
                        GUIMy.Rectangle(PlatformUtils.GuiRect(x + 3, 23 + h, w - 6, h - 6));
                    }
                    else
                    {
                        if (globals.s_plane_selection_count > 2 && player_controller.s_plane_model_ix == 2)
                        {
                            GUIMy.BoxColored(PlatformUtils.GuiRect(x + 3, 23 + h * 2, w - 6, h - 6), new Color(0f, 1f, 1f, 0.25f));
                            GUIMy.Rectangle(PlatformUtils.GuiRect(x + 3, 23 + h * 2, w - 6, h - 6));
                        }
                    }
                }
                // Plane 0 is always drawn at full color. A locked plane is drawn at half
                // brightness, with a lock icon in its corner and its price written over it.
                GUI.DrawTexture(PlatformUtils.GuiRect(x + 5, 25, w - 10, h - 10), player_controller.s_instance.plane_models_list[0].selection_texture);
                if (!(BillingSystem.IsBought(BillingSystem.BIT_UNLOCK_PLANE_FIREBALL)))
                {
                    GUI.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                }
                GUI.DrawTexture(PlatformUtils.GuiRect(x + 5, 25 + h, w - 10, h - 10), player_controller.s_instance.plane_models_list[3].selection_texture);
                GUI.color = new Color(1f, 1f, 1f, 1f);
                if (!(BillingSystem.IsBought(BillingSystem.BIT_UNLOCK_PLANE_FIREBALL)))
                {
                    GUI.DrawTexture(PlatformUtils.GuiRect(x + 5, 25 + h, 50, 50), m_locked_icon);
                    // The label lists the 3000-coin price and adds a "Not Enough Coins!" line
                    // whenever the player holds fewer than 3000 coins.
                    globals.EmbosedTextSmall(PlatformUtils.GuiRect(x + 5, 25 + h, w - 10, h - 10), TextsLibrary.LocalizeText("Buy Fireball Plane") + "\n3000" + TextsLibrary.LocalizeText("Coins") + (player_controller.s_player_coins >= 3000 ? string.Empty : "\n" + TextsLibrary.LocalizeText("Not Enough Coins!")), new Color(1f, 1f, 1f, 1f), new Color(0.75f, 0.05f, 0.05f, 1f), false);
                }
                if (globals.s_plane_selection_count > 2)
                {
                    if (!(BillingSystem.IsBought(BillingSystem.BIT_UNLOCK_PLANE_FLAME)))
                    {
                        GUI.color = new Color(0.5f, 0.5f, 0.5f, 1f);
                    }
                    GUI.DrawTexture(PlatformUtils.GuiRect(x + 5, 25 + h * 2, w - 10, h - 10), player_controller.s_instance.plane_models_list[2].selection_texture);
                    GUI.color = new Color(1f, 1f, 1f, 1f);
                    if (!(BillingSystem.IsBought(BillingSystem.BIT_UNLOCK_PLANE_FLAME)))
                    {
                        GUI.DrawTexture(PlatformUtils.GuiRect(x + 5, 25 + h * 2, 50, 50), m_locked_icon);
                        globals.EmbosedTextSmall(PlatformUtils.GuiRect(x + 5, 25 + h * 2, w - 10, h - 10), TextsLibrary.LocalizeText("Buy Flamethrower Plane") + "\n2" + TextsLibrary.LocalizeText("RMB"), new Color(1f, 1f, 1f, 1f), new Color(0.75f, 0.05f, 0.05f, 1f), false);
                    }
                }
                bool pbutton = false;
                // The button itself is hidden; when start_game_button is assigned, its texture is
                // drawn over the same rect.
                if (GUI.Button(PlatformUtils.GuiRect(100, 440, 120, 40), "Start", new GUIStyle("button_hidden_icon")))
                {
                    pbutton = true;
                }
                if (start_game_button)
                {
                    GUI.DrawTexture(PlatformUtils.GuiRect(100, 440, 120, 40), start_game_button);
                }
                // Starting is ignored for 0.3 s after the screen appeared and while a purchase is
                // pending, so a tap arriving that early does not start the level.
                if (Time.realtimeSinceStartup > (m_fade_in_start_time + 0.3f) && !(BillingSystem.IsWaiting()))
                {
                    if (pbutton || reselectPlaneModelClick)
                    {
                        m_fade_in_start_time = Time.realtimeSinceStartup;
                        m_state = 3;
                        // Saves the choice under both keys that Start reads back, then unpauses
                        // the world and resumes sound. It shows a stage label built from 1-based
                        // indices; for example, difficulty 0 and mission 2 give the localized
                        // "Stage" text followed by "1-3".
                        PlayerPrefs.SetInt("selected_plane" + globals.GetGMSufix(), player_controller.s_plane_model_ix);
                        PlayerPrefs.SetInt("last_selected_plane", player_controller.s_plane_model_ix);
                        player_controller.s_instance.UpdatePlaneModel();
                        player_controller.WorldPause(false);
                        player_controller.PlayMusicAndSounds(true);
                        player_controller.s_instance.StartCoroutine_Auto(player_controller.s_instance.ShowInfoText(TextsLibrary.LocalizeText("Stage") + (globals.s_difficulty + 1).ToString() + "-" + (globals.s_mission_ix + 1).ToString(), false, null, 3f));
                        PlatformUtils.GuiAdsOffsetReset();
                        AdsUtils.HideAds();
                    }
                }
                // GUI is re-enabled before OnGuiBilling, so the billing dialog it draws is not
                // greyed out by the disable above.
                GUI.enabled = true;
                if (BillingSystem.IsWaiting())
                {
                    BillingSystem.OnGuiBilling();
                }
                // A successful flame purchase is saved and selected, and the coin display
                // refreshes on any success. ClearBilling runs for every finished result,
                // successful or not.
                if (BillingSystem.IsFinished())
                {
                    if (BillingResultType.BRT_SUCCESS == BillingSystem.s_result)
                    {
                        if (BillingSystem.BIT_UNLOCK_PLANE_FLAME == BillingSystem.s_item_id)
                        {
                            BillingSystem.SaveItemAndAddCoins(BillingSystem.BIT_UNLOCK_PLANE_FLAME);
                            player_controller.s_plane_model_ix = 2;
                        }
                        player_controller.s_instance.UpdateScoreAndCoins();
                    }
                    BillingSystem.ClearBilling();
                }
            }
            // Fade-out of the backdrop: deltaAlpha doubles the elapsed time, so it lasts 0.5 s.
            // For example, after 0.25 s the alpha is (1 - 0.5) * 0.8 = 0.4. The object is then
            // deactivated and later serves as the pause menu.
            if (m_state == 3)
            {
                deltaAlpha = 2 * (Time.realtimeSinceStartup - m_fade_in_start_time);
                if (deltaAlpha < 1)
                {
                    GUI.color = new Color(0f, 0f, 0f, (1 - deltaAlpha) * 0.8f);
                    GUI.DrawTexture(PlatformUtils.GuiRectFull(), m_gui_settings.white_texture);
                }
                else
                {
                    m_fade_in_start_time = Time.realtimeSinceStartup;
                    m_state = 6;
                    m_level_loaded_screen = false;
                    this.gameObject.active = false;
                    GUIMy.HideCursor();
                }
            }
            // The cursor is drawn after every control, so it appears on top of them.
            GUIMy.RenderCursor();
        }
        else
        {
            // Shared fade for the pause-side screens; deltaAlpha reaches 1 after 0.5 s. Phase 0
            // raises alpha while 1, 3 and 4 lower it; for example, 0.2 s into phase 3 gives alpha
            // 1 - 0.4 = 0.6. GUI.color's alpha tints everything drawn later in this pass.
            if (m_state == 0 || m_state == 3 || m_state == 1 || m_state == 4)
            {
                deltaAlpha = 2 * (Time.realtimeSinceStartup - m_fade_in_start_time);
                if (deltaAlpha < 1)
                {
                    if (m_state == 1 || m_state == 3 || m_state == 4)
                    {
                        deltaAlpha = 1 - deltaAlpha;
                    }
                    GUI.color = new Color(1f, 1f, 1f, deltaAlpha);
                }
                else
                {
                    if (m_state == 0)
                    {
                        GUI.color = new Color(1f, 1f, 1f, 1f);
                    }
                    else
                    {
                        if (m_state == 3)
                        {
                            GUI.color = new Color(1f, 1f, 1f, 0f);
                        }
                    }
                    // When a fade ends, the phase advances by two: 0 to 2 (interactive), 3 to 5
                    // (closing), 1 to 3 and 4 to 6. The timestamp restarts for the next step.
                    m_fade_in_start_time = Time.realtimeSinceStartup;
                    m_state++;
                    m_state++;
                    // On becoming interactive, ads and the cursor are shown. An active tutorial
                    // immediately switches to phase 666 through PrepareNextTutorial, which briefly
                    // locks its buttons.
                    if (m_state == 2)
                    {
                        AdsUtils.ShowAds();
                        AdsUtils.RequestFreshAd();
                        GUIMy.ShowCursor();
                        if (s_tutorial_state != TutorialState.TS_NONE)
                        {
                            this.PrepareNextTutorial();
                        }
                    }
                }
            }
            // While the flag is set, nothing else is drawn, and the main menu load with timeScale
            // 1 is issued on every OnGUI pass.
            if (m_load_main_menu)
            {
                Time.timeScale = 1f;
                globals.LoadLevelMy(globals.s_mainmenu_level_ix, false);
            }
            else
            {
                if (s_tutorial_state != TutorialState.TS_NONE)
                {
                    // Phase 666 holds the tutorial for 0.5 s of realtime and then returns to 2.
                    // Meanwhile its icons are drawn at half alpha and its buttons ignore taps.
                    if (m_state == 666)
                    {
                        if ((Time.realtimeSinceStartup - m_fade_in_start_time) > 0.5f)
                        {
                            m_state = 2;
                        }
                    }
                    // Phase 5 closes the tutorial overlay and resumes the world. Only the
                    // enemies-destroyed message ends the tutorial here; other steps keep the value
                    // GUITutorial gave them.
                    if (m_state == 5)
                    {
                        m_state = 6;
                        if (s_tutorial_state == TutorialState.TS_MSG_ENEMIES_DESTROYED)
                        {
                            s_tutorial_state = TutorialState.TS_NONE;
                        }
                        this.gameObject.active = false;
                        player_controller.WorldPause(false);
                        player_controller.PlayMusicAndSounds(true);
                        GUIMy.HideCursor();
                    }
                    else
                    {
                        GUITutorial();
                    }
                }
                else
                {
                    if (s_buy_full_game)
                    {
                        // The backdrop alpha follows the current fade alpha, so the darkening
                        // fades together with the offer.
                        Color tempColor = GUI.color;
                        GUI.color = new Color(0f, 0f, 0f, (0.8f * tempColor.a));
                        GUI.DrawTexture(PlatformUtils.GuiRectFull(), m_gui_settings.white_texture);
                        GUI.color = tempColor;
                        if (m_menu_type == ePauseMenuType.PAUSE_MENU_CONFIRM_EXIT)
                        {
                            GUIConfirmExit();
                        }
                        else
                        {
                            // The offer art fills the whole 320 x 480 virtual layout. The buy and
                            // redeem controls are invisible buttons placed over parts of it.
                            if (extra_reward_texture)
                            {
                                GUI.DrawTexture(PlatformUtils.GuiRect(0, 0, 320, 480), extra_reward_texture);
                            }
                            if (BillingSystem.s_redeem_enabled && redeem_texture)
                            {
                                GUI.DrawTexture(PlatformUtils.GuiRect(222, 450, 88, 30), redeem_texture);
                            }
                            GUI.enabled = !(BillingSystem.IsWaiting());
                            // The buy area starts a purchase only while interactive and with no
                            // purchase pending.
                            if (GUI.Button(PlatformUtils.GuiRect(48, 355, 238, 82), string.Empty, new GUIStyle("button_hidden_icon")))
                            {
                                if (m_state == 2 && !(BillingSystem.IsWaiting()))
                                {
                                    BillingSystem.Billing(BillingSystem.BIT_UNLOCK_FULL_GAME);
                                }
                            }
                            // The redeem control exists only when BillingSystem enables redeeming.
                            // It redeems a code for the same full-game item.
                            if (BillingSystem.s_redeem_enabled && GUI.Button(PlatformUtils.GuiRect(222, 450, 88, 30), string.Empty, new GUIStyle("button_hidden_icon")))
                            {
                                if (m_state == 2 && !(BillingSystem.IsWaiting()))
                                {
                                    BillingSystem.RedeemCode(BillingSystem.BIT_UNLOCK_FULL_GAME);
                                }
                            }
                            // The close button and the cancel key are checked only when close_icon
                            // is assigned. Either one switches to the exit confirmation, whose Yes
                            // also clears the arcade checkpoint in this mode.
                            if (close_icon)
                            {
                                if (GUI.Button(PlatformUtils.GuiRect(260, 70, 60, 60), close_icon, new GUIStyle("button_hidden_icon_no_border")) || m_gui_exit.GetCancelKeyDown())
                                {
                                    if (m_state == 2 && !(BillingSystem.IsWaiting()))
                                    {
                                        m_menu_type = ePauseMenuType.PAUSE_MENU_CONFIRM_EXIT;
                                    }
                                }
                            }
                            GUI.enabled = true;
                            // Billing results are polled only while interactive, so a result
                            // arriving during a fade waits until the phase is 2 again.
                            if (m_state == 2)
                            {
                                if (BillingSystem.IsWaiting())
                                {
                                    BillingSystem.OnGuiBilling();
                                }
                                if (BillingSystem.IsFinished())
                                {
                                    if (BillingResultType.BRT_SUCCESS == BillingSystem.s_result)
                                    {
                                        // A successful full-game purchase is saved and grants two
                                        // lives, capped at the maximum. For example, 2 lives with
                                        // a maximum of 5 become 4, and 4 become 5. The new count
                                        // is stored per game mode, and the offer fades out.
                                        if (BillingSystem.BIT_UNLOCK_FULL_GAME == BillingSystem.s_item_id)
                                        {
                                            BillingSystem.SaveItemAndAddCoins(BillingSystem.s_item_id);
                                            player_controller.s_instance.lifes_cnt = Mathf.Min((player_controller.s_instance.lifes_cnt + 2), player_controller.s_max_lifes_cnt);
                                            player_controller.s_instance.UpdateLivesCnt();
                                            player_controller.s_instance.UpdateScoreAndCoins();
                                            PlayerPrefs.SetInt("player_lifes_cnt" + globals.GetGMSufix(), player_controller.s_instance.lifes_cnt);
                                            m_state = 3;
                                            m_fade_in_start_time = Time.realtimeSinceStartup;
                                        }
                                    }
                                    BillingSystem.ClearBilling();
                                }
                            }
                            // After the fade-out the offer closes and s_buy_full_game is cleared,
                            // so the next pause shows the normal menu.
                            if (m_state == 5)
                            {
                                m_state = 6;
                                s_buy_full_game = false;
                                this.gameObject.active = false;
                                player_controller.WorldPause(false);
                                player_controller.PlayMusicAndSounds(true);
                                GUIMy.HideCursor();
                            }
                        }
                    }
                    else
                    {
                        // The pause screens are drawn in phases 0 to 3, so they stay visible while
                        // fading in and while fading out.
                        if (m_state == 0 || m_state == 1 || m_state == 2 || m_state == 3)
                        {
                            // Debug view after the slider moved: only the alpha is lowered and the
                            // dark backdrop is skipped.
                            if (globals.s_debug && m_debug_pos_changed)
                            {
                                float alpha = 0.25f;
                                Color tempColor = GUI.color;
                                tempColor.a = alpha;
                                GUI.color = tempColor;
                            }
                            else
                            {
                                Color tempColor = GUI.color;
                                GUI.color = new Color(0f, 0f, 0f, (0.8f * tempColor.a));
                                GUI.DrawTexture(PlatformUtils.GuiRectFull(), m_gui_settings.white_texture);
                                GUI.color = tempColor;
                            }
                            // m_menu_type chooses the sub-screen. Settings are drawn by
                            // gui_settings, which shares this GameObject.
                            ePauseMenuType menuType = m_menu_type;
                            if (menuType == ePauseMenuType.PAUSE_MENU_MAIN)
                            {
                                GUIPauseMenu();
                            }
                            else
                            {
                                if (menuType == ePauseMenuType.PAUSE_MENU_CONFIRM_EXIT)
                                {
                                    GUIConfirmExit();
                                }
                                else
                                {
                                    if (menuType == ePauseMenuType.PAUSE_MENU_SETTINGS)
                                    {
                                        m_gui_settings.GUIPlayerSettings();
                                    }
                                }
                            }
                        }
                    }
                    // Clears the vertical GUI offset that GUIPauseMenu sets, so the shift does not
                    // carry into other screens or the next pass.
                    PlatformUtils.SetGuiOffsetY(0f);
                    // Phase 5 after a normal resume fade closes the overlay, unpauses the world
                    // and resumes sound.
                    if (m_state == 5)
                    {
                        m_state = 6;
                        this.gameObject.active = false;
                        player_controller.WorldPause(false);
                        player_controller.PlayMusicAndSounds(true);
                        GUIMy.HideCursor();
                    }
                    GUIMy.RenderCursor();
                }
            }
        }
    }
    
    public virtual void GUIAchievements()
    {
        // Spacing unit for the achievement rows and the box height.
        float h = 9;
        if (globals.s_use_achievements)
        {
            // With achievements, the box starts at y 355 and is 91 + 4 * 9 = 127 units tall.
            // Without them, it holds only the mode and difficulty line.
            GUI.Box(PlatformUtils.GuiRect(0f, 355f, 320f, (91f + (4 * h))), string.Empty, new GUIStyle("box_2_dark"));
        }
        else
        {
            GUI.Box(PlatformUtils.GuiRect(0f, 355f, 320f, 40f), string.Empty, new GUIStyle("box_2_dark"));
        }
        Color tempColor = GUI.color;
        globals.EmbosedText(PlatformUtils.GuiRect(0f, 362.5f, 320f, (20 + h)), globals.GetGameModeAndDifficultyText(), new Color(0.2f, 0.1f, 0.05f, tempColor.a), false);
        if (!globals.s_use_achievements)
        {
            return;
        }
        AchievementMy achi = null;
        int counter = 1;
        int ind_achi_w = 17;
        // Lists only the achievements whose mission and game mode match the current ones. Rows are
        // 17 + 9 = 26 units apart, starting below the title: the first match is at y 396 and the
        // second at 422.
        for (int i = 0; i < Achievements.s_achievements.Length; i++)
        {
            achi = Achievements.s_achievements[i];
            if (achi.mission_ix == globals.s_mission_ix && (int)achi.game_mode == globals.s_game_mode)
            {
                float ind_y = 370 + counter * (ind_achi_w + h);
                // A completed achievement gets a full-color star and warm-tinted text. An open one
                // gets a dark, translucent star and white text. Both keep the current fade alpha.
                if (achi.done)
                {
                    GUI.color = new Color(1f, 1f, 1f, tempColor.a);
                    GUI.DrawTexture(PlatformUtils.GuiRect(10f, (ind_y + (h * 0.5f)), ind_achi_w, ind_achi_w), gui_shop.s_instance.shop_star);
                    globals.ShadowTextSmall(PlatformUtils.GuiRect((10 + ind_achi_w + 5), ind_y, (320 - ind_achi_w - 5), (ind_achi_w + h)), achi.text_1, new Color(1.5f, 0.9f, 0f, 2f), eTextAlign.TA_LEFT, false);
                }
                else
                {
                    GUI.color = new Color(0.3f, 0.3f, 0.3f, (0.75f * tempColor.a));
                    GUI.DrawTexture(PlatformUtils.GuiRect(10f, (ind_y + (h * 0.5f)), ind_achi_w, ind_achi_w), gui_shop.s_instance.shop_star);
                    GUI.color = new Color(1f, 1f, 1f, tempColor.a);
                    globals.ShadowTextSmall(PlatformUtils.GuiRect((10 + ind_achi_w + 5), ind_y, (320 - ind_achi_w - 5), (ind_achi_w + h)), achi.text_1, new Color(1f, 1f, 1f, 2f), eTextAlign.TA_LEFT, false);
                }
                counter++;
            }
        }
        // Restores the caller's GUI.color, so the fade alpha carries on to the controls drawn
        // after this block.
        GUI.color = tempColor;
    }
    
    public virtual void GUIPauseMenu()
    {
        // In debug mode, an FPS toggle appears while the menu is interactive.
        if (m_state == 2 && globals.s_debug)
        {
            player_controller.s_fps_visible = GUI.Toggle(PlatformUtils.GuiRect(0, 10, 150, 50), player_controller.s_fps_visible, "FPS visible");
        }
        // The Y offsets come from GuiRect heights, so they scale like the layout. The achievements
        // block gets the height of a -5 unit rect, and the pause box and buttons get the negated
        // height of a 38 unit rect.
        PlatformUtils.SetGuiOffsetY(PlatformUtils.GuiRect(0f, 0f, 10f, -5f).height);
        GUIAchievements();
        PlatformUtils.SetGuiOffsetY(-PlatformUtils.GuiRect(0f, 0f, 10f, 38f).height);
        GUI.Box(PlatformUtils.GuiRect(0, 77, 320, 306), string.Empty, new GUIStyle("box_2_dark"));
        globals.ShadowText(PlatformUtils.GuiRect(50, 80, 220, 50), "Pause", new Color(1f, 1f, 1f, 1f));
        // BeginKeys and EndKeys bracket the focusable buttons. EndKeys runs only when no button
        // fired this frame, because each activation leaves the else-chain early.
        m_gui_my.BeginKeys();
        // Resume accepts the button, the cancel key, the controller pause button, or the Pause or
        // Menu key. Only in phase 2 does it start the fade-out, whose phase 5 later closes the
        // menu. The pause sound is restarted from the beginning.
        if (m_gui_my.Button(PlatformUtils.GuiRect(50, 130, 220, 50), "Resume") || m_gui_my.GetCancelKeyDown() || InputMy.GetPauseControllerButton() || m_gui_my.GetKeyDown(KeyCode.Pause) || m_gui_my.GetKeyDown(KeyCode.Menu))
        {
            if (m_state == 2)
            {
                AdsUtils.HideAds();
                m_state = 3;
                if (globals.s_debug)
                {
                    camera_movement.s_instance.SeekTriggers(true);
                }
                m_fade_in_start_time = Time.realtimeSinceStartup;
                if (pause_sound)
                {
                    pause_sound.Stop();
                    pause_sound.Play();
                }
            }
        }
        else
        {
            float prev_debug_pos = default(float);
            if (m_gui_my.Button(PlatformUtils.GuiRect(50, 240, 220, 50), "Settings"))
            {
                // Settings hides ads and switches the sub-screen. OnLeaveSettings switches back
                // and shows the ads again.
                if (m_state == 2)
                {
                    AdsUtils.HideAds();
                    m_menu_type = ePauseMenuType.PAUSE_MENU_SETTINGS;
                }
            }
            else
            {
                if (m_gui_my.Button(PlatformUtils.GuiRect(50, 300, 220, 50), "Exit to menu"))
                {
                    // Exit opens the confirmation and sets the exit helper's starting focus to
                    // index 1.
                    if (m_state == 2)
                    {
                        m_menu_type = ePauseMenuType.PAUSE_MENU_CONFIRM_EXIT;
                        m_gui_exit.InitFocus(1);
                    }
                }
                else
                {
                    m_gui_my.EndKeys();
                    if (m_state == 2)
                    {
                        if (globals.s_debug)
                        {
                            prev_debug_pos = m_debug_pos;
                            // The slider covers 0 to level_length. A move of more than 0.5 sets
                            // the changed flag. The camera debug position is applied on every
                            // interactive frame in debug mode, whether or not the slider moved.
                            m_debug_pos = GUI.HorizontalSlider(PlatformUtils.GuiRect(10, 360, 300, 22), m_debug_pos, 0f, level_length);
                            if (!(Mathf.Abs(prev_debug_pos - m_debug_pos) <= 0.5f))
                            {
                                m_debug_pos_changed = true;
                            }
                            camera_movement.s_instance.SetDebugPos(m_debug_pos);
                        }
                    }
                }
            }
        }
    }
    
    public virtual void GUIConfirmExit()
    {
        GUI.Box(PlatformUtils.GuiRect(17, 97, 286, 206), string.Empty, new GUIStyle("box_2_dark"));
        GUIMy.Label(PlatformUtils.GuiRect(50, 120, 220, 50), "Exit to menu?");
        m_gui_exit.BeginKeys();
        // Yes only sets the load flag; the main menu is loaded on the next OnGUI pass. When
        // reached from the purchase offer, it also clears the arcade checkpoint.
        if (m_gui_exit.Button(PlatformUtils.GuiRect(30, 220, 100, 50), "Yes"))
        {
            AdsUtils.HideAds();
            if (s_buy_full_game)
            {
                globals.ClearCheckpoint(eGameMode.GM_ARCADE);
            }
            m_load_main_menu = true;
        }
        else
        {
            // No or cancel returns to the main sub-screen. From the purchase offer this shows the
            // offer again, because s_buy_full_game stays set.
            if (m_gui_exit.Button(PlatformUtils.GuiRect(190, 220, 100, 50), "No") || m_gui_exit.GetCancelKeyDown())
            {
                m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;
            }
            else
            {
                m_gui_exit.EndKeys();
            }
        }
    }
    
    public static void InitTutorialRennetix()
    {
        // Static, so it can be called without an instance. The shop-icon step is shown the next
        // time the overlay becomes interactive.
        s_tutorial_state = TutorialState.TS_TAP_SHOP_ICON;
    }
    
    public virtual void PrepareNextTutorial()
    {
        // Enters the 666 lock. OnGUI returns the phase to 2 once 0.5 s of realtime has passed
        // since this stamp.
        m_fade_in_start_time = Time.realtimeSinceStartup;
        m_state = 666;
    }
    
    public virtual void GUITutorial()
    {
        Color tempColor = GUI.color;
        // Dark backdrop scaled by the current fade alpha, the same as the pause menu's.
        GUI.color = new Color(0f, 0f, 0f, (0.8f * tempColor.a));
        GUI.DrawTexture(PlatformUtils.GuiRectFull(), m_gui_settings.white_texture);
        GUI.color = tempColor;
        // Only three steps draw prompts and buttons below. Any other step draws just the backdrop.
        if (s_tutorial_state == TutorialState.TS_TAP_SHOP_ICON)
        {
            // Unlike the rest of the layout, the icon rect uses raw screen pixels: a square with
            // side 12.5% of screen height in the top-right corner. For example, an 800 px tall,
            // 480 px wide screen gives a 100 px square at x 380, y 0. The hand is drawn a quarter
            // side lower.
            float shop_width = (PlatformUtils.GetScreenHeight() * 0.125f);
            Rect ind_rect = new Rect((PlatformUtils.GetScreenWidth() - shop_width), 0f, shop_width, shop_width);
            globals.EmbosedTextSmall(PlatformUtils.GuiRect(0f, 50f, 320f, 50f), "Opps! Enemies are coming", new Color(1f, 1f, 1f, 1f), s_tutorial_color_text_bkg, true, s_tutorial_text_size);
            globals.EmbosedTextSmall(PlatformUtils.GuiRect(0f, 100f, 320f, 50f), "Please tap the shop icon", new Color(1f, 1f, 1f, 1f), s_tutorial_color_text_bkg, true, s_tutorial_text_size);
            if (shop_icon_texture)
            {
                GUI.color = new Color(1f, 1f, 1f, ((m_state != 2) ? 0.5f : 1f));
                GUI.DrawTexture(ind_rect, shop_icon_texture);
                GUI.color = tempColor;
            }
            if (hand_icon_texture && m_state == 2)
            {
                GUI.DrawTexture(new Rect((PlatformUtils.GetScreenWidth() - shop_width), (shop_width * 0.25f), shop_width, shop_width), hand_icon_texture);
            }
            // A tap advances the tutorial to TS_SHOP_SELECT_SUPER_ROCKETS. Touch and input state
            // are reset before the shop is activated and OnShowShop is called.
            if (GUI.Button(ind_rect, string.Empty, new GUIStyle("button_hidden_icon")))
            {
                if (m_state == 2)
                {
                    s_tutorial_state = TutorialState.TS_SHOP_SELECT_SUPER_ROCKETS;
                    PlatformUtils.TouchInternalReset();
                    InputMy.ClearState();
                    gui_shop.s_instance.gameObject.active = true;
                    gui_shop.s_instance.OnShowShop();
                }
            }
        }
        else
        {
            if (s_tutorial_state == TutorialState.TS_TAP_SUPER_ROCKETS_ICON)
            {
                // The super-rocket icon is a square with side 11% of screen height in the
                // bottom-right corner. For example, an 800 px tall screen gives an 88 px square at
                // y 712. The hand is offset downward by a quarter side, to y 734.
                float icon_width = (PlatformUtils.GetScreenHeight() * 0.11f);
                Rect ind_rect = new Rect((PlatformUtils.GetScreenWidth() - icon_width), (PlatformUtils.GetScreenHeight() - icon_width), icon_width, icon_width);
                globals.EmbosedTextSmall(PlatformUtils.GuiRect(0f, 400f, 320f, 50f), "Click to shoot super bomb", new Color(1f, 1f, 1f, 1f), s_tutorial_color_text_bkg, true, s_tutorial_text_size);
                if (super_rockets_icon_texture)
                {
                    GUI.color = new Color(1f, 1f, 1f, ((m_state != 2) ? 0.5f : 1f));
                    GUI.DrawTexture(ind_rect, super_rockets_icon_texture);
                    GUI.color = tempColor;
                }
                if (hand_icon_texture && m_state == 2)
                {
                    GUI.DrawTexture(new Rect((PlatformUtils.GetScreenWidth() - icon_width), (PlatformUtils.GetScreenHeight() - (icon_width * 0.75f)), icon_width, icon_width), hand_icon_texture);
                }
                // A tap moves the tutorial to TS_WAIT_FOR_DESTROY and starts the fade-out; OnGUI's
                // phase 5 then closes the overlay.
                if (GUI.Button(ind_rect, string.Empty, new GUIStyle("button_hidden_icon")))
                {
                    if (m_state == 2)
                    {
                        s_tutorial_state = TutorialState.TS_WAIT_FOR_DESTROY;
                        m_state = 3;
                        m_fade_in_start_time = Time.realtimeSinceStartup;
                    }
                }
            }
            else
            {
                if (s_tutorial_state == TutorialState.TS_MSG_ENEMIES_DESTROYED)
                {
                    globals.EmbosedTextSmall(PlatformUtils.GuiRect(0f, 150f, 320f, 50f), "Congratulations! You have killed the enemies!", new Color(1f, 1f, 1f, 1f), s_tutorial_color_text_bkg, true, s_tutorial_text_size);
                    globals.EmbosedTextSmall(PlatformUtils.GuiRect(0f, 200f, 320f, 50f), "Now go to kill their headquaters!", new Color(1f, 1f, 1f, 1f), s_tutorial_color_text_bkg, true, s_tutorial_text_size);
                    globals.EmbosedTextSmall(PlatformUtils.GuiRect(0f, 250f, 320f, 50f), "Remember you can buy", new Color(1f, 1f, 1f, 1f), s_tutorial_color_text_bkg, true, s_tutorial_text_size);
                    globals.EmbosedTextSmall(PlatformUtils.GuiRect(0f, 300f, 320f, 50f), "ammo in the shop!", new Color(1f, 1f, 1f, 1f), s_tutorial_color_text_bkg, true, s_tutorial_text_size);
                    if (hand_icon_texture && m_state == 2)
                    {
                        GUI.DrawTexture(PlatformUtils.GuiRect(125f, 400f, 70f, 70f), hand_icon_texture);
                    }
                    // The whole screen is one invisible button. A tap fades out, and OnGUI's phase
                    // 5 handling then sets the tutorial to TS_NONE.
                    if (GUI.Button(PlatformUtils.GuiRectFull(), string.Empty, new GUIStyle("button_hidden_icon")))
                    {
                        if (m_state == 2)
                        {
                            m_state = 3;
                            m_fade_in_start_time = Time.realtimeSinceStartup;
                        }
                    }
                }
            }
        }
    }
    
    public virtual void OnLeaveSettings()
    {
        // Returns to the main pause sub-screen and shows the ads again, which were hidden when
        // Settings was opened.
        m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;
        AdsUtils.ShowAds();
    }
    
    public virtual void OnShowPauseMenu()
    {
        print("OnShowPauseMenu()");
        // The slider starts at the camera's z distance from its start position. For example, a
        // camera z of 1250 with a start z of 50 gives 1200.
        m_debug_pos = (camera_movement.s_camera_pos.z - player_controller.cam_start_position.z);
        // Phase 0 makes the next OnGUI fade the menu in. The debug flag and the focus on the first
        // button are reset, sounds are paused, the pause sound restarts and input is cleared.
        m_state = 0;
        m_debug_pos_changed = false;
        m_gui_my.InitFocus(0);
        m_fade_in_start_time = Time.realtimeSinceStartup;
        player_controller.PauseMusicAndSounds();
        if (pause_sound)
        {
            pause_sound.Stop();
            pause_sound.Play();
        }
        InputMy.ClearState();
    }
}
