/*
 * Counts OnObjectDestroyed messages down from destroyed_count; at zero it sends RunEvents or
 * OnForcedDestroy to its own object, then may rearm with secondary_count so a second countdown
 * sends the same message to secondary_object.
 */
using UnityEngine;

[System.Serializable]
public class destroyed_counter2 : MonoBehaviour
{
    public int destroyed_count;
    public bool run_events;
    public int secondary_count;
    public GameObject secondary_object;

    private int m_destroyed_cnt;
    private bool m_secondary;

    public virtual void Awake()
    {
        m_destroyed_cnt = destroyed_count;
    }

    public virtual void OnObjectDestroyed()
    {
        m_destroyed_cnt--;

        if(m_destroyed_cnt <= 0)
            if(m_secondary)
            {
                if(run_events)
                    secondary_object.SendMessage("RunEvents");
                else
                    secondary_object.SendMessage("OnForcedDestroy");
            }
            else
            {
                if(run_events)
                    gameObject.SendMessage("RunEvents");
                else
                    gameObject.SendMessage("OnForcedDestroy");

                // Rearms only with a secondary object and a nonzero secondary_count; otherwise
                // later calls resend to this object. Example: counts 3 and 2 fire here on call
                // three, secondary on call five.
                if(secondary_object && secondary_count != 0)
                {
                    m_secondary = true;
                    m_destroyed_cnt = secondary_count;
                }
            }
    }
}
