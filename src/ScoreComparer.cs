/*
 * Orders PlayerScoreData objects by score from highest to lowest, so a higher score sorts first.
 */
using System;
using UnityEngine;
using Object=UnityEngine.Object;
using IComparer=System.Collections.IComparer;

[System.Serializable]
public class ScoreComparer : IComparer
{
    public ScoreComparer()
    {
    }

    public virtual int Compare(object trA, object trB)
    {
        int diff = (trA as PlayerScoreData).score - (trB as PlayerScoreData).score;
        // For example, scores 10 and 30 give a diff of -20 and return 1, which places the 30
        // ahead.
        if (diff < 0)
		{
            return 1;
		}
        else
        if (diff > 0)
		{
            return -1;
		}
        else
        {
            return 0;
        }
    }
}
