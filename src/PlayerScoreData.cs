/*
 * Plain serializable record holding one player's name, score and completed value.
 */
using System;

[Serializable]
public class PlayerScoreData
{
    public string player_name;

    public int score;

    public int completed;
}
