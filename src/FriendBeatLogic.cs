/*
 * Provides one shared FriendBeatLogic, created as an asset-less ScriptableObject on the first read
 * of Instance, through which callers run Initialize and UpdateMyPosition with a score.
 */
using UnityEngine;


public class FriendBeatLogic : ScriptableObject
{
    private static FriendBeatLogic _instance = null;

    public static FriendBeatLogic Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = ScriptableObject.CreateInstance(typeof(FriendBeatLogic)) as FriendBeatLogic;
            }

            return _instance;
        }
    }

    public void Initialize()
    {
    }

    public void UpdateMyPosition(int score)
    {
    }
}
