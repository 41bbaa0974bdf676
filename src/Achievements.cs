/*
 * Builds and keeps a fixed table of per-mission achievement goals in one persistent object, and
 * checks each goal against the kill counters in globals. Awake keeps the first instance, fills the
 * table and restores each goal's done and collected flags from PlayerPrefs. Start then localizes
 * the display texts. At level start, PrepareAchievementsForLevel copies the open goals for the
 * current mission and game mode into s_level_achs, and CheckAchievement sets percentage and done
 * on a goal. CompleteAchievement and CollectAchievement save flags under the same keys
 * LoadAchievements reads. Scores go through s_openFeint only outside the editor and only while its
 * user is logged in.
 */
using System;
using UnityEngine;

[Serializable]
public class Achievements : MonoBehaviour
{
    /// <summary>
    /// Rows are picked by globals.s_game_mode clamped to 0..1 and columns by globals.s_difficulty %
    /// 3 (see ReportScore). Awake fills the ids.
    /// </summary>
    public static string[,] s_open_feint_score_id = new string[2,3];
    
    /// <summary>
    /// Public Texture fields on a MonoBehaviour are serialized, so these are assigned on the scene
    /// object or prefab. Awake copies the references into the matching table entries.
    /// </summary>
    public Texture icon_bomb_tents;
    public Texture icon_bomb_buildings;
    public Texture icon_sw_flamethrower;
    public Texture icon_sw_sphere;
    public Texture icon_sw_timewarp;
    public Texture icon_95_percent_enemies;
    public Texture icon_bomb_containers;
    public Texture icon_bomb_cranes;
    public Texture icon_bomb_chimneys;
    public Texture icon_bomb_watchtowers;
    public Texture icon_survival;
    /// <summary>
    /// Shared by every static method. It is null until Awake builds it, and stays null when
    /// globals.s_use_achievements is false, so the methods that loop over it without a null check
    /// need it built first.
    /// </summary>
    public static AchievementMy[] s_achievements;
    public static Achievements s_instance;
    private static OpenFeintFacade s_openFeint;
    public static int s_level_achs_count;
    /// <summary>
    /// Holds up to 10 goals for the level. Only the first s_level_achs_count slots are current,
    /// because later slots keep references from an earlier level.
    /// </summary>
    public static AchievementMy[] s_level_achs = new AchievementMy[10];
    public static bool s_authentication_called;
    
    public Achievements()
    {
    }
    
    public virtual void Awake()
    {
        // A second copy of the object, for example after a scene reload, destroys itself. Static
        // state is then built only once.
        if (s_instance)
        {
            Destroy(gameObject);
        }
        else
        {
            // DontDestroyOnLoad keeps the surviving object, and the static table it owns, across
            // scene changes.
            DontDestroyOnLoad(gameObject);
            s_instance = this;
            s_open_feint_score_id[0,0] = "1";
            s_open_feint_score_id[0,1] = "2";
            s_open_feint_score_id[0,2] = "3";
            s_open_feint_score_id[1,0] = "4";
            s_open_feint_score_id[1,1] = "5";
            s_open_feint_score_id[1,2] = "6";
			// The table is built only once per run and only when achievements are enabled. Entries
			// are added in a fixed order, and PrepareAchievementsForLevel keeps that order.
			if (s_achievements == null && globals.s_use_achievements)
			{
				AchievementMy achievementMy = null;
				UnityScript.Lang.Array array = new UnityScript.Lang.Array();
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Ace";
				// The identifier is part of the PlayerPrefs keys "ach"+identifier and
				// "ach_col"+identifier. Renaming it loses saved progress for that goal.
				achievementMy.identifier = "cleaner_5";
				achievementMy.text_1 = "Destroy 95 % of enemies";
				achievementMy.text_2 = "Destroyed 95 % of enemies";
				achievementMy.text_1_long = "Destroy 95 % of enemies in 'Dark Sand - UberSoldier'";
				achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Dark Sand - UberSoldier'";
				// For AT_PERCENTAGE goals, condition_count is a percent threshold compared with
				// GetKillPercentage(). For other types it is a raw count.
				achievementMy.condition_count = 95;
				achievementMy.mission_ix = 0;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_95_percent_enemies;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Fireball";
				achievementMy.identifier = "sw_fireball_5";
				achievementMy.text_1 = "Destroy 60 % of enemies with Fireball";
				achievementMy.text_2 = "Destroyed 60 % of enemies with Fireball";
				achievementMy.text_1_long = "Destroy 60 % of enemies in 'Dark Sand - UberSoldier' with Fireball";
				achievementMy.text_2_long = "Destroyed 60 % of enemies in 'Dark Sand - UberSoldier' with Fireball";
				// When weapon_type is set, CheckAchievement takes the weapon branch. For
				// AT_PERCENTAGE it compares 100 * weapon kills / spawned enemies with
				// condition_count. For example, 31 kills out of 50 spawned gives 62, which meets
				// 60.
				achievementMy.weapon_type = eStatsWeaponType.SWT_SPHERE;
				achievementMy.condition_count = 60;
				achievementMy.mission_ix = 0;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_sw_sphere;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Bombarder";
				achievementMy.identifier = "bombarder_5";
				// points is set only on some entries. The others keep whatever value the field
				// holds by default.
				achievementMy.points = 20;
				achievementMy.text_1 = "Bomb 30 buildings";
				achievementMy.text_2 = "Bombed 30 buildings";
				achievementMy.text_1_long = "Bomb 30 buildings in 'Dark Sand - UberSoldier'";
				achievementMy.text_2_long = "Bombed 30 buildings in 'Dark Sand - UberSoldier'";
				// This entry sets no achievement_type, so CheckAchievement picks its branch from
				// the field's default value. Under AT_NORMAL, s_stats_killed[ET_BUILDING] must
				// reach 30.
				achievementMy.enemy_type = eEnemyType.ET_BUILDING;
				achievementMy.condition_count = 30;
				achievementMy.mission_ix = 0;
				achievementMy.icon = icon_bomb_buildings;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Ace";
				achievementMy.identifier = "cleaner_1";
				achievementMy.text_1 = "Destroy 95 % of enemies";
				achievementMy.text_2 = "Destroyed 95 % of enemies";
				achievementMy.text_1_long = "Destroy 95 % of enemies in 'Green Fox - Castle'";
				achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Green Fox - Castle'";
				achievementMy.condition_count = 95;
				// mission_ix must equal globals.s_mission_ix for PrepareAchievementsForLevel and
				// CheckAchievement to consider the goal.
				achievementMy.mission_ix = 1;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_95_percent_enemies;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Pyromaniac";
				achievementMy.identifier = "sw_flame_1";
				achievementMy.text_1 = "Destroy 80 % of enemies with Flamethrower";
				achievementMy.text_2 = "Destroyed 80 % of enemies with Flamethrower";
				achievementMy.text_1_long = "Destroy 80 % of enemies in 'Green Fox - Castle' with Flamethrower";
				achievementMy.text_2_long = "Destroyed 80 % of enemies in 'Green Fox - Castle' with Flamethrower";
				achievementMy.weapon_type = eStatsWeaponType.SWT_FLAME;
				achievementMy.condition_count = 80;
				achievementMy.mission_ix = 1;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_sw_flamethrower;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Bombarder";
				achievementMy.identifier = "bombarder_1";
				achievementMy.points = 20;
				achievementMy.text_1 = "Bomb 50 buildings";
				achievementMy.text_2 = "Bombed 50 buildings";
				achievementMy.text_1_long = "Bomb 50 buildings in 'Green Fox - Castle'";
				achievementMy.text_2_long = "Bombed 50 buildings in 'Green Fox - Castle'";
				achievementMy.enemy_type = eEnemyType.ET_BUILDING;
				achievementMy.condition_count = 50;
				achievementMy.mission_ix = 1;
				achievementMy.icon = icon_bomb_buildings;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Ace";
				achievementMy.identifier = "cleaner_2";
				achievementMy.text_1 = "Destroy 95 % of enemies";
				achievementMy.text_2 = "Destroyed 95 % of enemies";
				achievementMy.text_1_long = "Destroy 95 % of enemies in 'Green Fox - Power Plant'";
				achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Green Fox - Power Plant'";
				achievementMy.condition_count = 95;
				achievementMy.mission_ix = 2;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_95_percent_enemies;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Fireball";
				achievementMy.identifier = "sw_fireball_2";
				achievementMy.text_1 = "Destroy 80 % of enemies with Fireball";
				achievementMy.text_2 = "Destroyed 80 % of enemies with Fireball";
				achievementMy.text_1_long = "Destroy 80 % of enemies in 'Green Fox - Power Plant' with Fireball";
				achievementMy.text_2_long = "Destroyed 80 % of enemies in 'Green Fox - Power Plant' with Fireball";
				achievementMy.weapon_type = eStatsWeaponType.SWT_SPHERE;
				achievementMy.condition_count = 80;
				achievementMy.mission_ix = 2;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_sw_sphere;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Chimneys";
				achievementMy.identifier = "bomb_chimneys_2";
				achievementMy.points = 20;
				achievementMy.text_1 = "Bomb all chimneys";
				achievementMy.text_2 = "Bombed all chimneys";
				achievementMy.text_1_long = "Bomb all chimneys in 'Green Fox - Power Plant'";
				achievementMy.text_2_long = "Bombed all chimneys in 'Green Fox - Power Plant'";
				achievementMy.enemy_type = eEnemyType.ET_TENT;
				achievementMy.condition_count = 11;
				achievementMy.mission_ix = 2;
				achievementMy.icon = icon_bomb_chimneys;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Ace";
				achievementMy.identifier = "cleaner_3";
				achievementMy.text_1 = "Destroy 95 % of enemies";
				achievementMy.text_2 = "Destroyed 95 % of enemies";
				achievementMy.text_1_long = "Destroy 95 % of enemies in 'White Storm - Oil Field'";
				achievementMy.text_2_long = "Destroyed 95 % of enemies in 'White Storm - Oil Field'";
				achievementMy.condition_count = 95;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.mission_ix = 3;
				achievementMy.icon = icon_95_percent_enemies;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Pyromaniac";
				achievementMy.identifier = "sw_flame_3";
				achievementMy.text_1 = "Destroy 80 % of enemies with Flamethrower";
				achievementMy.text_2 = "Destroyed 80 % of enemies with Flamethrower";
				achievementMy.text_1_long = "Destroy 80 % of enemies in 'White Storm - Oil Field' with Flamethrower";
				achievementMy.text_2_long = "Destroyed 80 % of enemies in 'White Storm - Oil Field' with Flamethrower";
				achievementMy.weapon_type = eStatsWeaponType.SWT_FLAME;
				achievementMy.condition_count = 80;
				achievementMy.mission_ix = 3;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_sw_flamethrower;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "No camping";
				achievementMy.identifier = "bomb_tents_3";
				achievementMy.points = 20;
				achievementMy.text_1 = "Bomb All tents";
				achievementMy.text_2 = "No camping - Bombed All tents";
				achievementMy.text_1_long = "Bomb All tents in 'White Storm - Oil Field'";
				achievementMy.text_2_long = "Bombed All tents in 'White Storm - Oil Field'";
				achievementMy.enemy_type = eEnemyType.ET_TENT;
				achievementMy.condition_count = 25;
				achievementMy.mission_ix = 3;
				achievementMy.icon = icon_bomb_tents;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Ace";
				achievementMy.identifier = "cleaner_4";
				achievementMy.text_1 = "Destroy 95 % of enemies";
				achievementMy.text_2 = "Destroyed 95 % of enemies";
				achievementMy.text_1_long = "Destroy 95 % of enemies in 'White Storm - Dam'";
				achievementMy.text_2_long = "Destroyed 95 % of enemies in 'White Storm - Dam'";
				achievementMy.condition_count = 95;
				achievementMy.mission_ix = 4;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_95_percent_enemies;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Fireball";
				achievementMy.identifier = "sw_fireball_4";
				achievementMy.text_1 = "Destroy 60 % of enemies with Fireball";
				achievementMy.text_2 = "Destroyed 60 % of enemies with Fireball";
				achievementMy.text_1_long = "Destroy 60 % of enemies in 'White Storm - Dam' with Fireball";
				achievementMy.text_2_long = "Destroyed 60 % of enemies in 'White Storm - Dam' with Fireball";
				achievementMy.weapon_type = eStatsWeaponType.SWT_SPHERE;
				achievementMy.condition_count = 60;
				achievementMy.mission_ix = 4;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_sw_sphere;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Bombarder";
				achievementMy.identifier = "bombarder_4";
				achievementMy.text_1 = "Bomb 90 % of buildings";
				achievementMy.text_2 = "Bombed 90 % of buildings";
				achievementMy.text_1_long = "Bomb 90 % of buildings in 'White Storm - Dam'";
				achievementMy.text_2_long = "Bombed 90 % of buildings in 'White Storm - Dam'";
				achievementMy.enemy_type = eEnemyType.ET_BUILDING;
				// The threshold here is a raw count compared with the building kill counter. The
				// "%" appears only in the display text.
				achievementMy.condition_count = 18;
				achievementMy.mission_ix = 4;
				achievementMy.icon = icon_bomb_buildings;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Ace";
				achievementMy.identifier = "cleaner_6";
				achievementMy.text_1 = "Destroy 95 % of enemies";
				achievementMy.text_2 = "Destroyed 95 % of enemies";
				achievementMy.text_1_long = "Destroy 95 % of enemies in 'Dark Sand - Pyramid'";
				achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Dark Sand - Pyramid'";
				achievementMy.condition_count = 95;
				achievementMy.mission_ix = 5;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_95_percent_enemies;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Pyromaniac";
				achievementMy.identifier = "sw_flame_6";
				achievementMy.text_1 = "Destroy 80 % of enemies with Flamethrower";
				achievementMy.text_2 = "Destroyed 80 % of enemies with Flamethrower";
				achievementMy.text_1_long = "Destroy 80 % of enemies in 'Dark Sand - Pyramid' with Flamethrower";
				achievementMy.text_2_long = "Destroyed 80 % of enemies in 'Dark Sand - Pyramid' with Flamethrower";
				achievementMy.weapon_type = eStatsWeaponType.SWT_FLAME;
				achievementMy.condition_count = 80;
				achievementMy.mission_ix = 5;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_sw_flamethrower;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Time Warp";
				achievementMy.identifier = "sw_timewarp_6";
				achievementMy.points = 40;
				achievementMy.text_1 = "Destroy 25 enemies with Time Warp";
				achievementMy.text_2 = "Destroyed 25 enemies with Time Warp";
				achievementMy.text_1_long = "Destroy 25 enemies in 'Dark Sand - Pyramid' with Time Warp";
				achievementMy.text_2_long = "Destroyed 25 enemies in 'Dark Sand - Pyramid' with Time Warp";
				achievementMy.weapon_type = eStatsWeaponType.SWT_TIMEWARP;
				achievementMy.condition_count = 25;
				achievementMy.mission_ix = 5;
				achievementMy.icon = icon_sw_timewarp;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Ace";
				achievementMy.identifier = "cleaner_7";
				achievementMy.text_1 = "Destroy 95 % of enemies";
				achievementMy.text_2 = "Destroyed 95 % of enemies";
				achievementMy.text_1_long = "Destroy 95 % of enemies in 'Red Sea - Harbour'";
				achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Red Sea - Harbour'";
				achievementMy.condition_count = 95;
				achievementMy.mission_ix = 6;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_95_percent_enemies;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Containers";
				achievementMy.identifier = "bomb_containers_7";
				achievementMy.text_1 = "Bomb 90 % of containers";
				achievementMy.text_2 = "Bombed 90 % of containers";
				achievementMy.text_1_long = "Bomb 90 % of containers in 'Red Sea - Harbour'";
				achievementMy.text_2_long = "Bombed 90 % of containers in 'Red Sea - Harbour'";
				achievementMy.enemy_type = eEnemyType.ET_CONTAINER;
				achievementMy.condition_count = 30;
				achievementMy.mission_ix = 6;
				achievementMy.icon = icon_bomb_containers;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Cranes";
				achievementMy.identifier = "bomb_cranes_7";
				achievementMy.text_1 = "Bomb all cranes";
				achievementMy.text_2 = "Bombed all cranes";
				achievementMy.text_1_long = "Bomb all cranes in 'Red Sea - Harbour'";
				achievementMy.text_2_long = "Bombed all cranes in 'Red Sea - Harbour'";
				achievementMy.enemy_type = eEnemyType.ET_TENT;
				achievementMy.condition_count = 6;
				achievementMy.mission_ix = 6;
				achievementMy.icon = icon_bomb_cranes;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Ace";
				achievementMy.identifier = "cleaner_8";
				achievementMy.text_1 = "Destroy 95 % of enemies";
				achievementMy.text_2 = "Destroyed 95 % of enemies";
				achievementMy.text_1_long = "Destroy 95 % of enemies in 'Red Sea - Volcano'";
				achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Red Sea - Volcano'";
				achievementMy.condition_count = 95;
				achievementMy.mission_ix = 7;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_95_percent_enemies;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Fireball";
				achievementMy.identifier = "sw_fireball_8";
				achievementMy.text_1 = "Destroy 60 % of enemies with Fireball";
				achievementMy.text_2 = "Destroyed 60 % of enemies with Fireball";
				achievementMy.text_1_long = "Destroy 60 % of enemies in 'Red Sea - Volcano' with Fireball";
				achievementMy.text_2_long = "Destroyed 60 % of enemies in 'Red Sea - Volcano' with Fireball";
				achievementMy.weapon_type = eStatsWeaponType.SWT_SPHERE;
				achievementMy.condition_count = 60;
				achievementMy.mission_ix = 7;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_sw_sphere;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Time Warp";
				achievementMy.identifier = "sw_timewarp_8";
				achievementMy.points = 40;
				achievementMy.text_1 = "Destroy 25 enemies with Time Warp";
				achievementMy.text_2 = "Destroyed 25 enemies with Time Warp";
				achievementMy.text_1_long = "Destroy 25 enemies in 'Red Sea - Volcano' with Time Warp";
				achievementMy.text_2_long = "Destroyed 25 enemies in 'Red Sea - Volcano' with Time Warp";
				achievementMy.weapon_type = eStatsWeaponType.SWT_TIMEWARP;
				achievementMy.condition_count = 25;
				achievementMy.mission_ix = 7;
				achievementMy.icon = icon_sw_timewarp;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Ace";
				achievementMy.identifier = "cleaner_9";
				achievementMy.text_1 = "Destroy 95 % of enemies";
				achievementMy.text_2 = "Destroyed 95 % of enemies";
				achievementMy.text_1_long = "Destroy 95 % of enemies in 'Red Sea - Islands'";
				achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Red Sea - Islands'";
				achievementMy.condition_count = 95;
				achievementMy.mission_ix = 8;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_95_percent_enemies;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Pyromaniac";
				achievementMy.identifier = "sw_flame_9";
				achievementMy.text_1 = "Destroy 80 % of enemies with Flamethrower";
				achievementMy.text_2 = "Destroyed 80 % of enemies with Flamethrower";
				achievementMy.text_1_long = "Destroy 80 % of enemies in 'Red Sea - Islands' with Flamethrower";
				achievementMy.text_2_long = "Destroyed 80 % of enemies in 'Red Sea - Islands' with Flamethrower";
				achievementMy.weapon_type = eStatsWeaponType.SWT_FLAME;
				achievementMy.condition_count = 80;
				achievementMy.mission_ix = 8;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_sw_flamethrower;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Bombarder";
				achievementMy.identifier = "bombarder_9";
				achievementMy.text_1 = "Bomb all buildings";
				achievementMy.text_2 = "Bombed all buildings";
				achievementMy.text_1_long = "Bomb all buildings in 'Red Sea - Islands'";
				achievementMy.text_2_long = "Bombed all buildings in 'Red Sea - Islands'";
				achievementMy.enemy_type = eEnemyType.ET_BUILDING;
				achievementMy.condition_count = 17;
				achievementMy.mission_ix = 8;
				achievementMy.icon = icon_bomb_buildings;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Ace";
				achievementMy.identifier = "cleaner_10";
				achievementMy.text_1 = "Destroy 95 % of enemies";
				achievementMy.text_2 = "Destroyed 95 % of enemies";
				achievementMy.text_1_long = "Destroy 95 % of enemies in 'Red Sea - Camp'";
				achievementMy.text_2_long = "Destroyed 95 % of enemies in 'Red Sea - Camp'";
				achievementMy.condition_count = 95;
				achievementMy.mission_ix = 9;
				achievementMy.achievement_type = eAchievementsType.AT_PERCENTAGE;
				achievementMy.icon = icon_95_percent_enemies;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Watchtowers";
				achievementMy.identifier = "bomb_watchtowers_10";
				achievementMy.points = 20;
				achievementMy.text_1 = "Bomb all watchtowers";
				achievementMy.text_2 = "Bombed all watchtowers";
				achievementMy.text_1_long = "Bomb all watchtowers in 'Red Sea - Camp'";
				achievementMy.text_2_long = "Bombed all watchtowers in 'Red Sea - Camp'";
				achievementMy.enemy_type = eEnemyType.ET_TENT;
				achievementMy.condition_count = 16;
				achievementMy.mission_ix = 9;
				achievementMy.icon = icon_bomb_watchtowers;
				array.Add(achievementMy);
				achievementMy = new AchievementMy();
				achievementMy.short_name = "Containers";
				achievementMy.identifier = "bomb_containers_10";
				achievementMy.text_1 = "Bomb 90 % of containers";
				achievementMy.text_2 = "Bombed 90 % of containers";
				achievementMy.text_1_long = "Bomb 90 % of containers in 'Red Sea - Camp'";
				achievementMy.text_2_long = "Bombed 90 % of containers in 'Red Sea - Camp'";
				achievementMy.enemy_type = eEnemyType.ET_CONTAINER;
				achievementMy.condition_count = 40;
				achievementMy.mission_ix = 9;
				achievementMy.icon = icon_bomb_containers;
				array.Add(achievementMy);
				// ToBuiltin turns the untyped script array into a typed AchievementMy[]. The table
				// must exist before LoadAchievements runs, because that method returns early when
				// s_achievements is null.
				s_achievements = (AchievementMy[])array.ToBuiltin(typeof(AchievementMy));
				array = null;
				LoadAchievements();
			}
        }
    }
    
    public virtual void Start()
    {
        // The table is missing when achievements are disabled, so there is nothing to localize.
        if (s_achievements == null)
        {
            return;
        }
        AchievementMy achievementMy = null;
        for (int i = 0; i < s_achievements.Length; i++)
        {
            achievementMy = s_achievements[i];
            // Only short_name and text_1 are replaced in place by their localized text. text_2 and
            // the long texts keep the values set in Awake. CompleteAchievement shows the localized
            // short_name.
            achievementMy.short_name = TextsLibrary.LocalizeText(achievementMy.short_name);
            achievementMy.text_1 = TextsLibrary.LocalizeText(achievementMy.text_1);
        }
    }
    
    public static void PrepareAchievementsForLevel()
    {
        // The count is reset on each call, but the array slots are overwritten, not cleared.
        s_level_achs_count = 0;
        AchievementMy achievementMy = null;
        for (int i = 0; i < s_achievements.Length; i++)
        {
            achievementMy = s_achievements[i];
            bool notDone = !achievementMy.done;
            bool sameMission = achievementMy.mission_ix == globals.s_mission_ix;
            bool sameGameMode = (int)achievementMy.game_mode == globals.s_game_mode;
            // Once 10 goals are taken, further matches are skipped without notice. A mission with
            // more than 10 open goals keeps only the first 10 in table order.
            bool hasRoom = s_level_achs_count < 10;
            if (notDone && sameMission && sameGameMode && hasRoom)
            {
                s_level_achs[s_level_achs_count] = achievementMy;
                s_level_achs_count++;
            }
        }
    }
    
    public static bool CheckAchievement(AchievementMy ach, bool _calc_percentage)
    {
        bool result;
        // A goal that was already done returns false, so true means the goal was completed during
        // this call. A goal for another game mode is never evaluated.
        if (ach.done || (int)ach.game_mode != globals.s_game_mode)
        {
            result = false;
        }
        else
        {
            // mission_ix -1 marks a goal that spans missions. It reads the overall counters, not
            // the per-level ones.
            if (ach.mission_ix == -1)
            {
                if (ach.weapon_type == eStatsWeaponType.SWT_NONE)
                {
                    // The enemy_type enum value is used directly as the index into the counter
                    // array.
                    if (globals.s_stats_overall_killed[(int)ach.enemy_type] >= ach.condition_count)
                    {
                        ach.percentage = 100;
                        ach.done = true;
                    }
                    else if (_calc_percentage && ach.condition_count != 0)
                    {
                        // _calc_percentage asks for partial progress. Integer math truncates, so
                        // 12 kills toward 30 gives 100 * 12 / 30 = 40. The condition_count check
                        // avoids division by zero.
                        ach.percentage = 100 * globals.s_stats_overall_killed[(int)ach.enemy_type] / ach.condition_count;
                    }
                }
                else if (globals.s_stats_overall_killing_weapon[(int)ach.weapon_type] >= ach.condition_count)
                {
                    ach.percentage = 100;
                    ach.done = true;
                }
                else if (_calc_percentage && ach.condition_count != 0)
                {
                    // Same rule as above, applied to the per-weapon overall counter, with the
                    // weapon_type value as the index.
                    ach.percentage = 100 * globals.s_stats_overall_killing_weapon[(int)ach.weapon_type] / ach.condition_count;
                }
            }
            else if (ach.mission_ix == globals.s_mission_ix)
            {
                // Only goals for the current mission are checked here. Goals for another mission
                // skip to the end and return their done flag, which is false at this point.
                if (ach.weapon_type == eStatsWeaponType.SWT_NONE)
                {
                    // In this branch the type decides how the goal is measured: AT_NORMAL counts
                    // kills of enemy_type, and AT_PERCENTAGE uses the level kill percentage.
                    // AT_LEVEL_COMPLETED completes as soon as the goal is checked.
                    if (ach.achievement_type == eAchievementsType.AT_NORMAL)
                    {
                        if (globals.s_stats_killed[(int)ach.enemy_type] >= ach.condition_count)
                        {
                            ach.percentage = 100;
                            ach.done = true;
                        }
                        else if (_calc_percentage && ach.condition_count != 0)
                        {
                            // For example, 20 buildings bombed toward 50 gives 100 * 20 / 50 = 40.
                            // This value only goes up to 100 when the goal completes.
                            ach.percentage = 100 * globals.s_stats_killed[(int)ach.enemy_type] / ach.condition_count;
                        }
                    }
                    else if (ach.achievement_type == eAchievementsType.AT_PERCENTAGE && ach.enemy_type == eEnemyType.ET_ENEMY)
                    {
                        // This branch never sets a partial ach.percentage. The goal is either
                        // completed (100) or left unchanged.
                        if (globals.GetKillPercentage() >= ach.condition_count)
                        {
                            ach.percentage = 100;
                            ach.done = true;
                        }
                    }
                    else if (ach.achievement_type == eAchievementsType.AT_LEVEL_COMPLETED)
                    {
                        // No counter is read here. The goal completes on any call made while its
                        // mission is current, so the caller decides when it is checked.
                        ach.percentage = 100;
                        ach.done = true;
                    }
                }
                else if (ach.achievement_type == eAchievementsType.AT_NORMAL)
                {
                    // A weapon goal of AT_NORMAL type compares raw kills made with that weapon in
                    // this level.
                    if (globals.s_stats_killing_weapon[(int)ach.weapon_type] >= ach.condition_count)
                    {
                        ach.percentage = 100;
                        ach.done = true;
                    }
                    else if (_calc_percentage && ach.condition_count != 0)
                    {
                        ach.percentage = 100 * globals.s_stats_killing_weapon[(int)ach.weapon_type] / ach.condition_count;
                    }
                }
                else if (ach.achievement_type == eAchievementsType.AT_PERCENTAGE && globals.s_spawned_enemies_count != 0 && 100 * globals.s_stats_killing_weapon[(int)ach.weapon_type] / globals.s_spawned_enemies_count >= ach.condition_count)
                {
                    ach.percentage = 100;
                    ach.done = true;
                }
            }
            // Reached for current-mission and cross-mission goals, and also for goals of another
            // mission, which pass both branches and return their still-false flag.
            result = ach.done;
        }
        return result;
    }

    /// <summary>
    /// This method saves the flag and optionally shows it, but does not set ach.done. Callers such
    /// as CheckAchievement and CompleteAllAchievements set it themselves.
    /// </summary>
    public static void CompleteAchievement(AchievementMy ach, bool show_info_text)
    {
        PlayerPrefs.SetInt("ach" + ach.identifier, 1);
        if (show_info_text)
        {
            // Needs player_controller.s_instance to exist when show_info_text is true. It shows
            // the possibly localized short_name with the goal's icon.
            player_controller.s_instance.ShowInfoText(ach.short_name, false, ach.icon);
        }
    }

    /// <summary>
    /// Nothing here checks done or collected, so callers decide eligibility. Each call adds another
    /// 1000 coins and saves them, and the returned value equals the amount added.
    /// </summary>
    public static int CollectAchievement(AchievementMy ach)
    {
        ach.collected = true;
        PlayerPrefs.SetInt("ach_col" + ach.identifier, 1);
        player_controller.s_player_coins += 1000;
        player_controller.SaveCoins();
        return 1000;
    }
    
    public static bool IsOpenFeintActive()
    {
        return false;
    }
    
    public static void ShowOpenFeintLeaderboards()
    {
        // Outside these conditions the call does nothing. That includes the editor and the cases
        // where no facade is set or no user is logged in.
        if (!Application.isEditor && s_openFeint != null && s_openFeint.isUserLoggedIn())
        {
            s_openFeint.LaunchLeaderboards();
        }
    }

    public static void ShowOpenFeintAchievements()
    {
        if (!Application.isEditor && s_openFeint != null && s_openFeint.isUserLoggedIn())
        {
            s_openFeint.LaunchAchievements();
        }
    }
    
    public static bool AuthenticateLocalPlayer()
    {
        return false;
    }

    public static bool IsGameCenterActive()
    {
        return false;
    }
    
    public static void ReportScore(int score)
    {
        if (!Application.isEditor && s_openFeint != null && s_openFeint.isUserLoggedIn())
        {
            // The index into the id table is built from the current settings. For example, game
            // mode 2 with difficulty 4 clamps to row 1, and 4 % 3 gives column 1, which selects
            // "5".
            s_openFeint.SubmitScore(s_open_feint_score_id[Mathf.Clamp(globals.s_game_mode, 0, 1), globals.s_difficulty % 3], score);
        }
    }
    
    public static void ReportTestScores()
    {
        if (!Application.isEditor && s_openFeint != null && s_openFeint.isUserLoggedIn())
        {
            // Sends one fixed value to each of the six table ids, from 121 at [0,0] to 126 at
            // [1,2].
            s_openFeint.SubmitScore(s_open_feint_score_id[0, 0], 121);
            s_openFeint.SubmitScore(s_open_feint_score_id[0, 1], 122);
            s_openFeint.SubmitScore(s_open_feint_score_id[0, 2], 123);
            s_openFeint.SubmitScore(s_open_feint_score_id[1, 0], 124);
            s_openFeint.SubmitScore(s_open_feint_score_id[1, 1], 125);
            s_openFeint.SubmitScore(s_open_feint_score_id[1, 2], 126);
        }
    }

    /// <summary>
    /// Both cached-report methods have empty bodies, so calling them has no effect.
    /// </summary>
    public static void ReportScoresCached()
    {
    }

    public static void ReportAchievementsCached()
    {
    }
    
    public virtual void reportScoreFinished(string _category)
    {
        // Removes the pending-report flag for this category. Once the key is gone, that score no
        // longer counts as waiting to be reported.
        PlayerPrefs.DeleteKey("score_need_report_" + _category);
    }

    public virtual void reportAchievementFinished(string _identifier)
    {
        // Removes the pending-report flag for this achievement identifier, using the same pattern
        // as scores.
        PlayerPrefs.DeleteKey("ach_need_report_" + _identifier);
    }

    public static void LoadAchievements()
    {
        if (s_achievements == null)
        {
            return;
        }
        for (int i = 0; i < s_achievements.Length; i++)
        {
            // A missing key reads as 0, so a goal with no saved entry loads as not done and not
            // collected.
            s_achievements[i].done = PlayerPrefs.GetInt("ach" + s_achievements[i].identifier, 0) != 0;
            s_achievements[i].collected = PlayerPrefs.GetInt("ach_col" + s_achievements[i].identifier, 0) != 0;
        }
    }
    
    public static void ClearAllAchievements()
    {
        // Runs only when debug mode and achievements are both on. Otherwise saved progress is left
        // as it is.
        if (!globals.s_debug || !globals.s_use_achievements)
        {
            return;
        }
        for (int i = 0; i < s_achievements.Length; i++)
        {
            s_achievements[i].done = false;
            s_achievements[i].collected = false;
            // Deleting both keys, rather than storing 0, makes LoadAchievements fall back to its
            // default of 0 on the next load.
            PlayerPrefs.DeleteKey("ach" + s_achievements[i].identifier);
            PlayerPrefs.DeleteKey("ach_col" + s_achievements[i].identifier);
        }
    }
    
    public static void CompleteAllAchievements()
    {
        if (!globals.s_debug || !globals.s_use_achievements)
        {
            return;
        }
        for (int i = 0; i < s_achievements.Length; i++)
        {
            // Marks every goal done and saves the "ach" key, without showing text. The collected
            // flags and their keys are left unchanged.
            s_achievements[i].done = true;
            CompleteAchievement(s_achievements[i], false);
        }
    }
}
