/*
 * Decides which pickup appears whenever gameplay asks for a drop, and rations each pickup kind
 * over the length of a level. Awake turns each inspector budget into a spacing by dividing the
 * distance from the camera to this object's z by the count. SpawnBonus then allows a kind only
 * once the remaining distance falls below its spacing times its remaining count, so drops are
 * paced toward the level's end. Coin requests are paid from the coin budgets, other requests
 * become BONUS_RANDOM and walk a priority chain, and SpawnBonusInternal places the result and
 * hands it to BonusParticler. Budgets are saved to and restored from PlayerPrefs at checkpoints.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BonusManager : MonoBehaviour
{
    /// <summary>
    /// Inspector budgets: the item fields count pickups left to drop, while coins_cnt and
    /// ground_coins_cnt count coin value left, reduced by 10, 50, 100 or 200 for each coin spawned.
    /// </summary>
    public int health_cnt;
    public int life_cnt;
    public int weapon_cnt;
    public int coins_cnt;
    public int sw_rockets_cnt;
    public int sw_timewarp_cnt;
    public int sw_lighting_cnt;
    public int sw_shield_cnt;
    public int ground_coins_cnt;

    /// <summary>
    /// Per-kind spacing in world units, set in Awake and used only by the pacing tests in
    /// SpawnBonus.
    /// </summary>
    private float m_health_spawn_dist;
    private float m_life_spawn_dist;
    private float m_weapon_spawn_dist;
    private float m_sw_rockets_spawn_dist;
    private float m_sw_shield_spawn_dist;
    private float m_sw_lighting_spawn_dist;
    private float m_sw_timewarp_spawn_dist;
    private float m_coins_spawn_dist;
    private float m_ground_coins_spawn_dist;
    /// <summary>
    /// World z of this object, used as the level's end point.
    /// </summary>
    private float m_end_pos_z;
    /// <summary>
    /// Cleared by OnBonusSpawnDisable and set again by SpawnBossBonus; while false SpawnBonus does
    /// nothing.
    /// </summary>
    private bool  m_spawn_enabled = true;
    /// <summary>
    /// Gap counter for non-coin items: each item sets it to 2, each coin or points drop lowers it
    /// by 1 down to 0, and items need it at 1 or less, so at least one coin or points drop
    /// separates two items.
    /// </summary>
    private int   m_spawned_cnt = 2;

    static public BonusManager   s_instance;
    static public int           coin_value_10 = 10;
    static public int           coin_value_50 = 50;
    static public int           coin_value_100 = 100;
    static public int           coin_value_200 = 200;

    public virtual void  Awake()
    {
        s_instance = this;
        // Level length is measured from the main camera's z at start to this z, so this object
        // must sit ahead of the camera.
        m_end_pos_z = gameObject.transform.position.z;
        life_cnt = 0;
        health_cnt = 0;
        // Integer halving of both coin budgets, for example 501 becomes 250.
        coins_cnt = coins_cnt / 2;
        ground_coins_cnt = ground_coins_cnt / 2;

        // Worked pacing: a level_length of 1000 and a weapon_cnt of 5 give (1000 - 100) / 5 = 180,
        // so the first weapon is allowed once fewer than 900 units remain, the next below 720, and
        // so on.
        var level_length = m_end_pos_z - Camera.main.transform.position.z;
        if (health_cnt != 0)
            m_health_spawn_dist = (level_length - 100) / health_cnt;
        if (life_cnt != 0)
            m_life_spawn_dist = (level_length - 750) / life_cnt;
        m_weapon_spawn_dist = (level_length - 100) / weapon_cnt;
        if (sw_rockets_cnt != 0)
            m_sw_rockets_spawn_dist = level_length * 0.9f / sw_rockets_cnt;
        if (sw_lighting_cnt != 0)
            m_sw_lighting_spawn_dist = level_length * 0.9f / sw_lighting_cnt;
        if (sw_shield_cnt != 0)
            m_sw_shield_spawn_dist = level_length * 0.9f / sw_shield_cnt;
        if (sw_timewarp_cnt != 0)
            m_sw_timewarp_spawn_dist = level_length * 0.9f / sw_timewarp_cnt;
        // Coins use the full length, so the first coin is allowed as soon as the camera has moved
        // forward at all.
        m_coins_spawn_dist = level_length / coins_cnt;
        m_ground_coins_spawn_dist = level_length / ground_coins_cnt;
    }

    /// <summary>
    /// Restores budgets saved by OnSaveCheckPoint under keys ending in the game-mode suffix; each
    /// current value is the default when its key is absent. health_cnt is zeroed rather than read
    /// back.
    /// </summary>
    public virtual void  OnLoadCheckPoint()
    {
        health_cnt = 0;
        weapon_cnt = PlayerPrefs.GetInt("b_weapon_cnt" + globals.GetGMSufix(), weapon_cnt);
        coins_cnt = PlayerPrefs.GetInt("b_coins_cnt" + globals.GetGMSufix(), coins_cnt);
        sw_rockets_cnt = PlayerPrefs.GetInt("b_sw_rockets_cnt" + globals.GetGMSufix(), sw_rockets_cnt);
        sw_timewarp_cnt = PlayerPrefs.GetInt("b_sw_timewarp_cnt" + globals.GetGMSufix(), sw_timewarp_cnt);
        sw_lighting_cnt = PlayerPrefs.GetInt("b_sw_lighting_cnt" + globals.GetGMSufix(), sw_lighting_cnt);
        sw_shield_cnt = PlayerPrefs.GetInt("b_sw_shield_cnt" + globals.GetGMSufix(), sw_shield_cnt);
        ground_coins_cnt = PlayerPrefs.GetInt("b_ground_coins_cnt" + globals.GetGMSufix(), ground_coins_cnt);
        m_spawned_cnt = PlayerPrefs.GetInt("b_spawned_cnt" + globals.GetGMSufix(), m_spawned_cnt);
    }

    /// <summary>
    /// Writes every budget plus the gap counter, keyed per game mode so each mode keeps its own
    /// checkpoint values.
    /// </summary>
    public virtual void  OnSaveCheckPoint()
    {
        PlayerPrefs.SetInt("b_health_cnt" + globals.GetGMSufix(), health_cnt);
        PlayerPrefs.SetInt("b_life_cnt" + globals.GetGMSufix(), life_cnt);
        PlayerPrefs.SetInt("b_weapon_cnt" + globals.GetGMSufix(), weapon_cnt);
        PlayerPrefs.SetInt("b_coins_cnt" + globals.GetGMSufix(), coins_cnt);
        PlayerPrefs.SetInt("b_sw_rockets_cnt" + globals.GetGMSufix(), sw_rockets_cnt);
        PlayerPrefs.SetInt("b_sw_timewarp_cnt" + globals.GetGMSufix(), sw_timewarp_cnt);
        PlayerPrefs.SetInt("b_sw_lighting_cnt" + globals.GetGMSufix(), sw_lighting_cnt);
        PlayerPrefs.SetInt("b_sw_shield_cnt" + globals.GetGMSufix(), sw_shield_cnt);
        PlayerPrefs.SetInt("b_ground_coins_cnt" + globals.GetGMSufix(), ground_coins_cnt);
        PlayerPrefs.SetInt("b_spawned_cnt" + globals.GetGMSufix(), m_spawned_cnt);
    }

    /// <summary>
    /// Boss reward: re-enables spawning in case OnBonusSpawnDisable stopped it, awards 200 score,
    /// and always asks for the BONUS_BOSS_10 burst, whose coins skip the coin budget.
    /// </summary>
    public virtual void  SpawnBossBonus(GameObject _sender)
    {
        m_spawn_enabled = true;
        // In landscape without the spline camera the burst centre is shifted in z by the landscape
        // z offset.
        StartCoroutine(SpawnMultiBonus(eBonusType.BONUS_BOSS_10, _sender.transform.position + (!PlatformUtils.IsLandscape() || camera_movement.s_spline_cam ? Vector3.zero : new Vector3(0, 0, camera_movement.s_landscape_z_offset))));
        player_controller.s_instance.OnAddScore(200);
    }

    /// <summary>
    /// Coroutine that scatters a burst over several frames. Drops alternate health on even steps
    /// and 50 coins on odd ones, each going through SpawnBonus so its rules still apply.
    /// </summary>
    public virtual IEnumerator SpawnMultiBonus(eBonusType bonus_type, Vector3 spawn_pos)
    {
        // Arcade mode adds a 200 coin at the centre first.
        if (globals.s_game_mode == (int)eGameMode.GM_ARCADE)
            SpawnBonus(eBonusType.BONUS_COIN_200, spawn_pos, false, bonus_type == eBonusType.BONUS_BOSS_10);
        // BONUS_BOSS_5 gives 4 drops in arcade mode and 2 otherwise; any other type gives 7.
        var bonus_cnt = bonus_type != eBonusType.BONUS_BOSS_5 ? 7 : (globals.s_game_mode != (int)eGameMode.GM_ARCADE ? 2 : 4);
        for (var i = 0; i < bonus_cnt; ++i)
        {
            // Random.Range with ints excludes the upper bound, so offsets run from -15 to 14 on x
            // and z; y is settled later by SpawnBonusInternal.
            SpawnBonus(i % 2 == 0 ? eBonusType.BONUS_HEALTH : eBonusType.BONUS_COIN_50,
                new Vector3(spawn_pos.x + Random.Range(-15, 15), spawn_pos.y, spawn_pos.z + Random.Range(-15, 15)), false, bonus_type == eBonusType.BONUS_BOSS_10);
            // Yielding puts each drop on its own frame.
            yield return null;
        }
    }

    /// <summary>
    /// Drops _count bonuses around a point 115 units ahead of the camera at player height,
    /// bypassing budgets and the spawn-enabled flag.
    /// </summary>
    public virtual void  SpawnRennetixMultiBonus(eBonusType bonus_type, int _count)
    {
        // Zeroing y keeps the 115 unit offset horizontal even when the camera looks down.
        var dir = camera_movement.s_camera_transform.forward;
        dir.y = 0;
        var pos = camera_movement.s_camera_pos;
        pos.y = player_controller.s_player_height;
        pos += dir.normalized * (!PlatformUtils.IsLandscape() ? 115.0f : 115.0f + camera_movement.s_landscape_z_offset);

        for (int i = 0; i < _count; ++i)
        {
            // Scatter runs from -20 to 19 units on x and z because the int overload excludes the
            // upper bound.
            SpawnBonusInternal(bonus_type, new Vector3(pos.x + Random.Range(-20, 20), pos.y, pos.z + Random.Range(-20, 20)));
        }
    }

    public virtual void OnBonusSpawnDisable()
    {
        m_spawn_enabled = false;
    }

    /// <summary>
    /// Central drop decision. Coin requests that pass the budget test are paid from coins_cnt or
    /// ground_coins_cnt, any other request is rewritten to BONUS_RANDOM, and BONUS_RANDOM is
    /// resolved by pacing, player need and the gap counter. ignore_coins_cnt lets coin requests
    /// bypass both the budget cap and the deduction.
    /// </summary>
    public virtual void  SpawnBonus(eBonusType bonus_type, Vector3 spawn_pos, bool ground_bonus, bool ignore_coins_cnt)
    {
        if (!m_spawn_enabled)
            return;
        var bonus_value = coin_value_10; //how many coins will this bonus give
        // Ground coin requests are honoured only while more than 10 ground coins remain; otherwise
        // they go to the else branch, which treats them as BONUS_RANDOM.
        if (ground_coins_cnt > coin_value_10 && bonus_type >= eBonusType.BONUS_GROUND_COIN_10 && bonus_type <= eBonusType.BONUS_GROUND_COIN_200)
        {
            ground_bonus = true;
            // A ground 10 request has no case and keeps the default value of 10.
            switch (bonus_type)
            {
                case eBonusType.BONUS_GROUND_COIN_200:
                    bonus_value = coin_value_200;
                    break;
                case eBonusType.BONUS_GROUND_COIN_100:
                    bonus_value = coin_value_100;
                    break;
                case eBonusType.BONUS_GROUND_COIN_50:
                    bonus_value = coin_value_50;
                    break;
            }
            // Capping by the budget downgrades the coin: with 120 ground value left, a 200 request
            // yields a 100 coin and leaves 20.
            bonus_value = Mathf.Min(ground_coins_cnt, bonus_value);
            if (bonus_value >= coin_value_200)
            {
                bonus_type = eBonusType.BONUS_COIN_200;
                ground_coins_cnt -= coin_value_200;
            }
            else if (bonus_value >= coin_value_100)
            {
                bonus_type = eBonusType.BONUS_COIN_100;
                ground_coins_cnt -= coin_value_100;
            }
            else if (bonus_value >= coin_value_50)
            {
                bonus_type = eBonusType.BONUS_COIN_50;
                ground_coins_cnt -= coin_value_50;
            }
            else
            {
                bonus_type = eBonusType.BONUS_COIN_10;
                ground_coins_cnt -= coin_value_10;
            }
        }
        else
        {
            // With ignore_coins_cnt the coin keeps its full value even when the budget is spent,
            // and coins_cnt is left unchanged.
            if ((coins_cnt > coin_value_10 || ignore_coins_cnt) && bonus_type >= eBonusType.BONUS_COIN_10 && bonus_type <= eBonusType.BONUS_COIN_200)
            {
                switch (bonus_type)
                {
                    case eBonusType.BONUS_COIN_200:
                        bonus_value = coin_value_200;
                        break;
                    case eBonusType.BONUS_COIN_100:
                        bonus_value = coin_value_100;
                        break;
                    case eBonusType.BONUS_COIN_50:
                        bonus_value = coin_value_50;
                        break;
                }
                if (!ignore_coins_cnt)
                    bonus_value = Mathf.Min(coins_cnt, bonus_value);
                if (bonus_value >= coin_value_200)
                {
                    bonus_type = eBonusType.BONUS_COIN_200;
                    if (!ignore_coins_cnt)
                        coins_cnt -= coin_value_200;
                }
                else if (bonus_value >= coin_value_100)
                {
                    bonus_type = eBonusType.BONUS_COIN_100;
                    if (!ignore_coins_cnt)
                        coins_cnt -= coin_value_100;
                }
                else if (bonus_value >= coin_value_50)
                {
                    bonus_type = eBonusType.BONUS_COIN_50;
                    if (!ignore_coins_cnt)
                        coins_cnt -= coin_value_50;
                }
                else
                {
                    bonus_type = eBonusType.BONUS_COIN_10;
                    if (!ignore_coins_cnt)
                        coins_cnt -= coin_value_10;
                }
            }
            else
                bonus_type = eBonusType.BONUS_RANDOM;
        }

        if (bonus_type == eBonusType.BONUS_RANDOM)
        {
            // Remaining distance from the current camera z to the level end, compared below with
            // spacing times count.
            var level_length = m_end_pos_z - camera_movement.s_camera_pos.z;
            if (ground_bonus)
            {
                if (ground_coins_cnt > coin_value_10 && level_length < m_ground_coins_spawn_dist * ground_coins_cnt)
                {
                    //spawn coin
                    bonus_value = Mathf.Min(coin_value_200 + 1, ground_coins_cnt);
                    // Coin tier roll: the budget sets the highest roll (7, 5, 4 or 2) and
                    // Random.Range(0, ctr + 1) picks 0 to ctr. With 80 left the roll is 0 to 4, so
                    // 3 or 4 gives a 50 coin and 0 to 2 a 10 coin. Because the cap follows the
                    // budget, a roll never takes more than what is left.
                    var ctr = 2;
                    if (bonus_value >= coin_value_200)
                        ctr = 7;
                    else if (bonus_value >= coin_value_100)
                        ctr = 5;
                    else if (bonus_value >= coin_value_50)
                        ctr = 4;
                    ctr = Random.Range(0, ctr + 1);
                    if (ctr >= 7)
                    {
                        bonus_type = eBonusType.BONUS_COIN_200;
                        ground_coins_cnt -= coin_value_200;
                    }
                    else if (ctr >= 5)
                    {
                        bonus_type = eBonusType.BONUS_COIN_100;
                        ground_coins_cnt -= coin_value_100;
                    }
                    else if (ctr >= 3)
                    {
                        bonus_type = eBonusType.BONUS_COIN_50;
                        ground_coins_cnt -= coin_value_50;
                    }
                    else
                    {
                        bonus_type = eBonusType.BONUS_COIN_10;
                        ground_coins_cnt -= coin_value_10;
                    }
                }
                    
                // Ground requests that get no coin become points and leave the gap counter
                // untouched.
                if (bonus_type == eBonusType.BONUS_RANDOM)
                    bonus_type = eBonusType.BONUS_POINTS;
            }
            else
            {
                // Items are tried in fixed priority: health, weapon, life, then the four special
                // weapons. Each needs budget left, the gap counter at 1 or less, a player need
                // (health under 90, weapon below its max upgrade, lives below max, or an
                // upgradable special weapon), the pacing test, and no pickup of the same kind
                // already on the field.
                if (health_cnt != 0 && m_spawned_cnt <= 1 && player_controller.s_instance.health < 90 && level_length < m_health_spawn_dist * health_cnt && !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_HEALTH))
                {
                    bonus_type = eBonusType.BONUS_HEALTH;
                    health_cnt -= 1;
                    m_spawned_cnt = 2;
                }
                else if (weapon_cnt != 0 && m_spawned_cnt <= 1 && player_controller.s_instance.weapon_upgrade < player_controller.s_instance.GetMaxWeaponUpgrade() && level_length < m_weapon_spawn_dist * weapon_cnt && !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_WEAPON))
                {
                    bonus_type = eBonusType.BONUS_WEAPON;
                    weapon_cnt -= 1;
                    m_spawned_cnt = 2;
                }
                else if (life_cnt != 0 && m_spawned_cnt <= 1 && player_controller.s_instance.lifes_cnt < player_controller.s_max_lifes_cnt && level_length < m_life_spawn_dist * life_cnt && !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_LIFE))
                {
                    bonus_type = eBonusType.BONUS_LIFE;
                    life_cnt -= 1;
                    m_spawned_cnt = 2;
                }
                else if (sw_rockets_cnt != 0 && player_controller.s_instance.special_weapons[(int)eSpecialWeaponType.SW_ROCKETS].CanUpgrade() && m_spawned_cnt <= 1 && level_length < m_sw_rockets_spawn_dist * sw_rockets_cnt && !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_SW_ROCKETS))
                {
                    bonus_type = eBonusType.BONUS_SW_ROCKETS;
                    sw_rockets_cnt -= 1;
                    m_spawned_cnt = 2;
                }
                else if (sw_timewarp_cnt != 0 && player_controller.s_instance.special_weapons[(int)eSpecialWeaponType.SW_TIMEWARP].CanUpgrade() && m_spawned_cnt <= 1 && level_length < m_sw_timewarp_spawn_dist * sw_timewarp_cnt && !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_SW_TIMEWARP))
                {
                    bonus_type = eBonusType.BONUS_SW_TIMEWARP;
                    sw_timewarp_cnt -= 1;
                    m_spawned_cnt = 2;
                }
                else if (sw_lighting_cnt != 0 && player_controller.s_instance.special_weapons[(int)eSpecialWeaponType.SW_LIGHTING].CanUpgrade() && m_spawned_cnt <= 1 && level_length < m_sw_lighting_spawn_dist * sw_lighting_cnt && !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_SW_LIGHTING))
                {
                    bonus_type = eBonusType.BONUS_SW_LIGHTING;
                    sw_lighting_cnt -= 1;
                    m_spawned_cnt = 2;
                }
                else if (sw_shield_cnt != 0 && player_controller.s_instance.special_weapons[(int)eSpecialWeaponType.SW_SHIELD].CanUpgrade() && m_spawned_cnt <= 1 && level_length < m_sw_shield_spawn_dist * sw_shield_cnt && !BonusParticler.s_instance.IsBonusTypeSpawned(eBonusType.BONUS_SW_SHIELD))
                {
                    bonus_type = eBonusType.BONUS_SW_SHIELD;
                    sw_shield_cnt -= 1;
                    m_spawned_cnt = 2;
                }
                else if (coins_cnt > 10 && level_length < m_coins_spawn_dist * coins_cnt)
                {
                    //spawn coin
                    bonus_value = Mathf.Min(coin_value_200 + 1, coins_cnt);
                    var ctr = 2;
                    if (bonus_value >= coin_value_200)
                        ctr = 7;
                    else if (bonus_value >= coin_value_100)
                        ctr = 6;
                    else if (bonus_value >= coin_value_50)
                        ctr = 4;
                    ctr = Random.Range(0, ctr + 1);
                    if (ctr >= 7)
                    {
                        bonus_type = eBonusType.BONUS_COIN_200;
                        coins_cnt -= coin_value_200;
                    }
                    else if (ctr >= 5)
                    {
                        bonus_type = eBonusType.BONUS_COIN_100;
                        coins_cnt -= coin_value_100;
                    }
                    else if (ctr >= 3)
                    {
                        bonus_type = eBonusType.BONUS_COIN_50;
                        coins_cnt -= coin_value_50;
                    }
                    else
                    {
                        bonus_type = eBonusType.BONUS_COIN_10;
                        coins_cnt -= coin_value_10;
                    }
                    if(m_spawned_cnt != 0)
                       m_spawned_cnt -= 1;
                }

                // Nothing qualified, so the drop becomes points, which still counts toward the gap
                // before the next item.
                if (bonus_type == eBonusType.BONUS_RANDOM)
                {
                    bonus_type = eBonusType.BONUS_POINTS;
                    if(m_spawned_cnt != 0)
                        m_spawned_cnt -= 1;
                }
            }
        }

        if (bonus_type != eBonusType.BONUS_NONE)
            SpawnBonusInternal(bonus_type, spawn_pos);
    }

    /// <summary>
    /// Settles a drop's final position and registers it with BonusParticler.
    /// </summary>
    private void SpawnBonusInternal(eBonusType bonus_type, Vector3 spawn_pos)
    {
        //ray cast to ground
        if (bonus_type != eBonusType.BONUS_NONE)
        {
            // A point more than 3 units off the player's height is projected along the ray from
            // the camera onto the player plane, so it lands where it appeared on screen; without
            // the spline camera it is then pushed 5 units further in z.
            if (Mathf.Abs(spawn_pos.y - player_controller.s_player_height) > 3)
            {
                var hit_dir = (spawn_pos - camera_movement.s_camera_pos);
                hit_dir.Normalize();
                Ray hit_ray = new Ray(camera_movement.s_camera_pos, hit_dir);
                float hit_d;
                if (player_controller.s_player_plane.Raycast(hit_ray, out hit_d))
                {
                    spawn_pos = hit_ray.GetPoint(hit_d);
                    if (!camera_movement.s_spline_cam)
                        spawn_pos.z = spawn_pos.z + 5;
                }
                else
                    spawn_pos.y = player_controller.s_player_height;
            }
            else
                spawn_pos.y = player_controller.s_player_height;

            // Fixed camera only: x is clamped to the death-zone half-width plus a margin (40 times
            // the aspect ratio in landscape, 30 otherwise), and z to between 10 units ahead of the
            // camera plus the landscape offset and 200 units ahead.
            if (!camera_movement.s_spline_cam)
            {
                if (PlatformUtils.IsLandscape())
                    spawn_pos.x = Mathf.Clamp(spawn_pos.x, -player_controller.s_instance.camera_out_death_zone - GUIMy.s_aspect_ratio * 40, player_controller.s_instance.camera_out_death_zone + GUIMy.s_aspect_ratio * 40);
                else
                    spawn_pos.x = Mathf.Clamp(spawn_pos.x, -player_controller.s_instance.camera_out_death_zone - 30, player_controller.s_instance.camera_out_death_zone + 30);

                spawn_pos.z = Mathf.Clamp(spawn_pos.z, camera_movement.s_camera_pos.z + 10 + camera_movement.s_landscape_z_offset, camera_movement.s_camera_pos.z + 200);
            }
            BonusParticler.s_instance.EmitBonusParticle(bonus_type, spawn_pos);
        }
    }
}
