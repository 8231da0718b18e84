// Stand-in for the leaderboard and sign-in service (not rebuilt): it keeps the scores the local
// player posts and the friends' scores the host or a test gives it, and answers a load with them.
using System;
using System.Collections.Generic;

public static class Leaderboard
{
    public const string LocalPlayer = "You";
    static readonly List<KeyValuePair<string, int>> scores = new List<KeyValuePair<string, int>>();

    internal static void Reset()
    {
        scores.Clear();
    }

    /// <summary>Host side: a friend's score as the service would know it.</summary>
    public static void AddFriend(string name, int score)
    {
        scores.Add(new KeyValuePair<string, int>(name, score));
    }

    public static void Post(int score, Action<bool> onAnswer)
    {
        scores.Add(new KeyValuePair<string, int>(LocalPlayer, score));
        onAnswer(true);
    }

    public static void Load(Action<List<KeyValuePair<string, int>>> onAnswer)
    {
        onAnswer(new List<KeyValuePair<string, int>>(scores));
    }
}
