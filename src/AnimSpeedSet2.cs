using System;
using UnityEngine;

/// This class has the same funcionality that AnimSpeedSet
/// but also, the start and stop animation can be
/// delegated ( another class make the method call )
[Serializable]
public class AnimSpeedSet2 : MonoBehaviour
{
    // list of animations that will be triggered
    public Animation[] animation_list;

    // animation playing speed
    public float anim_speed = 1.0f;

    public bool on_start = true;

    private bool m_triggered = false;

    // Use this for initialization
    public virtual void Start()
    {
        // When on_start is false, another class must call RunEvents to start the animations.
        if (on_start)
            RunEvents();
    }

    public virtual void RunEvents()
    {
        // Repeat calls do nothing, so a Start run and a delegated call never replay the list.
        if (m_triggered)
            return;

        m_triggered = true;

        // trigger the animations
        for (int i = 0; i < animation_list.Length; i++)
        {
            animation_list[i].Play();

            foreach (AnimationState state in animation_list[i])
            {
                // Each state of the Animation gets the same speed, including clips not currently
                // playing.
                state.speed = anim_speed;
            }
        }
    }
}
