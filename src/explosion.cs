/*
 * Plays a timed explosion effect from up to four particle objects and two audio sources.
 * OnExplosion or OnExplosionSelf starts a particle coroutine and a sound coroutine that run side
 * by side. Particle slots are either cloned at the hit point, or shared objects moved there and
 * switched off after a countdown, or left in place and told to emit. Awake must run first: it
 * caches transforms and emitters, hides templates and sets the countdown length that
 * ExplosionParticle and SelfDeactivateCR share.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class explosion : MonoBehaviour
{
    /// <summary>
    /// Each slot is a particle object, a wait in seconds before it fires and a vertical offset
    /// added to the explosion position; unset slots are skipped.
    /// </summary>
    public GameObject particle_1;
    public float particle_delay_1;
    public float particle_offset_y_1;
    public GameObject particle_2;
    public float particle_delay_2;
    public float particle_offset_y_2;
    public GameObject particle_3;
    public float particle_delay_3;
    public float particle_offset_y_3;
    public GameObject particle_4;
    public float particle_delay_4;
    public float particle_offset_y_4;

    /// <summary>
    /// When true each explosion spawns new copies of the particle objects; these copies are not
    /// removed here.
    /// </summary>
    public bool particle_instanced = true;
    public bool particle_set_pos;

    public AudioSource sound_1;
    public float sound_delay_1;
    public float randomize_pitch_1;
    public AudioSource sound_2;
    public float sound_delay_2;
    public float randomize_pitch_2;

    public GameObject[] disable_particles;

    private Transform m_particle_1_transform;
    private ParticleEmitter m_particle_1_emitter;
    private Transform m_particle_2_transform;
    private ParticleEmitter m_particle_2_emitter;
    private Transform m_particle_3_transform;
    private ParticleEmitter m_particle_3_emitter;
    private Transform m_particle_4_transform;
    private ParticleEmitter m_particle_4_emitter;

    /// <summary>
    /// Longest maxEnergy among the emitters plus one second, only computed in the set-position
    /// mode; zero otherwise.
    /// </summary>
    private float m_max_energy;
    /// <summary>
    /// Seconds left before shared particles are turned off; 0 means no countdown is running.
    /// </summary>
    private float m_deactivate_time;

    public virtual void Awake()
    {
        m_particle_1_transform = particle_1 ? particle_1.transform : null;
        m_particle_2_transform = particle_2 ? particle_2.transform : null;
        m_particle_3_transform = particle_3 ? particle_3.transform : null;
        m_particle_4_transform = particle_4 ? particle_4.transform : null;
        m_particle_1_emitter = particle_1 ? particle_1.particleEmitter : null;
        m_particle_2_emitter = particle_2 ? particle_2.particleEmitter : null;
        m_particle_3_emitter = particle_3 ? particle_3.particleEmitter : null;
        m_particle_4_emitter = particle_4 ? particle_4.particleEmitter : null;

        // Templates stay hidden in both modes: instanced ones only serve as sources for clones,
        // repositioned ones are switched on by an explosion.
        if(particle_instanced || particle_set_pos)
        {
            if(particle_1) particle_1.active = false;
            if(particle_2) particle_2.active = false;
            if(particle_3) particle_3.active = false;
            if(particle_4) particle_4.active = false;
        }

        if(disable_particles.Length != 0)
            for(var i=0; i<disable_particles.Length; i++)
                if(disable_particles[i])
                    disable_particles[i].active = false;

        // Example: maxEnergy values of 2 and 3.5 give a countdown of 4.5 seconds, so the last
        // emitted particles can die out before the objects are turned off.
        if(particle_set_pos)
        {
            if(m_particle_1_emitter && m_particle_1_emitter.maxEnergy > m_max_energy)
                m_max_energy = m_particle_1_emitter.maxEnergy;
            if(m_particle_2_emitter && m_particle_2_emitter.maxEnergy > m_max_energy)
                m_max_energy = m_particle_2_emitter.maxEnergy;
            if(m_particle_3_emitter && m_particle_3_emitter.maxEnergy > m_max_energy)
                m_max_energy = m_particle_3_emitter.maxEnergy;
            if(m_particle_4_emitter && m_particle_4_emitter.maxEnergy > m_max_energy)
                m_max_energy = m_particle_4_emitter.maxEnergy;

            m_max_energy++;
        }
    }
    
    public virtual void OnExplosion(Vector3 pos)
    {
        StartCoroutine(ExplosionParticle(pos));
        StartCoroutine(ExplosionSound());
    }
    
    public virtual void OnExplosionSelf()
    {
        StartCoroutine(ExplosionParticle(transform.position));
        StartCoroutine(ExplosionSound());
    }

    /// <summary>
    /// Slots run in order 1 to 4 and each delay waits after the previous slot, so delays add up:
    /// 0.5 and 0.3 fire slot 2 at 0.8 seconds. A zero delay skips the wait.
    /// </summary>
    public virtual IEnumerator ExplosionParticle(Vector3 pos)
    {
        GameObject clone_particle = null;

        if(particle_1)
        {
            if(particle_delay_1 != 0)
                yield return new WaitForSeconds(particle_delay_1);

            if(particle_instanced)
            {
                clone_particle = (GameObject)Instantiate(particle_1, pos + new Vector3(0, particle_offset_y_1, 0), Quaternion.identity);
                clone_particle.active = true;
                clone_particle.particleEmitter.emit = true;
            }
            else
            {
                if(particle_set_pos)
                {
                    // A running countdown means the object is still active, so it is only switched
                    // on when idle.
                    if(m_deactivate_time == 0) particle_1.active = true;
                    m_particle_1_transform.position = pos + new Vector3(0, particle_offset_y_1, 0);
                }

                // Slot 1 gives a single burst even when not repositioned, unlike slots 2 to 4
                // which switch continuous emission on in that case.
                m_particle_1_emitter.Emit();
            }
        }

        if(particle_2)
        {
            if(particle_delay_2 != 0)
                yield return new WaitForSeconds(particle_delay_2);
                
            if(particle_instanced)
            {
                clone_particle = (GameObject)Instantiate(particle_2, pos + new Vector3(0, particle_offset_y_2, 0), Quaternion.identity);
                clone_particle.active = true;
                clone_particle.particleEmitter.emit = true;
            }
            else
                if(particle_set_pos)
                {
                    if(m_deactivate_time == 0) particle_2.active = true;
                    m_particle_2_transform.position = pos + new Vector3(0, particle_offset_y_2, 0);
                    m_particle_2_emitter.Emit();
                }
                else
                    m_particle_2_emitter.particleEmitter.emit = true;
        }

        if(particle_3)
        {
            if(particle_delay_3 != 0)
                yield return new WaitForSeconds(particle_delay_3);
                
            if(particle_instanced)
            {
                clone_particle = (GameObject)Instantiate(particle_3, pos + new Vector3(0, particle_offset_y_3, 0), Quaternion.identity);
                clone_particle.active = true;
                clone_particle.particleEmitter.emit = true;
            }
            else
                if(particle_set_pos)
                {
                    if(m_deactivate_time == 0) particle_3.active = true;
                    m_particle_3_transform.position = pos + new Vector3(0, particle_offset_y_3, 0);
                    m_particle_3_emitter.Emit();
                }
                else
                    particle_3.particleEmitter.emit = true;
        }

        if(particle_4)
        {
            if(particle_delay_4 != 0)
                yield return new WaitForSeconds(particle_delay_4);
                
            if(particle_instanced)
            {
                clone_particle = (GameObject)Instantiate(particle_4, pos + new Vector3(0, particle_offset_y_4, 0), Quaternion.identity);
                clone_particle.active = true;
                clone_particle.particleEmitter.emit = true;
            }
            else
                if(particle_set_pos)
                {
                    if(m_deactivate_time == 0) particle_4.active = true;
                    m_particle_4_transform.position = pos + new Vector3(0, particle_offset_y_4, 0);
                    m_particle_4_emitter.Emit();
                }
                else
                    particle_4.particleEmitter.emit = true;
        }

        // Runs after all delays. With no countdown running a new one starts; otherwise it is reset
        // to full length, so overlapping explosions keep the shared objects alive until the last
        // one expires.
        if(particle_set_pos)
            if(m_deactivate_time == 0)
                StartCoroutine(SelfDeactivateCR());
            else
                m_deactivate_time = m_max_energy;
    }

    /// <summary>
    /// Counts m_max_energy down by frame time, then writes 0 back so the next explosion sees it
    /// idle, and deactivates all four particle objects.
    /// </summary>
    public virtual IEnumerator SelfDeactivateCR()
    {
        m_deactivate_time = m_max_energy;

        while(m_deactivate_time > 0.001f)
        {
            m_deactivate_time -= Time.deltaTime;
            yield return null;
        }

        m_deactivate_time = 0;

        if(particle_1) particle_1.active = false;
        if(particle_2) particle_2.active = false;
        if(particle_3) particle_3.active = false;
        if(particle_4) particle_4.active = false;
    }

    /// <summary>
    /// Same cumulative delay order as the particles, across the two sound slots.
    /// </summary>
    public virtual IEnumerator ExplosionSound()
    {
        if(sound_1)
        {
            if(sound_delay_1 != 0)
                yield return new WaitForSeconds(sound_delay_1);

            // Stop first so a sound still playing from an earlier explosion restarts from the
            // beginning.
            sound_1.Stop();

            // Example: 0.2 picks a pitch between 0.8 and 1.2 each time.
            if(randomize_pitch_1 != 0)
                sound_1.pitch = Random.Range(1 - randomize_pitch_1, 1 + randomize_pitch_1);

            // With the global listener volume at zero, playback is skipped but the pitch is still
            // set.
            if(AudioListener.volume != 0)
                sound_1.Play();
        }

        if(sound_2)
        {
            if(sound_delay_2 != 0)
                yield return new WaitForSeconds(sound_delay_2);

            sound_2.Stop();

            if(randomize_pitch_2 != 0)
                sound_2.pitch = Random.Range(1 - randomize_pitch_2, 1 + randomize_pitch_2);

            if(AudioListener.volume != 0)
                sound_2.Play();
        }
    }
}
