/*
 * Holds one mission's name, texture, object name and level index, plus 2x3 score and
 * kill-percentage tables and 2x5 achievement slots, all allocated by the constructor.
 */
using System;

[System.Serializable]
public class MissionData
{
    public string mission_name;
    public UnityEngine.Texture mission_texture;
    public string object_name;
    public int level_ix;
    public int[,] score;
    public int[,] kill_percentage;
    public AchievementMy[,] achievements;
    public int[] achievements_cnt;
    public MissionData()
    {
        score = new int[2, 3];
        kill_percentage = new int[2, 3];
        achievements = new AchievementMy[2, 5];
        achievements_cnt = new int[2];
    }
}
