/*
 * Serializable pairing of a game object with its eActiveEnemyType; IsPlayerSide is true only for
 * the player air or player ground types.
 */
using UnityEngine;

[System.Serializable]
public class ActiveEnemyInfo
{
    public GameObject m_enemy_go;
    public eActiveEnemyType m_enemy_type = eActiveEnemyType.AET_ENEMY_AIR;

    public virtual bool IsPlayerSide()
    {
        var res = m_enemy_type == eActiveEnemyType.AET_PLAYER_AIR;
        if(!res)
            res = m_enemy_type == eActiveEnemyType.AET_PLAYER_GROUND;
        return res;
    }
}
