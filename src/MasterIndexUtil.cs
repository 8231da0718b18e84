using UnityEngine;

/// <summary>
/// Master ranks: one per 10 points of score, at most 5.
/// </summary>
public static class MasterIndexUtil
{
    public static int GetIndex(int score)
    {
        return Mathf.Min(score / 10, 5);
    }

    /// <summary>
    /// The rank of the best master score.
    /// </summary>
    public static int GetIndex()
    {
        return GetIndex(PlayerPrefs.GetInt("SCORE_TOP_MASTER", 0));
    }
}
