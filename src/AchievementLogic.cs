/*
 * Provides one shared AchievementLogic, created by Instance on first use and reused afterwards;
 * the DelaySendOffline coroutine waits ten seconds, then calls SendOfflineAchievements.
 */
using UnityEngine;
using System.Collections;

public class AchievementLogic : ScriptableObject
{
    private static AchievementLogic _instance = null;

    public static AchievementLogic Instance
    {
        get
        {
            if(_instance == null) {
                // CreateInstance makes an instance with no asset behind it; the null check means
                // only the first read creates one.
                _instance = ScriptableObject.CreateInstance(typeof(AchievementLogic)) as AchievementLogic;
            }
        
            return _instance;
        }
    }

    public void Initialize()
    {
    }

    IEnumerator DelaySendOffline()
    {
        yield return new WaitForSeconds(10f);
        SendOfflineAchievements();
        
    }

    public void reportAchievement(int index, string id)
    {
        
    }

    public void SendOfflineAchievements()
    {

    }
}
