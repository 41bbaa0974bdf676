/*
 * Runs the in-game game-over overlay, which offers to buy a life through BillingSystem or to exit.
 * Awake stores the component in s_instance and deactivates its GameObject, so the overlay draws
 * nothing until that object is active again; StartRennetixBilling resets the dialog state for
 * reuse. While m_rennetix_billing is set, OnGUI draws the revive dialog. Confirming exit clears
 * that flag and calls player_controller's OnGameOver, and later passes show Loading... and load
 * the game-over level. A successful one- or ten-life purchase is passed to player_controller and
 * the overlay is hidden.
 */
using System;
using UnityEngine;
using Object=UnityEngine.Object;
using Input=InputMy;
using Random=UnityEngine.Random;
using Screen=UnityEngine.Screen;

[System.Serializable]
public class gui_game_over : MonoBehaviour
{
    public GUISkin mySkin;

    public Texture revive_texture;
    public Texture confirm_texture;
    public Texture revive_exit_button;
    public Texture buy_1_life_texture;
    public Texture buy_3_life_texture;
    public Texture buy_10_life_texture;
    public static gui_game_over s_instance;
    private GUIMy m_gui_my;
    private string m_selected_item_id;
    /// <summary>
    /// Chooses between the revive dialog and the loading branch in OnGUI; it starts true.
    /// </summary>
    private bool m_rennetix_billing;
    private float m_revive_timer;
    private float m_revive_progress;
    private float m_revive_timer_speed;
    /// <summary>
    /// True while the exit confirmation replaces the revive dialog.
    /// </summary>
    private bool m_confirm_exit;
    public gui_game_over()
    {
        m_selected_item_id = BillingSystem.BIT_LIFE_1;
        m_rennetix_billing = true;
        m_revive_progress = 1.0F;
        m_revive_timer_speed = 1.0F;
    }

    static gui_game_over()
    {
    }

    public override void Awake()
    {
        s_instance = this;
        // The added GUIMy component supplies the cancel-key check and the Button call used by the
        // revive dialog.
        m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
        // An inactive object gets no OnGUI calls, so the overlay stays hidden from the start.
        gameObject.active = false;
        m_selected_item_id = BillingSystem.BIT_LIFE_1;
    }

    public override void OnGUI()
    {
        GUI.skin = mySkin;
        GUI.enabled = true;
        if (m_rennetix_billing)
        {
            GUIRennetixGameOver();
        }
        else
        {
            // timeScale is global and survives a level load, so it is set back to normal speed
            // before leaving.
            Time.timeScale = 1.0F;
            GUIMy.BoxColored(PlatformUtils.GuiRectFull(), new Color(0, 0, 0, 0.85F));
            Rect confirm_rect = PlatformUtils.GuiRect(0, 100, 320, 277);
            if (confirm_texture)
            {
                Color old_color = GUI.color;
                GUI.color = new Color(0.5F, 0.5F, 0.5F, 1.0F);
                GUI.DrawTexture(confirm_rect, confirm_texture);
                GUI.color = old_color;
            }
            globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 50, 320, 50), "Loading...", new Color(2.0F, 2.0F, 2.0F, 1.0F));
            Application.LoadLevel(globals.s_gameover_level_ix);
        }
    }

    public virtual void GUIRennetixGameOver()
    {
        GUIMy.BoxColored(PlatformUtils.GuiRectFull(), new Color(0, 0, 0, 0.75F));
        Rect button_rect = new Rect();
        if (m_confirm_exit)
        {
            Rect confirm_rect = PlatformUtils.GuiRect(0, 100, 320, 277);
            if (confirm_texture)
            {
                GUI.DrawTexture(confirm_rect, confirm_texture);
            }
            // Two hidden 67x67 buttons sit over the confirmation art: the left one at x 40
            // confirms the exit and the right one at x 215 cancels it.
            button_rect = PlatformUtils.GuiRect(165 - 125, 520 - 210, 67, 67);
            // Confirming exit clears m_rennetix_billing, so the next OnGUI takes the loading branch in
            // OnGUI.
            if (GUI.Button(button_rect, string.Empty, new GUIStyle("button_hidden_icon")))
            {
                m_rennetix_billing = false;
                player_controller.s_instance.OnGameOver();
            }
            button_rect = PlatformUtils.GuiRect(380 - 165, 520 - 210, 67, 67);
            // The cancel key also returns to the revive dialog.
            if (GUI.Button(button_rect, string.Empty, new GUIStyle("button_hidden_icon")) || m_gui_my.GetCancelKeyDown())
            {
                m_confirm_exit = false;
            }
            // Returning here keeps the revive dialog from being drawn under the confirmation.
            return;
        }
        // Moves the revive art and its buy button up by 40 units, so the art's top goes from 70 to
        // 30.
        float y_delta = -40.0F;
        Rect revive_rect = PlatformUtils.GuiRect(0, 70 + y_delta, 320, 315);
        if (revive_texture)
        {
            GUI.DrawTexture(revive_rect, revive_texture);
        }
        // Buttons are disabled while a purchase is pending, and each click also checks IsWaiting.
        GUI.enabled = !BillingSystem.IsWaiting();
        // This large hidden button over the revive art starts the purchase of a single life.
        button_rect = PlatformUtils.GuiRect(95, 150 + y_delta, 130, 220);
        if (GUI.Button(button_rect, string.Empty, new GUIStyle("button_hidden_icon")) && !BillingSystem.IsWaiting())
        {
            BillingSystem.Billing(BillingSystem.BIT_LIFE_1);
        }
        if (revive_exit_button)
        {
            // The exit art is drawn only when a texture is assigned, but the clickable area below
            // is always present.
            button_rect = PlatformUtils.GuiRect(120, 400, 80, 80);
            GUI.DrawTexture(button_rect, revive_exit_button);
        }
        // The exit hot-spot opens the confirmation instead of leaving straight away.
        if (m_gui_my.Button(PlatformUtils.GuiRect(120, 400, 80, 80), string.Empty, "button_hidden_icon") && !BillingSystem.IsWaiting())
        { 
            m_confirm_exit = true;
        }
        GUI.enabled = true;
        // While a purchase is pending, BillingSystem draws its own GUI on top.
        if (BillingSystem.IsWaiting())
        {
            BillingSystem.OnGuiBilling();
        }
        // Every finished purchase resets the revive timer state and is cleared with ClearBilling,
        // whether it succeeded or not, so each result is handled once.
        if (BillingSystem.IsFinished())
        {
            m_revive_timer = Time.realtimeSinceStartup;
            m_revive_progress = 1.0F;
            m_revive_timer_speed = 1.0F;
            bool close_dialog = false;
            if (BillingResultType.BRT_SUCCESS == BillingSystem.s_result)
            {
                // Only the one-life and ten-life items revive the player; any other result leaves
                // the dialog open.
                if (BillingSystem.s_item_id == BillingSystem.BIT_LIFE_1 || BillingSystem.s_item_id == BillingSystem.BIT_LIFE_10)
                {
                    player_controller.s_instance.OnRennetixBoughtLife(BillingSystem.s_item_id);
                    close_dialog = true;
                }
            }
            BillingSystem.ClearBilling();
            if (close_dialog)
            {
                // Deactivating the object stops further OnGUI calls, which closes the overlay.
                gameObject.active = false;
            }
        }
    }

    public virtual void StartRennetixBilling()
    {
        // Puts the dialog back on its revive screen with the exit confirmation cleared, so the
        // same instance can be shown again.
        m_rennetix_billing = true;
        m_selected_item_id = BillingSystem.BIT_LIFE_1;
        m_revive_timer = Time.realtimeSinceStartup;
        m_revive_progress = 1.0F;
        m_revive_timer_speed = 1.0F;
        m_confirm_exit = false;
    }
}
