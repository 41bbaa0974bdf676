/*
 * Shows a "Mission Completed" banner, then changes scene. The OnGuiVictory coroutine waits three
 * seconds, saves the checkpoint and high score, then sets m_load_level. OnGUI checks that flag on
 * each pass to load either the victory scene or the checkpoint.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class gui_victory : MonoBehaviour
{
	public GUISkin mySkin;
	public static gui_victory s_instance;
	
	bool m_load_level;
	
	public virtual void Awake()
	{
		s_instance = this;
		gameObject.active = false;
	}
	
	public virtual IEnumerator OnGuiVictory( )
	{
		yield return new WaitForSeconds(3);
		
		player_controller.SaveCheckpointStatic(true);
		
		// Integer math, so s_mission_ix 4 gives 100*5/10 = 50.
		int completed = 100*(globals.s_mission_ix+1)/10; // that percentage of mission is done
		gui_main_menu.SaveNewHighScore( player_controller.s_player_score, completed, globals.s_difficulty);
		
		gui_victory_level.s_stast_type_name = globals.s_gizmo_dir;
		m_load_level = true;
	}

	public virtual void OnGUI () 
	{
		GUI.skin = mySkin;
		
		if(m_load_level)
		{
			if( player_controller.s_level_ix == globals.s_first_mission_level_ix)
				globals.LoadLevelMy( globals.s_victory_level_ix, false);
			else
				globals.LoadCheckpointAndLevel();
		}
		else
		{
			globals.ShadowText(PlatformUtils.GuiRect(0, 200, 320, 60), "Mission Completed", new Color(2, 2, 2, 1), true, 2);
		}
	}
};
