/*
 * Serializable pair of best score and best kill percentage values.
 */
using UnityEngine;

[System.Serializable]
public class GameModeSaveData
{
    public int score_high;
    public int kill_percentage_high;
}
