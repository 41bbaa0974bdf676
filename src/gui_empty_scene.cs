/*
 * Shows a Loading... label and, on the sixth OnGUI call, loads the scene whose index is held in
 * the public static s_load_level_ix, which can be set before this scene opens.
 */
using System;
using UnityEngine;
using Object=UnityEngine.Object;
using Input=InputMy;
using Random=UnityEngine.Random;
using Screen=UnityEngine.Screen;

[System.Serializable]
public class gui_empty_scene : MonoBehaviour
{
    public GUISkin mySkin;

    public static int s_load_level_ix = 1;
    private int frame_cnt;
    public override void Awake()
    {
        frame_cnt = 0;
    }

    public override void OnGUI()
    {
        if (mySkin)
        {
            GUI.skin = mySkin;
        }

        globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 50, 320, 50), "Loading...", new Color(2.0F, 2.0F, 2.0F, 1.0F));
        // OnGUI can run several times per frame, so this counts calls rather than frames; the
        // equality check fires the load once.
        if (frame_cnt == 5)
        {
            Application.LoadLevel(s_load_level_ix);
        }
        frame_cnt++;
    }
}
