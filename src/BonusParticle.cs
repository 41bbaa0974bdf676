/*
 * Holds up to 100 live pickups in a fixed pool of BonusData and shows them as particles of one
 * legacy ParticleEmitter, with particle energy choosing a sprite-sheet frame. BonusManager adds
 * pickups through EmitBonusParticle and calls IsBonusTypeSpawned to avoid duplicates. Each Update
 * runs the pickup test, culls at most one pickup that fell behind the camera, advances animation
 * and fade, and writes the particle array back. Slots are removed by moving the last live slot
 * into the gap, and PrepareParticles rebuilds the particles whenever the count changes so that
 * particle i mirrors slot i.
 */
using UnityEngine;

[System.Serializable]
public class BonusData
{
    /// <summary>
    /// bonus_type holds the eBonusType as an int and indexes m_texture_offset; anim_time and alpha
    /// drive the frame and the fade-in.
    /// </summary>
    public int bonus_type = 0;
    public float anim_time;
    public Vector3 position;
    public float alpha;
}

[System.Serializable]
public class BonusParticler : MonoBehaviour
{
    public AudioSource sound_pick;
    /// <summary>
    /// Pick-up effects indexed by bonus type; the double array is used for coins while double coins
    /// is on.
    /// </summary>
    public ParticleEmitter[] particle_pick_up;
    public ParticleEmitter[] particle_pick_up_double;

    private BonusData[] m_bonus_data;
    private ParticleRenderer m_particle_renderer;
    private Particle[] m_particles;
    private ParticleEmitter m_particle_emitter;
    /// <summary>
    /// Number of live slots at the front of m_bonus_data; slots past it hold stale data.
    /// </summary>
    private int m_bonus_cnt = 0;
    private float[] m_texture_offset;
    /// <summary>
    /// Cursor of the culling scan, which checks one slot per frame.
    /// </summary>
    private int m_check_distance_ix = 0;
    /// <summary>
    /// Seconds until the pick-up effects are hidden again; 0 means no timer is running.
    /// </summary>
    private float m_pick_up_deactivate_time = 0;
    static public BonusParticler s_instance;

    public virtual void Start()
    {
        s_instance = this;
        m_particle_emitter = particleEmitter;
        m_particle_renderer = gameObject.GetComponent("ParticleRenderer") as ParticleRenderer;

        // Fixed capacity: EmitBonusParticle ignores requests once 100 pickups are live.
        m_bonus_data = new BonusData[100];
        for (var i = 0; i < 100; ++i)
            m_bonus_data[i] = new BonusData();
        m_bonus_cnt = 0;
        m_check_distance_ix = 0;

        // Sprite-sheet row per bonus type index. Energy selects the frame, so the offset plus
        // anim_time picks the cell; types 13, 14 and 15 use rows 13, 12 and 14.
        m_texture_offset = new float[22];
        m_texture_offset[0] = 0;
        m_texture_offset[1] = 0;//health
        m_texture_offset[2] = 2;
        m_texture_offset[3] = 1;
        m_texture_offset[4] = 7;
        m_texture_offset[5] = 11;
        m_texture_offset[6] = 3;
        m_texture_offset[7] = 7;//10pt
        m_texture_offset[8] = 6;//50pt
        m_texture_offset[9] = 5;//100pt
        m_texture_offset[10] = 4;//200pt
        m_texture_offset[11] = 15;
        m_texture_offset[12] = 0;
        m_texture_offset[14] = 12;
        m_texture_offset[13] = 13;
        m_texture_offset[15] = 14;

        // particle_pick_up_double is indexed with the same i, so it must be at least as long as
        // particle_pick_up.
        for (var i = 0; i < particle_pick_up.Length; ++i)
        {
            if (particle_pick_up[i])
                particle_pick_up[i].gameObject.active = false;
            if (particle_pick_up_double[i])
                particle_pick_up_double[i].gameObject.active = false;
        }
    }

    public virtual void  Update()
    {
        if (m_pick_up_deactivate_time != 0)
        {
            // Clamping at 0 makes the equality test below fire once per timer run.
            m_pick_up_deactivate_time = Mathf.Max(0, m_pick_up_deactivate_time - Time.deltaTime);
            if (m_pick_up_deactivate_time == 0)
            {
                for (var i = 0; i < particle_pick_up.Length; ++i)
                {
                    if (particle_pick_up[i])
                        particle_pick_up[i].gameObject.active = false;
                    if (particle_pick_up_double[i])
                        particle_pick_up_double[i].gameObject.active = false;
                }
            }
        }

        if (m_bonus_cnt == 0)
            return;

        //delete old bonuses
        OnParticleCollision(null);

        // The pickup test may have removed the last pickup.
        if (m_bonus_cnt == 0)
            return;

        // Culling runs only while WorldClipper's object is active; once the cursor passes the live
        // count, or while culling is off, it resets to 0.
        if (m_check_distance_ix < m_bonus_cnt && WorldClipper.s_instance.gameObject.active)
        {
            // A pickup more than 5 units behind the camera in z is removed without being
            // collected.
            if (m_bonus_data[m_check_distance_ix].position.z < camera_movement.s_camera_pos.z - 5)
            {
                m_bonus_cnt -= 1;
                // Swap-remove: the last live slot moves into the freed slot, so order is not kept
                // and the bonus moved into this slot waits for the scan's next round.
                if (m_check_distance_ix != m_bonus_cnt)
                {
                    m_bonus_data[m_check_distance_ix].position = m_bonus_data[m_bonus_cnt].position;
                    m_bonus_data[m_check_distance_ix].bonus_type = m_bonus_data[m_bonus_cnt].bonus_type;
                    m_bonus_data[m_check_distance_ix].anim_time = m_bonus_data[m_bonus_cnt].anim_time;
                    m_bonus_data[m_check_distance_ix].alpha = m_bonus_data[m_bonus_cnt].alpha;
                }
                PrepareParticles();
                if (m_bonus_cnt == 0)
                    return;
            }
            m_check_distance_ix += 1;
        }
        else
            m_check_distance_ix = 0;

        for (var i = 0; i < m_bonus_cnt; ++i)
        {
            // anim_time counts down and wraps within [0, 0.9375); adding the row offset and 0.0625
            // keeps energy in [offset + 0.0625, offset + 1), so a type with offset 6 stays between
            // 6.0625 and 7.
            m_bonus_data[i].anim_time = Mathf.Repeat(m_bonus_data[i].anim_time - Time.deltaTime * 1.2f, 0.9375f);
            m_particles[i].energy = m_bonus_data[i].anim_time + m_texture_offset[m_bonus_data[i].bonus_type] + 0.0625f;

            m_bonus_data[i].position.y = player_controller.s_player_height;
            m_particles[i].position = m_bonus_data[i].position;

            // New pickups start at alpha 0 and reach full opacity after half a second.
            m_bonus_data[i].alpha = Mathf.Min(m_bonus_data[i].alpha + 2f * Time.deltaTime, 1f);
            m_particles[i].color = new Color(m_particles[i].color.r, m_particles[i].color.g, m_particles[i].color.b, m_bonus_data[i].alpha);
        }
        // Writing the edited array back applies the changes to the emitter.
        m_particle_emitter.particles = m_particles;
    }

    /// <summary>
    /// Update passes null and other is never read. At most one pickup is collected per call, the
    /// first within 10 units of the player, after which its effect and sound play and its slot is
    /// removed.
    /// </summary>
    public virtual void  OnParticleCollision(GameObject other)
    {
        var bonus_type = 0;
        for (var i = 0; i < m_bonus_cnt; ++i)
        {
            if ((player_controller.s_player_pos - m_bonus_data[i].position).sqrMagnitude < 10 * 10)
            {
                bonus_type = m_bonus_data[i].bonus_type;
                player_controller.s_instance.OnBonusPickUp((eBonusType)bonus_type);
                // Double-coin effects are indexed by the raw type value; other pickups use the
                // normal array only when the type is within its length and the entry is set.
                if (player_controller.s_double_coins && bonus_type >= (int) eBonusType.BONUS_COIN_10 && bonus_type <= (int) eBonusType.BONUS_COIN_200)
                {
                    particle_pick_up_double[bonus_type].gameObject.active = true;
                    particle_pick_up_double[bonus_type].transform.position = new Vector3(player_controller.s_player_pos.x, player_controller.s_player_pos.y + 5, player_controller.s_player_pos.z);
                    particle_pick_up_double[bonus_type].Emit(1);
                    // Each pickup restarts the shared timer that Update uses to hide every effect.
                    m_pick_up_deactivate_time = 1.1f;
                }
                else if (m_bonus_data[i].bonus_type < particle_pick_up.Length)
                {
                    if (particle_pick_up[bonus_type])
                    {
                        particle_pick_up[bonus_type].gameObject.active = true;
                        particle_pick_up[bonus_type].transform.position = new Vector3(player_controller.s_player_pos.x, player_controller.s_player_pos.y + 5, player_controller.s_player_pos.z);
                        particle_pick_up[bonus_type].Emit(1);
                        m_pick_up_deactivate_time = 1.1f;
                    }
                }

                if (sound_pick && AudioListener.volume != 0)
                {
                    // Stopping first restarts the sound when pickups come in quick succession.
                    sound_pick.Stop();
                    sound_pick.Play();
                }
                    
                m_bonus_cnt -= 1;
                if (i != m_bonus_cnt)
                {
                    m_bonus_data[i].position = m_bonus_data[m_bonus_cnt].position;
                    m_bonus_data[i].bonus_type = m_bonus_data[m_bonus_cnt].bonus_type;
                    m_bonus_data[i].anim_time = m_bonus_data[m_bonus_cnt].anim_time;
                    m_bonus_data[i].alpha = m_bonus_data[m_bonus_cnt].alpha;
                }
                PrepareParticles();
                // When none remain, PrepareParticles has already cleared the emitter.
                if (m_bonus_cnt != 0)
                    m_particle_emitter.particles = m_particles;
                break;
            }
        }
    }

    /// <summary>
    /// Clears the emitter, emits exactly m_bonus_cnt particles and reads the array back, then
    /// copies each slot's position, frame and alpha onto size 8 white particles with a small z
    /// velocity.
    /// </summary>
    public virtual void PrepareParticles()
    {
        m_particle_emitter.ClearParticles();
        if (m_bonus_cnt == 0)
            return;
        m_particle_emitter.Emit(m_bonus_cnt);
        m_particles = m_particle_emitter.particles;

        for (var i = 0; i < m_bonus_cnt; ++i)
        {
            m_particles[i].position = m_bonus_data[i].position;
            m_particles[i].energy = m_bonus_data[i].anim_time + m_texture_offset[m_bonus_data[i].bonus_type] + 0.0625f;
            m_particles[i].size = 8;
            m_particles[i].color = Color.white;
            m_particles[i].color = new Color(m_particles[i].color.r, m_particles[i].color.g, m_particles[i].color.b, m_bonus_data[i].alpha);
            m_particles[i].velocity = new Vector3(0, 0, 0.1f);
        }
    }

    //externals
    public virtual void  EmitBonusParticle(eBonusType bonus_type, Vector3 spawn_pos)
    {
        // Appends after the live slots with frame and alpha at 0 so the pickup fades in; the
        // request is dropped when the pool is full.
        if (m_bonus_cnt < 100)
        {
            m_bonus_data[m_bonus_cnt].position = spawn_pos;
            m_bonus_data[m_bonus_cnt].bonus_type = (int) bonus_type;
            m_bonus_data[m_bonus_cnt].anim_time = 0;
            m_bonus_data[m_bonus_cnt].alpha = 0;
            m_bonus_cnt += 1;
            PrepareParticles();
            m_particle_emitter.particles = m_particles;
        }
    }

    /// <summary>
    /// Scans only the live slots.
    /// </summary>
    public virtual bool IsBonusTypeSpawned(eBonusType _bonus_type)
    {
        for (var i = 0; i < m_bonus_cnt; ++i)
        {
            if (m_bonus_data[i].bonus_type == (int) _bonus_type)
                return true;
        }
        return false;
    }
}
