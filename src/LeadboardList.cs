using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lazily created singleton holding the friends' scores last loaded from the leaderboard.
/// </summary>
public class LeadboardList : ScriptableObject
{
    private static LeadboardList _instance = null;

    public static LeadboardList Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = ScriptableObject.CreateInstance(typeof(LeadboardList)) as LeadboardList;
            }

            return _instance;
        }
    }

    public List<SocialLogicHighscoreItem> friends = new List<SocialLogicHighscoreItem>();

    /// <summary>
    /// The first friend whose score lies in min..max, or null.
    /// </summary>
    public SocialLogicHighscoreItem GetFriend(int min, int max)
    {
        foreach (SocialLogicHighscoreItem item in friends)
        {
            if (item.score >= min && item.score <= max)
            {
                return item;
            }
        }
        return null;
    }
}
