using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lazily created singleton for the leaderboard: posting the player's score and loading the
/// friends' scores into LeadboardList.
/// </summary>
public class SocialLogic : ScriptableObject
{
    private static SocialLogic _instance = null;

    public static SocialLogic Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = ScriptableObject.CreateInstance(typeof(SocialLogic)) as SocialLogic;
            }

            return _instance;
        }
    }

    /// <summary>
    /// Raised with whether the leaderboard took the posted score.
    /// </summary>
    public static event Action<bool> onScoreSaved;

    public void PostScore(int score)
    {
        Leaderboard.Post(score, OnPosted);
    }

    private void OnPosted(bool success)
    {
        if (onScoreSaved != null)
            onScoreSaved(success);
    }

    public void LoadScore()
    {
        Leaderboard.Load(OnLoaded);
    }

    private void OnLoaded(List<KeyValuePair<string, int>> scores)
    {
        LeadboardList.Instance.friends.Clear();
        foreach (KeyValuePair<string, int> entry in scores)
        {
            if (entry.Key != Leaderboard.LocalPlayer)
            {
                LeadboardList.Instance.friends.Add(new SocialLogicHighscoreItem(entry.Key, entry.Value));
            }
        }
    }
}
