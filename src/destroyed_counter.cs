/*
 * Counts OnPathDestroy messages down from destroyed_count, copied in Awake, and sends OnDestroyMy
 * to its own object at zero or below.
 */
using UnityEngine;

[System.Serializable]
public class destroyed_counter : MonoBehaviour
{
    public int destroyed_count;
    public bool show_health;
    private int m_destroyed_cnt;

    public virtual void Awake()
    {
        m_destroyed_cnt = destroyed_count;
    }

    public virtual void OnPathDestroy()
    {
        m_destroyed_cnt--;

        // Each further call after reaching zero sends OnDestroyMy again, and a destroyed_count of
        // 0 fires on the first call.
        if(m_destroyed_cnt <= 0)
            gameObject.SendMessage("OnDestroyMy");
    }

    public virtual void ShowGuiHealth()
    {
    }
}
