/*
 * Holds the game's shared state as statics: build flags, the scene-index layout, difficulty
 * multipliers, per-enemy-type kill statistics and high-score bookkeeping, with statistics, scores
 * and checkpoints persisted through PlayerPrefs under keys suffixed by game mode and difficulty
 * tier. Each scene's instance copies its inspector settings into statics in Awake, derives the
 * mission index from the loaded scene, zeroes the statistics, computes the difficulty ratios and
 * reads the current bests; Start then prepares achievements. A 100-slot pool tracks live
 * combatants so other objects can register, unregister and look up targets. The remaining static
 * helpers draw outlined or embossed GUI labels, build score keys and switch scenes through
 * LoadLevelMy.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class globals : MonoBehaviour
{
	public static bool s_debug;
	public static bool s_android_part_2;
	public static bool s_all_missions_unlocked;
	public static bool s_all_weapons_unlocked = true;
	public static bool s_max_weapons_upgrade;
	public static bool s_sony_xperia_detection_enabled = true;
	public static bool s_demo;
	public static bool s_piracy_check;
	
	/// <summary>
	/// Static initializers run once, in textual order, so this copies the value s_debug has at type
	/// initialization; setting s_debug later does not change it.
	/// </summary>
	public static bool s_debug_resolve_triggers_on_start = s_debug;
	public static bool s_debug_show_plane_select_always = s_debug;
	public static bool s_mip_map_bias_enabled_in_editor;
	public static bool s_sony_xperia;
	public static bool s_lepad_android;
	public static bool s_use_achievements = true;
	public static bool s_use_survival = false;
	public static bool s_chinese_version = true;
	/// <summary>
	/// Like the two debug flags above, this takes s_demo's value once at type initialization.
	/// </summary>
	public static bool s_ads_enabled = s_demo;
	public static int s_plane_selection_count = 3;
	public static bool s_credits_in_mainmenu = true;
	public static bool s_rennetix_version = true;
	public static int s_game_mode = 0;

	/// <summary>
	/// Both mission limits are fixed at type initialization from s_demo, s_android_part_2 and the
	/// platform. With both flags false, s_last_missions_ix is 9, the last index of
	/// s_mission_info_list.
	/// </summary>
	public static int s_last_mission_ix_ver_1_0 = (s_demo ? (1) : (7));
	public static int s_last_missions_ix = (s_demo ? ((PlatformUtils.IsAndroid() ? (2) : (1))) : ((s_android_part_2 ? (4) : (9))));
	public static int s_mainmenu_level_ix = 1;
	public static int s_gameover_level_ix = 2;
	public static int s_victory_level_ix = 3;
	public static int s_first_mission_level_ix = 4;
	/// <summary>
	/// Placeholder only; Awake overwrites it with Application.levelCount - 3.
	/// </summary>
	public static int s_last_mission_level_ix = 1;
	
	public static GameObject s_shadow_camera;
	public static explosion s_explosion_house;
	public static explosion s_explosion_factory;
	/// <summary>
	/// Each frequency has a matching counter that Awake resets to the frequency value, both copied
	/// from the inspector fields below.
	/// </summary>
	public static int s_plane_fall_down_freq = 6;
	public static Vector3 s_plane_fall_down_force_vector = new Vector3(0, 30, 0);
	public static int s_plane_fall_down_cnt;
	public static int s_house_bonus_freq = 5;
	public static int s_house_bonus_cnt;
	public static GUITexture s_gui_boss_health_bar;
	
	public static string s_gizmo_dir = string.Empty;
	
	public static int s_difficulty = 0;
	public static float s_diff_player_damage_ratio = 1.0f;
	public static float s_diff_enemy_health_ratio = 1.0f;
	public static float s_diff_score_mp = 1.0f;
	public static int s_diff_enemy_bullets_cnt_add = 1;
	public static int s_diff_enemy_cnt_add;
	
	public static int[] s_stats_killed;
	public static int[] s_stats_spawned;
	public static int[] s_stats_overall_killed;
	public static int[] s_stats_enemy_type;
	public static int s_spawned_enemies_count;
	public static int s_destroyed_enemies_count;
	public static int s_mission_score = 0;
	public static int s_total_highest_score = 0;
	public static int s_mission_ix = 0;
	public static bool s_load_check_point;
	public static bool s_endless_score_visible;
	public static bool s_endless_score_table_visible;
	/// <summary>
	/// Set in Awake, so it refers to whichever instance woke most recently.
	/// </summary>
	public static globals s_instance;
	
	/// <summary>
	/// Inspector values; Awake copies them into the static fields of the same meaning, which is
	/// where the rest of the code reads them.
	/// </summary>
	public explosion explosion_house;
	public explosion explosion_factory;
	public int plane_fall_down_freq = 6;
	public float plane_fall_down_force = 30;
	public int house_bonus_freq = 5;
	public string gizmo_dir = string.Empty;
	public int difficulty;
	public static int s_unlocked_difficulty = 0;
	/// <summary>
	/// Pool of 100 combatant slots. A slot is free when its m_enemy_go is null, and the slot index
	/// returned by AddEnemy is the handle RemoveEnemy takes.
	/// </summary>
	private ActiveEnemyInfo[] m_enemies;

	/// <summary>
	/// Indexed by game mode (0 arcade, 1 survival) and by difficulty % 3; the ID builders below
	/// append these to every persisted score key.
	/// </summary>
	public static string[] s_game_mode_sufix = new string[] { string.Empty, "_surv" };
	public static string[] s_difficulty_suffix = new string[] { string.Empty, "_medium", "_hard" };
	
	public static eStatsWeaponType s_weapon_type = eStatsWeaponType.SWT_NONE;
	public static int[] s_stats_killing_weapon;
	public static int[] s_stats_overall_killing_weapon;
	
	public static GameModeSaveData s_game_mode_save_data = new GameModeSaveData();

	/// <summary>
	/// One live count per eActiveEnemyType value, with index 8 holding the total of all registered
	/// entries; AddEnemy and RemoveEnemy keep these in step with m_enemies.
	/// </summary>
	private int[] m_enemies_count = new int[9];

	/// <summary>
	/// Array order is the mission index: s_mission_ix, the score keys and GetMissionName all index
	/// into this list.
	/// </summary>
	public static MissionInfo[] s_mission_info_list = new MissionInfo[]
	{
		new MissionInfo("Dark Sand", "UberSoldier", "egypt_1"),
		new MissionInfo("Green Fox", "Castle", "green_1"),
		new MissionInfo("Green Fox", "Power Plant", "green_2"),
		new MissionInfo("White Storm", "Oil Field", "sibir_1"),
		new MissionInfo("White Storm", "Dam", "sibir_2"),
		new MissionInfo("Dark Sand", "Pyramid", "egypt_2"),
		new MissionInfo("Red Sea", "Harbour", "sea_1"),
		new MissionInfo("Red Sea", "Volcano", "sea_2"),
		new MissionInfo("Red Sea", "Islands", "sea_3"),
		new MissionInfo("Red Sea", "Camp", "sea_4")
	};

	public virtual void Awake()
	{
		// Scene-wide statics are reset here on every scene load, so values set in an earlier scene
		// do not carry over except those read back from PlayerPrefs below.
		s_instance = this;
		// The last two scenes are not missions; levelCount - 3 is the highest mission scene
		// index, and checkpoint loading clamps to the same bound.
		s_last_mission_level_ix = Application.levelCount - 3;
		s_explosion_house = explosion_house;
		s_explosion_factory = explosion_factory;
		s_plane_fall_down_freq = plane_fall_down_freq;
		s_plane_fall_down_cnt = plane_fall_down_freq;
		s_plane_fall_down_force_vector = new Vector3(0, plane_fall_down_force, 0);
		s_house_bonus_freq = house_bonus_freq;
		s_house_bonus_cnt = house_bonus_freq;
		s_gizmo_dir = gizmo_dir;
		// A new pool is allocated per scene, so handles from an earlier scene are meaningless
		// here.
		m_enemies = new ActiveEnemyInfo[100];
		int i = 0;
		while (i < 100)
		{
			m_enemies[i] = new ActiveEnemyInfo();
			i += 1;
		}
		i = 0;
		while (i < 9)
		{
			m_enemies_count[i] = 0;
			i += 1;
		}
		// Missions occupy pairs of scenes starting at s_first_mission_level_ix. Example: scene 8
		// gives (8 - 4) / 2 = 2 and scene 9 also gives 2. The result is capped at
		// s_last_missions_ix.
		s_mission_ix = Mathf.Min(s_last_missions_ix, (Application.loadedLevel - s_first_mission_level_ix) / 2);
		// The arrays are static, so they are allocated once and reused; only their contents are
		// zeroed below.
		if (s_stats_killed == null)
		{
			InitStatsArrays();
		}
		// The overall totals are zeroed as well, so their stored values live only in PlayerPrefs
		// until LoadStatsOverall reads them back.
		i = 0;
		while (i < 30)
		{
			s_stats_killed[i] = 0;
			s_stats_spawned[i] = 0;
			s_stats_overall_killed[i] = 0;
			s_stats_enemy_type[i] = 0;
			i += 1;
		}
		i = 0;
		while (i < 7)
		{
			s_stats_killing_weapon[i] = 0;
			s_stats_overall_killing_weapon[i] = 0;
			i += 1;
		}
		// Category per enemy type: 0 (the default) counts as ground, 1 as air, 2 as neither.
		// StatsEnemyKilled and StatsRecalcEnemies use it to roll per-type kills into the air,
		// ground and total counters; category 2 kills stay only in their own slot.
		s_stats_enemy_type[7] = 1;
		s_stats_enemy_type[8] = 1;
		s_stats_enemy_type[9] = 1;
		s_stats_enemy_type[10] = 1;
		s_stats_enemy_type[11] = 1;
		s_stats_enemy_type[20] = 1;
		s_stats_enemy_type[21] = 1;
		s_stats_enemy_type[22] = 1;
		s_stats_enemy_type[12] = 2;
		s_stats_enemy_type[13] = 2;
		s_stats_enemy_type[14] = 2;
		s_stats_enemy_type[23] = 2;
		s_stats_enemy_type[24] = 2;
		s_stats_enemy_type[25] = 2;
		// When resuming from a checkpoint, the difficulty saved for the current game mode replaces
		// whatever was selected, so the ratios below match the saved run.
		if (s_load_check_point)
		{
			s_difficulty = PlayerPrefs.GetInt("difficulty" + GetGMSufix(), 0);
		}
		int difficulty_level = s_difficulty;
		print("mission_difficulty " + difficulty_level.ToString());
		// Both ratios grow by a quarter per difficulty step. Example: difficulty 2 gives 1.5,
		// difficulty 4 gives 2.0.
		s_diff_player_damage_ratio = 0.25f * difficulty_level + 1f;
		// The first mission at the lowest difficulty is eased: the player takes a quarter of
		// normal damage instead of the 1.0 computed above.
		if (s_mission_ix == 0 && s_difficulty == 0)
		{
			s_diff_player_damage_ratio = 0.25f;
		}
		s_diff_enemy_health_ratio = 0.25f * difficulty_level + 1f;
		// Capped at 4 extra bullets, so difficulty 6 still adds 4.
		s_diff_enemy_bullets_cnt_add = Mathf.Min(difficulty_level, 4);
		s_destroyed_enemies_count = 0;
		s_spawned_enemies_count = 0;
		// Bests are cleared and then reread by LoadHighScores for this mission, mode and
		// difficulty, so SaveHighScores later compares against the right keys.
		s_game_mode_save_data.score_high = 0;
		s_game_mode_save_data.kill_percentage_high = 0;
		s_mission_score = 0;
		LoadHighScores();
		// Records the mode of the scene now starting, which LoadLastPlayedGameMode returns later.
		SaveLastPlayedGameMode();
	}

	public virtual void Start()
	{
		// Achievements are prepared for every level, but they are polled during play only in
		// arcade mode.
		if (s_use_achievements)
		{
			Achievements.PrepareAchievementsForLevel();
			if (s_game_mode == (int)eGameMode.GM_ARCADE)
			{
				StartCoroutine_Auto(CheckAchievementsInGame());
			}
		}
	}

	/// <summary>
	/// Sizes must match the loops elsewhere: 30 per-enemy-type slots and 7 weapon slots.
	/// </summary>
	public static void InitStatsArrays()
	{
		s_stats_killed = new int[30];
		s_stats_spawned = new int[30];
		s_stats_overall_killed = new int[30];
		s_stats_enemy_type = new int[30];
		s_stats_killing_weapon = new int[7];
		s_stats_overall_killing_weapon = new int[7];
	}

	/// <summary>
	/// Polls one level achievement every 0.1 s in an endless loop, so one full pass takes count ×
	/// 0.1 s. Completion is skipped while paused, while the info text is shown, or once the
	/// achievement is done. The early exit for zero achievements is required: with an empty list
	/// the inner loop never yields and the coroutine would never return control.
	/// </summary>
	public virtual IEnumerator CheckAchievementsInGame()
	{
		if (Achievements.s_level_achs_count == 0)
		{
			yield break;
		}
		AchievementMy ach = null;
		int i = 0;
		for (;;)
		{
			i = 0;
			while (i < Achievements.s_level_achs_count)
			{
				ach = Achievements.s_level_achs[i];
				if (!player_controller.s_paused && !player_controller.s_instance.gui_info_text.gameObject.active && !ach.done && Achievements.CheckAchievement(ach, false))
				{
					Achievements.CompleteAchievement(ach, true);
					// Each completed achievement is also posted as a stat named with the "ACH"
					// prefix and the achievement identifier.
					BillingSystem.PostGameStats("ACH" + ach.identifier, 1);
				}
				yield return new WaitForSeconds(0.1f);
				i++;
			}
		}
	}

	/// <summary>
	/// Draws a black overlay and a "Loading..." label for the current GUI pass, then switches
	/// scene. With a loading screen the index is rounded down to even, so scene 7 loads scene 6,
	/// the first scene of that mission's pair. Without one, the target is handed to gui_empty_scene
	/// and the scene at levelCount - 2 is loaded instead.
	/// </summary>
	public static void LoadLevelMy(int _level_ix, bool _has_loading_screen)
	{
		GUIMy.BoxColored(PlatformUtils.GuiRectFull(), new Color(0f, 0f, 0f, !_has_loading_screen ? 1f : 0.9f));
		ShadowTextSmall(PlatformUtils.GuiRect(0f, 50f, 320f, 50f), "Loading...", new Color(2f, 2f, 2f, 1f));
		if (_has_loading_screen)
		{
			_level_ix -= _level_ix % 2;
			Application.LoadLevel(_level_ix);
			return;
		}
		gui_empty_scene.s_load_level_ix = _level_ix;
		Application.LoadLevel(Application.levelCount - 2);
	}

	/// <summary>
	/// With no saved checkpoint the current scene is reloaded; otherwise s_load_check_point is
	/// raised before loading, which makes the next Awake restore the saved difficulty.
	/// </summary>
	public static void LoadCheckpointAndLevel()
	{
		int level_ix = LoadCheckpointLevelIndex((eGameMode)s_game_mode);
		if (level_ix == -1)
		{
			LoadLevelMy(Application.loadedLevel, true);
		}
		else
		{
			s_load_check_point = true;
			LoadLevelMy(level_ix, true);
		}
	}

	/// <summary>
	/// Deletes every checkpoint key for the mode, including the level index, so
	/// LoadCheckpointLevelIndex returns -1 afterwards.
	/// </summary>
	public static void ClearCheckpoint(eGameMode _game_mode)
	{
		PlayerPrefs.DeleteKey("level_ix" + s_game_mode_sufix[(int)_game_mode]);
		PlayerPrefs.DeleteKey("player_health" + s_game_mode_sufix[(int)_game_mode]);
		PlayerPrefs.DeleteKey("camera_pos_z" + s_game_mode_sufix[(int)_game_mode]);
		PlayerPrefs.DeleteKey("player_score" + s_game_mode_sufix[(int)_game_mode]);
		PlayerPrefs.DeleteKey("player_score_level_end" + s_game_mode_sufix[(int)_game_mode]);
		if (_game_mode == eGameMode.GM_SURVIVE)
		{
			GameplaySurvival.OnClearCheckPoint();
		}
		s_load_check_point = false;
	}

	/// <summary>
	/// Keeps the saved level index but drops position and health, and rolls the running score back
	/// to the value stored at the end of the previous level, so a retry starts that level with the
	/// score it began with.
	/// </summary>
	public static void ClearCheckpointAfterGameOver(eGameMode _game_mode)
	{
		PlayerPrefs.DeleteKey("player_health" + s_game_mode_sufix[(int)_game_mode]);
		PlayerPrefs.DeleteKey("camera_pos_z" + s_game_mode_sufix[(int)_game_mode]);
		int score = PlayerPrefs.GetInt("player_score_level_end" + s_game_mode_sufix[(int)_game_mode], 0);
		PlayerPrefs.SetInt("player_score" + s_game_mode_sufix[(int)_game_mode], score);
		if (_game_mode == eGameMode.GM_SURVIVE)
		{
			GameplaySurvival.OnClearCheckPoint();
		}
		s_load_check_point = false;
	}

	public static int LoadLastPlayedGameMode()
	{
		return PlayerPrefs.GetInt("last_played_game_mode", 0);
	}

	public static void SaveLastPlayedGameMode()
	{
		PlayerPrefs.SetInt("last_played_game_mode", s_game_mode);
	}

	/// <summary>
	/// Returns -1 when no checkpoint exists; otherwise the saved index is clamped to the mission
	/// scenes, from s_first_mission_level_ix to levelCount - 3.
	/// </summary>
	public static int LoadCheckpointLevelIndex(eGameMode _game_mode)
	{
		return (!PlayerPrefs.HasKey("level_ix" + s_game_mode_sufix[(int)_game_mode])) ? -1 : Mathf.Clamp(PlayerPrefs.GetInt("level_ix" + s_game_mode_sufix[(int)_game_mode]), s_first_mission_level_ix, Application.levelCount - 3);
	}

	/// <summary>
	/// Adding 3 keeps the tier (difficulty % 3) and therefore the score keys, while raising the
	/// ratios computed in Awake and the "+n" shown by GetDifficultyText.
	/// </summary>
	public static void IncreaseDifficulty()
	{
		s_difficulty += 3;
	}

	/// <summary>
	/// Takes the first free slot and updates three counters: the entry's own type, its side total
	/// (player or enemy, from IsPlayerSide) and the overall total at index 8. Returns -1 when all
	/// 100 slots are taken, a value RemoveEnemy ignores.
	/// </summary>
	public virtual int AddEnemy(GameObject enemy, eActiveEnemyType _enemy_type)
	{
		int i = 0;
		while (i < 100)
		{
			if (m_enemies[i].m_enemy_go == null)
			{
				m_enemies[i].m_enemy_go = enemy;
				m_enemies[i].m_enemy_type = _enemy_type;
				m_enemies_count[(int)_enemy_type] = m_enemies_count[(int)_enemy_type] + 1;
				if (m_enemies[i].IsPlayerSide())
				{
					m_enemies_count[(int)eActiveEnemyType.AET_PLAYER_ALL] = m_enemies_count[(int)eActiveEnemyType.AET_PLAYER_ALL] + 1;
				}
				else
				{
					m_enemies_count[(int)eActiveEnemyType.AET_ENEMY_ALL] = m_enemies_count[(int)eActiveEnemyType.AET_ENEMY_ALL] + 1;
				}
				m_enemies_count[8] = m_enemies_count[8] + 1;
				return i;
			}
			i += 1;
		}
		return -1;
	}

	/// <summary>
	/// Reverses AddEnemy's three counter updates using the type stored in the slot. The handle must
	/// come from AddEnemy on this instance and be removed only once, or the counts drift.
	/// </summary>
	public virtual void RemoveEnemy(int index)
	{
		if (m_enemies_count != null && index != -1)
		{
			m_enemies[index].m_enemy_go = null;
			m_enemies_count[(int)m_enemies[index].m_enemy_type] = m_enemies_count[(int)m_enemies[index].m_enemy_type] - 1;
			if (m_enemies[index].IsPlayerSide())
			{
				m_enemies_count[(int)eActiveEnemyType.AET_PLAYER_ALL] = m_enemies_count[(int)eActiveEnemyType.AET_PLAYER_ALL] - 1;
			}
			else
			{
				m_enemies_count[(int)eActiveEnemyType.AET_ENEMY_ALL] = m_enemies_count[(int)eActiveEnemyType.AET_ENEMY_ALL] - 1;
			}
			m_enemies_count[8] = m_enemies_count[8] - 1;
		}
	}

	/// <summary>
	/// Start offset for the round-robin search over enemies in GetRandomEnemyTransform.
	/// </summary>
	private int m_last_used_enemy_ix;

	/// <summary>
	/// Picks a target by request type: the player's transform directly, the next enemy in
	/// round-robin order, a random player-side entry, the nearest entry of a ground type when a
	/// sender is given, or a random entry of the given type. Returns null when nothing matches.
	/// </summary>
	public virtual Transform GetRandomEnemyTransform(eActiveEnemyType _enemy_type, Transform _sender_trans)
	{
		if (_enemy_type == eActiveEnemyType.AET_PLAYER)
		{
			return player_controller.s_player_transform;
		}
		if (m_enemies_count != null)
		{
			// Random.Range with int arguments excludes the upper bound, so with 3 live entries
			// this is 0, 1 or 2; the loops then return the entry at that position among the
			// matches.
			int random_ix = UnityEngine.Random.Range(0, m_enemies_count[(int)_enemy_type]);
			int found_cnt = 0;
			int i = 0;
			// Enemies are handed out in turn rather than at random: the search starts after the
			// last returned slot and wraps modulo 100, so repeated calls spread over all live
			// enemies.
			if (_enemy_type == eActiveEnemyType.AET_ENEMY_ALL)
			{
				int ix = 0;
				i = 0;
				while (i < 100)
				{
					ix = (i + m_last_used_enemy_ix) % 100;
					if (!(m_enemies[ix].m_enemy_go == null) && !m_enemies[ix].IsPlayerSide())
					{
						// May become 100; the modulo on the next call wraps it back to slot 0.
						m_last_used_enemy_ix = ix + 1;
						return m_enemies[ix].m_enemy_go.transform;
					}
					i += 1;
				}
			}
			else if (_enemy_type == eActiveEnemyType.AET_PLAYER_ALL)
			{
				i = 0;
				while (i < 100)
				{
					if (m_enemies[i].m_enemy_go != null && m_enemies[i].IsPlayerSide())
					{
						if (found_cnt == random_ix)
						{
							return m_enemies[i].m_enemy_go.transform;
						}
						found_cnt++;
					}
					i += 1;
				}
			}
			else
			{
				// For ground types with a known sender, the closest matching entry wins, measured
				// by squared distance.
				if (_sender_trans != null && (_enemy_type == eActiveEnemyType.AET_ENEMY_GROUND || _enemy_type == eActiveEnemyType.AET_PLAYER_GROUND))
				{
					Transform nearest = null;
					float min_dist_sq = 1E+06f;
					i = 0;
					while (i < 100)
					{
						if (m_enemies[i].m_enemy_go != null && m_enemies[i].m_enemy_type == _enemy_type)
						{
							float sqrMagnitude = (m_enemies[i].m_enemy_go.transform.position - _sender_trans.position).sqrMagnitude;
							// The first match is always taken while nearest is null, so the
							// starting 1E+06 is not a range limit; later matches replace it only
							// when strictly closer.
							if (!(nearest != null) || !(sqrMagnitude >= min_dist_sq))
							{
								min_dist_sq = sqrMagnitude;
								nearest = m_enemies[i].m_enemy_go.transform;
							}
							found_cnt++;
							// Stops once every live entry of this type has been visited, since the
							// count says no more remain.
							if (found_cnt == m_enemies_count[(int)_enemy_type])
							{
								break;
							}
						}
						i += 1;
					}
					return nearest;
				}
				i = 0;
				while (i < 100)
				{
					if (m_enemies[i].m_enemy_go != null && m_enemies[i].m_enemy_type == _enemy_type)
					{
						if (found_cnt == random_ix)
						{
							return m_enemies[i].m_enemy_go.transform;
						}
						found_cnt++;
					}
					i += 1;
				}
			}
		}
		return null;
	}

	public static void ShadowTextSmall(Rect _rect, string _text, Color _color)
	{
		ShadowTextSmall(_rect, _text, _color, eTextAlign.TA_CENTER, true);
	}

	public static void ShadowTextSmall(Rect _rect, string _text, Color _color, eTextAlign _align)
	{
		ShadowTextSmall(_rect, _text, _color, _align, true);
	}

	public static void ShadowTextSmall(Rect _rect, string _text, Color _color, eTextAlign _align, bool _localized)
	{
		ShadowTextSmall(_rect, _text, _color, _align, _localized, 1f);
	}

	/// <summary>
	/// When scaled, the GUI matrix is swapped so the rect's centre stays fixed: pos = (1 - s) ×
	/// centre. Example: x 100, width 40, scale 0.5 gives centre 120 and pos.x 60, and 60 + 0.5 ×
	/// 120 = 120. The old matrix is restored at the end.
	/// </summary>
	public static void ShadowTextSmall(Rect _rect, string _text, Color _color, eTextAlign _align, bool _localized, float _scale)
	{
		if (s_chinese_version && _localized)
		{
			_text = TextsLibrary.LocalizeText(_text);
		}
		Matrix4x4 old_matrix = default(Matrix4x4);
		Vector3 pos;
		if (_scale != 1f)
		{
			old_matrix = GUI.matrix;
			pos = new Vector3(_rect.x * (1f - _scale) + _rect.width * (1f - _scale) * 0.5f, _rect.y * (1f - _scale) + _rect.height * (1f - _scale) * 0.5f, 0f);
			GUI.matrix = Matrix4x4.TRS(pos, Quaternion.identity, new Vector3(_scale, _scale, _scale));
		}
		// Left maps to "text_small_left", right to "text_small_right", anything else to
		// "text_small"; the "_666" variant is used unless the text is localized in the Chinese
		// build.
		GUIStyle style = new GUIStyle((_align != eTextAlign.TA_LEFT ? _align == eTextAlign.TA_RIGHT ? "text_small_right" : "text_small" : "text_small_left") + ((!s_chinese_version || _localized == false) ? "_666" : string.Empty));
		Color old_color = GUI.contentColor;
		// Shadow is drawn first: one copy offset by 2 at half the text's alpha, then four diagonal
		// copies offset by 1 at full alpha, and finally the text itself on top.
		GUI.contentColor = new Color(0f, 0f, 0f, 0.5f * _color.a);
		GUI.Label(new Rect(_rect.xMin + 2f, _rect.yMin + 2f, _rect.width, _rect.height), _text, style);
		GUI.contentColor = new Color(0f, 0f, 0f, 1f * _color.a);
		GUI.Label(new Rect(_rect.xMin + 1f, _rect.yMin + 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1f, _rect.yMin - 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 1f, _rect.yMin - 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1f, _rect.yMin + 1f, _rect.width, _rect.height), _text, style);
		GUI.contentColor = _color;
		GUI.Label(_rect, _text, style);
		GUI.contentColor = old_color;
		if (_scale != 1f)
		{
			GUI.matrix = old_matrix;
		}
	}

	/// <summary>
	/// Unlike ShadowTextSmall, the short overload defaults to left alignment.
	/// </summary>
	public static void ShadowTextSmall2(Rect _rect, string _text, Color _color)
	{
		ShadowTextSmall2(_rect, _text, _color, eTextAlign.TA_LEFT);
	}

	public static void ShadowTextSmall2(Rect _rect, string _text, Color _color, eTextAlign _align)
	{
		ShadowTextSmall2(_rect, _text, _color, _align, true);
	}

	public static void ShadowTextSmall2(Rect _rect, string _text, Color _color, eTextAlign _align, bool _localized)
	{
		if (s_chinese_version && _localized)
		{
			_text = TextsLibrary.LocalizeText(_text);
		}
		// Only the right-aligned style uses a "_666" name here, whatever the build.
		GUIStyle style = new GUIStyle(_align != eTextAlign.TA_LEFT ? (_align != eTextAlign.TA_CENTER ? "text_small_2_right_666" : "text_small_2") : "text_small_2_left");
		Color old_color = GUI.contentColor;
		GUI.contentColor = new Color(0f, 0f, 0f, 0.9f);
		GUI.Label(new Rect(_rect.xMin + 1f, _rect.yMin + 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1f, _rect.yMin - 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 1f, _rect.yMin - 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1f, _rect.yMin + 1f, _rect.width, _rect.height), _text, style);
		GUI.contentColor = _color;
		GUI.Label(_rect, _text, style);
		GUI.contentColor = old_color;
	}

	public static void ShadowText2(Rect _rect, string _text, Color _color)
	{
		ShadowText2(_rect, _text, _color, eTextAlign.TA_LEFT);
	}

	/// <summary>
	/// Always localizes in the Chinese build; there is no flag to skip it.
	/// </summary>
	public static void ShadowText2(Rect _rect, string _text, Color _color, eTextAlign _align)
	{
		if (s_chinese_version)
		{
			_text = TextsLibrary.LocalizeText(_text);
		}
		GUIStyle style = new GUIStyle(_align != eTextAlign.TA_LEFT ? (_align != eTextAlign.TA_CENTER ? "text_2_right_666" : "text_2") : "text_2_left");
		Color old_color = GUI.contentColor;
		GUI.contentColor = new Color(0f, 0f, 0f, 0.9f);
		GUI.Label(new Rect(_rect.xMin + 1f, _rect.yMin + 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1f, _rect.yMin - 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 1f, _rect.yMin - 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1f, _rect.yMin + 1f, _rect.width, _rect.height), _text, style);
		GUI.contentColor = _color;
		GUI.Label(_rect, _text, style);
		GUI.contentColor = old_color;
	}

	public static void ShadowText(Rect _rect, string _text, Color _color)
	{
		ShadowText(_rect, _text, _color, true);
	}

	public static void ShadowText(Rect _rect, string _text, Color _color, bool _localized)
	{
		ShadowText(_rect, _text, _color, _localized, 1f);
	}

	public static void ShadowText(Rect _rect, string _text, Color _color, bool _localized, float _scale)
	{
		if (s_chinese_version && _localized)
		{
			_text = TextsLibrary.LocalizeText(_text);
		}
		Matrix4x4 old_matrix = default(Matrix4x4);
		Vector3 pos;
		if (_scale != 1f)
		{
			old_matrix = GUI.matrix;
			pos = new Vector3(_rect.x * (1f - _scale) + _rect.width * (1f - _scale) * 0.5f, _rect.y * (1f - _scale) + _rect.height * (1f - _scale) * 0.5f, 0f);
			GUI.matrix = Matrix4x4.TRS(pos, Quaternion.identity, new Vector3(_scale, _scale, _scale));
		}
		GUIStyle style = new GUIStyle("Label");
		Color old_color = GUI.contentColor;
		// The outline is a fixed opaque grey and does not fade with the text's alpha.
		GUI.contentColor = new Color(0.3f, 0.3f, 0.3f, 1f);
		GUI.Label(new Rect(_rect.xMin + 2f, _rect.yMin + 2f, _rect.width, _rect.height), _text, style);
		GUI.contentColor = new Color(0.3f, 0.3f, 0.3f, 1f);
		GUI.Label(new Rect(_rect.xMin + 1f, _rect.yMin + 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1f, _rect.yMin - 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 1f, _rect.yMin - 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1f, _rect.yMin + 1f, _rect.width, _rect.height), _text, style);
		GUI.contentColor = _color;
		GUI.Label(_rect, _text, style);
		GUI.contentColor = old_color;
		if (_scale != 1f)
		{
			GUI.matrix = old_matrix;
		}
	}

	public static void EmbosedTextSmall(Rect _rect, string _text, Color _color, bool _localized)
	{
		EmbosedTextSmall(_rect, _text, _color, new Color(1f, 0.8f, 0.6f, 1f), _localized);
	}

	public static void EmbosedTextSmall(Rect _rect, string _text, Color _color, Color _emboss_color, bool _localized)
	{
		EmbosedTextSmall(_rect, _text, _color, _emboss_color, _localized, 1f);
	}

	/// <summary>
	/// Embossing is two rings around the text: offsets of 2 at low strength, then offsets of 1 at
	/// double strength.
	/// </summary>
	public static void EmbosedTextSmall(Rect _rect, string _text, Color _color, Color _emboss_color, bool _localized, float _scale)
	{
		if (s_chinese_version && _localized)
		{
			_text = TextsLibrary.LocalizeText(_text);
		}
		Matrix4x4 old_matrix = default(Matrix4x4);
		Vector3 pos;
		if (_scale != 1f)
		{
			old_matrix = GUI.matrix;
			pos = new Vector3(_rect.x * (1f - _scale) + _rect.width * (1f - _scale) * 0.5f, _rect.y * (1f - _scale) + _rect.height * (1f - _scale) * 0.5f, 0f);
			GUI.matrix = Matrix4x4.TRS(pos, Quaternion.identity, new Vector3(_scale, _scale, _scale));
		}
		GUIStyle style = new GUIStyle("text_small");
		Color old_color = GUI.contentColor;
		// Colour times float scales every channel including alpha, so the outer ring ends at alpha
		// 0.3 × a³ with RGB dimmed by a. Example: a = 0.5 gives 0.3 × 0.25 × 0.5 = 0.0375, so the
		// glow fades much faster than the text.
		_emboss_color.a = 0.3f * _color.a * _color.a;
		GUI.contentColor = _emboss_color * _color.a;
		GUI.Label(new Rect(_rect.xMin + 2f, _rect.yMin + 2f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 2f, _rect.yMin - 2f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 2f, _rect.yMin - 2f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 2f, _rect.yMin + 2f, _rect.width, _rect.height), _text, style);
		_emboss_color.a = 0.6f * _color.a * _color.a;
		GUI.contentColor = _emboss_color * _color.a;
		GUI.Label(new Rect(_rect.xMin + 1f, _rect.yMin + 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1f, _rect.yMin - 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 1f, _rect.yMin - 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1f, _rect.yMin + 1f, _rect.width, _rect.height), _text, style);
		GUI.contentColor = _color;
		GUI.Label(_rect, _text, style);
		GUI.contentColor = old_color;
		if (_scale != 1f)
		{
			GUI.matrix = old_matrix;
		}
	}

	/// <summary>
	/// Same two-ring emboss as EmbosedTextSmall, with a fixed emboss colour, the default "Label"
	/// style and no scaling.
	/// </summary>
	public static void EmbosedText(Rect _rect, string _text, Color _color, bool _localized = true)
	{
		if (s_chinese_version && _localized)
		{
			_text = TextsLibrary.LocalizeText(_text);
		}
		GUIStyle style = new GUIStyle("Label");
		Color old_color = GUI.contentColor;
		GUI.contentColor = new Color(1f, 0.8f, 0.6f, 0.3f * _color.a * _color.a) * _color.a;
		GUI.Label(new Rect(_rect.xMin + 2f, _rect.yMin + 2f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 2f, _rect.yMin - 2f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 2f, _rect.yMin - 2f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 2f, _rect.yMin + 2f, _rect.width, _rect.height), _text, style);
		GUI.contentColor = new Color(1f, 0.8f, 0.6f, 0.6f * _color.a * _color.a) * _color.a;
		GUI.Label(new Rect(_rect.xMin + 1f, _rect.yMin + 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1f, _rect.yMin - 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin + 1f, _rect.yMin - 1f, _rect.width, _rect.height), _text, style);
		GUI.Label(new Rect(_rect.xMin - 1f, _rect.yMin + 1f, _rect.width, _rect.height), _text, style);
		GUI.contentColor = _color;
		GUI.Label(_rect, _text, style);
		GUI.contentColor = old_color;
	}

	/// <summary>
	/// The per-type counters always increase. Only types in category 0 or 1 also feed the ground or
	/// air total, the all-enemies total, the time-warp weapon counter while that special weapon
	/// flag is set, and the counter of the current s_weapon_type; category 2 kills skip all of
	/// these.
	/// </summary>
	public static void StatsEnemyKilled(eEnemyType _enemy_type)
	{
		s_stats_killed[(int)_enemy_type] = s_stats_killed[(int)_enemy_type] + 1;
		s_stats_overall_killed[(int)_enemy_type] = s_stats_overall_killed[(int)_enemy_type] + 1;
		if (s_stats_enemy_type[(int)_enemy_type] == 1 || s_stats_enemy_type[(int)_enemy_type] == 0)
		{
			if (s_stats_enemy_type[(int)_enemy_type] == 1)
			{
				s_stats_killed[(int)eEnemyType.ET_AIR_ENEMY] = s_stats_killed[(int)eEnemyType.ET_AIR_ENEMY] + 1;
				s_stats_overall_killed[(int)eEnemyType.ET_AIR_ENEMY] = s_stats_overall_killed[(int)eEnemyType.ET_AIR_ENEMY] + 1;
			}
			else
			{
				s_stats_killed[(int)eEnemyType.ET_GROUND_ENEMY] = s_stats_killed[(int)eEnemyType.ET_GROUND_ENEMY] + 1;
				s_stats_overall_killed[(int)eEnemyType.ET_GROUND_ENEMY] = s_stats_overall_killed[(int)eEnemyType.ET_GROUND_ENEMY] + 1;
			}
			if ((PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_TIMEWARP) != 0)
			{
				s_stats_killing_weapon[(int)eStatsWeaponType.SWT_TIMEWARP] = s_stats_killing_weapon[(int)eStatsWeaponType.SWT_TIMEWARP] + 1;
				s_stats_overall_killing_weapon[(int)eStatsWeaponType.SWT_TIMEWARP] = s_stats_overall_killing_weapon[(int)eStatsWeaponType.SWT_TIMEWARP] + 1;
			}
			s_stats_killed[(int)eEnemyType.ET_ENEMY] = s_stats_killed[(int)eEnemyType.ET_ENEMY] + 1;
			s_stats_overall_killed[(int)eEnemyType.ET_ENEMY] = s_stats_overall_killed[(int)eEnemyType.ET_ENEMY] + 1;
			if (s_weapon_type != eStatsWeaponType.SWT_NONE)
			{
				s_stats_killing_weapon[(int)s_weapon_type] = s_stats_killing_weapon[(int)s_weapon_type] + 1;
				s_stats_overall_killing_weapon[(int)s_weapon_type] = s_stats_overall_killing_weapon[(int)s_weapon_type] + 1;
			}
		}
	}

	public static int GetKillPercentage()
	{
		if (s_spawned_enemies_count == 0)
		{
			return 0;
		}
		// Integer arithmetic truncates: 7 destroyed of 9 spawned gives 700 / 9 = 77. Within this
		// class the spawned count only rises in survival mode, so elsewhere the early return
		// usually yields 0.
		return Mathf.Clamp(100 * s_destroyed_enemies_count / s_spawned_enemies_count, 0, 100);
	}

	public static void StatsEnemySpawned(eEnemyType _enemy_type)
	{
		s_stats_spawned[(int)_enemy_type] = s_stats_spawned[(int)_enemy_type] + 1;
		if (s_game_mode == (int)eGameMode.GM_SURVIVE)
		{
			s_spawned_enemies_count++;
		}
	}

	/// <summary>
	/// Only per-type slots 1 to 25 and the 7 weapon slots are stored; slot 0 and slots 26 to 29 are
	/// not persisted.
	/// </summary>
	public static void SaveStatsOverall()
	{
		int i;
		for (i = 1; i < 26; i++)
		{
			PlayerPrefs.SetInt("sta" + i.ToString(), s_stats_overall_killed[i]);
		}
		i = 0;
		while (i < 7)
		{
			PlayerPrefs.SetInt("stwa" + i.ToString(), s_stats_overall_killing_weapon[i]);
			i += 1;
		}
	}

	public static void LoadStatsOverall()
	{
		int i;
		for (i = 1; i < 26; i++)
		{
			s_stats_overall_killed[i] = PlayerPrefs.GetInt("sta" + i.ToString(), 0);
		}
		i = 0;
		while (i < 7)
		{
			s_stats_overall_killing_weapon[i] = PlayerPrefs.GetInt("stwa" + i.ToString(), 0);
			i += 1;
		}
		// Air, ground and total kills are rebuilt from the loaded per-type counts rather than
		// trusted as stored.
		StatsRecalcEnemies();
	}

	/// <summary>
	/// Per-run statistics are keyed by game mode but not by difficulty, unlike the high-score keys.
	/// </summary>
	public static void SaveStats()
	{
		int i;
		for (i = 1; i < 26; i++)
		{
			PlayerPrefs.SetInt("stk" + i.ToString() + GetGMSufix(), s_stats_killed[i]);
			PlayerPrefs.SetInt("sts" + i.ToString() + GetGMSufix(), s_stats_spawned[i]);
		}
		i = 0;
		while (i < 7)
		{
			PlayerPrefs.SetInt("stw" + i.ToString() + GetGMSufix(), s_stats_killing_weapon[i]);
			i += 1;
		}
		PlayerPrefs.SetInt("stdestr" + GetGMSufix(), s_destroyed_enemies_count);
		if (s_game_mode == (int)eGameMode.GM_SURVIVE)
		{
			PlayerPrefs.SetInt("stspawn" + GetGMSufix(), s_spawned_enemies_count);
		}
		PlayerPrefs.SetInt("mission_score" + GetGMSufix(), s_mission_score);
	}

	/// <summary>
	/// The previous bests are copied to gui_victory_level before any of them is overwritten, so the
	/// victory screen can compare old against new.
	/// </summary>
	public static void SaveHighScores()
	{
		gui_victory_level.s_last_highest_total_score = PlayerPrefs.GetInt(GetTotalScoreID(), 0);
		gui_victory_level.s_last_highest_mission_score = s_game_mode_save_data.score_high;
		gui_victory_level.s_last_highest_kill_percentage = s_game_mode_save_data.kill_percentage_high;
		int total_score;
		int mission;
		if (s_mission_score > s_game_mode_save_data.score_high)
		{
			s_game_mode_save_data.score_high = s_mission_score;
			PlayerPrefs.SetInt(GetScoreID(s_mission_ix), s_mission_score);
			// The total is re-summed from every mission's stored best for this mode and tier.
			// Example: bests of 100 and 250 with the rest unset give 350.
			total_score = 0;
			for (mission = 0; mission <= s_last_missions_ix; mission++)
			{
				total_score += PlayerPrefs.GetInt(GetScoreID(mission), 0);
			}
			PlayerPrefs.SetInt(GetTotalScoreID(), total_score);
			Achievements.ReportScore(total_score);
		}
		// This all-time best is a single key shared by every mode and difficulty.
		if (player_controller.s_player_score > s_total_highest_score)
		{
			s_total_highest_score = player_controller.s_player_score;
			gui_main_menu.s_show_high_score_msg = true;
			PlayerPrefs.SetInt("total_highest_score", s_total_highest_score);
		}
		int killPercentage = GetKillPercentage();
		if (killPercentage > s_game_mode_save_data.kill_percentage_high)
		{
			s_game_mode_save_data.kill_percentage_high = killPercentage;
			PlayerPrefs.SetInt(GetKillPercentageID(s_mission_ix), killPercentage);
		}
	}

	public static string GetScoreID(int _mission_ix)
	{
		return GetScoreID(_mission_ix, s_game_mode, s_difficulty);
	}

	public static string GetScoreID(int _mission_ix, int _game_mode, int _difficulty)
	{
		// Keys combine mode, difficulty tier (difficulty % 3) and mission. Example: survival,
		// difficulty 4, mission 2 gives "mission_score_high_surv_medium2". Difficulties of the
		// same tier, such as 1 and 4, share the same key.
		return "mission_score_high" + s_game_mode_sufix[Mathf.Clamp(_game_mode, 0, 1)] + s_difficulty_suffix[_difficulty % 3] + _mission_ix.ToString();
	}

	public static string GetKillPercentageID(int _mission_ix)
	{
		return GetKillPercentageID(_mission_ix, s_game_mode, s_difficulty);
	}

	public static string GetKillPercentageID(int _mission_ix, int _game_mode, int _difficulty)
	{
		return "mission_kill_percentage_high" + s_game_mode_sufix[Mathf.Clamp(_game_mode, 0, 1)] + s_difficulty_suffix[_difficulty % 3] + _mission_ix.ToString();
	}

	public static string GetTotalScoreID()
	{
		return GetTotalScoreID(s_game_mode, s_difficulty);
	}

	/// <summary>
	/// Out-of-range modes are logged and then clamped, so the key is still built for arcade or
	/// survival.
	/// </summary>
	public static string GetTotalScoreID(int _game_mode, int _difficulty)
	{
		if (_game_mode < 0 || _game_mode > 1)
		{
			print("GetTotalScoreID - wrong _game_mode = " + _game_mode.ToString());
		}
		return "missions_total" + s_game_mode_sufix[Mathf.Clamp(_game_mode, 0, 1)] + s_difficulty_suffix[_difficulty % 3] + GetGameCenterSufix();
	}

	public static int GetOnlineTotalScoreID()
	{
		return GetOnlineTotalScoreID(s_game_mode, s_difficulty);
	}

	/// <summary>
	/// Maps mode and tier to 0 to 5. Example: survival, difficulty 5 gives 1 × 3 + 2 = 5.
	/// </summary>
	public static int GetOnlineTotalScoreID(int _game_mode, int _difficulty)
	{
		if (_game_mode < 0 || _game_mode > 1)
		{
			print("GetOnlineTotalScoreID - wrong _game_mode = " + _game_mode.ToString());
		}
		return Mathf.Clamp(_game_mode, 0, 1) * 3 + _difficulty % 3;
	}

	public static string GetOnlineScoreLink()
	{
		// The path segment depends on s_demo first and s_android_part_2 second; the full build
		// gets no segment.
		return "http://www.scores.example/online_score/android/" + ((!s_demo) ? ((!s_android_part_2) ? string.Empty : "AAHD_Part2/") : "AAHD_Part1/");
	}

	public static string GetGameCenterSufix()
	{
		// On iPhone, total score keys get a suffix that differs between the demo and the full
		// build; elsewhere it is empty.
		return (!PlatformUtils.IsIPhone()) ? string.Empty : ((!s_demo) ? "_aa" : "_aalite");
	}

	public static void LoadStats()
	{
		int i;
		for (i = 1; i < 26; i++)
		{
			s_stats_killed[i] = PlayerPrefs.GetInt("stk" + i.ToString() + GetGMSufix(), 0);
			s_stats_spawned[i] = PlayerPrefs.GetInt("sts" + i.ToString() + GetGMSufix(), 0);
		}
		i = 0;
		while (i < 7)
		{
			s_stats_killing_weapon[i] = PlayerPrefs.GetInt("stw" + i.ToString() + GetGMSufix(), 0);
			i += 1;
		}
		s_destroyed_enemies_count = PlayerPrefs.GetInt("stdestr" + GetGMSufix(), 0);
		if (s_game_mode == (int)eGameMode.GM_SURVIVE)
		{
			s_spawned_enemies_count = PlayerPrefs.GetInt("stspawn" + GetGMSufix(), 0);
		}
		s_mission_score = PlayerPrefs.GetInt("mission_score" + GetGMSufix(), 0);
		StatsRecalcEnemies();
	}

	/// <summary>
	/// Called from Awake after s_mission_ix, s_game_mode and s_difficulty are set, since all three
	/// choose the keys.
	/// </summary>
	public static void LoadHighScores()
	{
		s_game_mode_save_data.score_high = PlayerPrefs.GetInt(GetScoreID(s_mission_ix), 0);
		s_game_mode_save_data.kill_percentage_high = PlayerPrefs.GetInt(GetKillPercentageID(s_mission_ix), 0);
		s_total_highest_score = PlayerPrefs.GetInt("total_highest_score", 0);
	}

	/// <summary>
	/// Aggregates are zeroed before summing, so values loaded into those slots are replaced, not
	/// added to. Only slots 0 to 25 are scanned and category 2 types are skipped.
	/// </summary>
	public static void StatsRecalcEnemies()
	{
		s_stats_overall_killed[(int)eEnemyType.ET_AIR_ENEMY] = 0;
		s_stats_overall_killed[(int)eEnemyType.ET_GROUND_ENEMY] = 0;
		s_stats_killed[(int)eEnemyType.ET_AIR_ENEMY] = 0;
		s_stats_killed[(int)eEnemyType.ET_GROUND_ENEMY] = 0;
		for (int i = 0; i < 26; i++)
		{
			if (s_stats_enemy_type[i] == 0)
			{
				s_stats_killed[(int)eEnemyType.ET_GROUND_ENEMY] = s_stats_killed[(int)eEnemyType.ET_GROUND_ENEMY] + s_stats_killed[i];
				s_stats_overall_killed[(int)eEnemyType.ET_GROUND_ENEMY] = s_stats_overall_killed[(int)eEnemyType.ET_GROUND_ENEMY] + s_stats_overall_killed[i];
			}
			else if (s_stats_enemy_type[i] == 1)
			{
				s_stats_killed[(int)eEnemyType.ET_AIR_ENEMY] = s_stats_killed[(int)eEnemyType.ET_AIR_ENEMY] + s_stats_killed[i];
				s_stats_overall_killed[(int)eEnemyType.ET_AIR_ENEMY] = s_stats_overall_killed[(int)eEnemyType.ET_AIR_ENEMY] + s_stats_overall_killed[i];
			}
		}
		s_stats_killed[(int)eEnemyType.ET_ENEMY] = s_stats_killed[(int)eEnemyType.ET_AIR_ENEMY] + s_stats_killed[(int)eEnemyType.ET_GROUND_ENEMY];
		s_stats_overall_killed[(int)eEnemyType.ET_ENEMY] = s_stats_overall_killed[(int)eEnemyType.ET_AIR_ENEMY] + s_stats_overall_killed[(int)eEnemyType.ET_GROUND_ENEMY];
	}

	/// <summary>
	/// Deletes only the overall totals; per-mode run statistics and scores are left in place.
	/// </summary>
	public static void ClearStatistics()
	{
		int i;
		for (i = 1; i < 26; i++)
		{
			PlayerPrefs.DeleteKey("sta" + i.ToString());
		}
		i = 0;
		while (i < 7)
		{
			PlayerPrefs.DeleteKey("stwa" + i.ToString());
			i += 1;
		}
	}

	/// <summary>
	/// s_game_mode must be 0 or 1 here, because unlike the ID builders it is not clamped before
	/// indexing.
	/// </summary>
	public static string GetGMSufix()
	{
		return s_game_mode_sufix[s_game_mode];
	}

	public static bool IsArcade()
	{
		return s_game_mode == (int)eGameMode.GM_ARCADE;
	}

	public static bool IsSurvival()
	{
		return s_game_mode == (int)eGameMode.GM_SURVIVE;
	}

	/// <summary>
	/// When s_rennetix_version is false, the tier name gets a "+n" suffix for every 3 levels above
	/// it. Example: difficulty 4 gives " - ", tier 1's name and "+1". Otherwise only the translated
	/// tier name is returned.
	/// </summary>
	public static string GetDifficultyText()
	{
		return (!s_rennetix_version) ? " - " + gui_main_menu.s_difficulty_texts[s_difficulty % 3] + ((s_difficulty / 3 != 0) ? "+" + (s_difficulty / 3).ToString() : string.Empty) : gui_main_menu.s_difficulty_texts_translated[s_difficulty % 3];
	}

	public static string GetGameModeAndDifficultyText()
	{
		return (!s_rennetix_version) ? ((s_game_mode != (int)eGameMode.GM_ARCADE) ? "Survival" : "Arcade") + GetDifficultyText() : GetDifficultyText();
	}

	public static string GetMissionName()
	{
		return GetMissionName(s_mission_ix);
	}

	/// <summary>
	/// _mission_ix must be a valid index into s_mission_info_list (0 to 9); both name parts are
	/// joined and then localized as one string.
	/// </summary>
	public static string GetMissionName(int _mission_ix)
	{
		return TextsLibrary.LocalizeText(s_mission_info_list[_mission_ix].mission_name + " - " + s_mission_info_list[_mission_ix].mission_name_2);
	}

	/// <summary>
	/// The flag is set only for a matching device that is also in landscape orientation.
	/// </summary>
	public static void CheckSonyXperiaPlay()
	{
		s_sony_xperia = false;
		if (IsSonyXperiaPlay())
		{
			s_sony_xperia = PlatformUtils.IsLandscape();
		}
	}

	/// <summary>
	/// True only on Android with detection enabled, secondary touch input enabled, and a device
	/// model containing one of the listed substrings.
	/// </summary>
	public static bool IsSonyXperiaPlay()
	{
		return Application.platform == RuntimePlatform.Android && s_sony_xperia_detection_enabled && AndroidInput.secondaryTouchEnabled && (SystemInfo.deviceModel.IndexOf("R800a") != -1 || SystemInfo.deviceModel.IndexOf("R800at") != -1 || SystemInfo.deviceModel.IndexOf("R800i") != -1 || SystemInfo.deviceModel.IndexOf("R800x") != -1 || SystemInfo.deviceModel.IndexOf("Z1i") != -1);
	}
}
