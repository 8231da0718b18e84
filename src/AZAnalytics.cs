using UnityEngine;

/// <summary>
/// The game's analytics events. The analytics server is not part of this build, so each event is
/// logged.
/// </summary>
public class AZAnalytics : MonoBehaviour
{
    public void SendChangeRocketEvent(int previousSkinId)
    {
        Debug.Log("analytics: change_rocket from " + previousSkinId + " to " + PlayerPrefs.GetInt("rocketSprite"));
    }

    public void SendLevelBeginEvent(int level)
    {
        Debug.Log("analytics: level_begin " + level);
    }
}
