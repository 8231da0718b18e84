using UnityEngine;

/// <summary>
/// Build flags, and the lazily created singleton that carries the ad-continue flag between
/// screens.
/// </summary>
public class GameSettings : ScriptableObject
{
    public static bool IsPublicFreeStore = false;
    public static bool adShowOffline = false;
    public static bool IAPDebugModeMaster = false;

    private static GameSettings _instance = null;

    public static GameSettings Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = ScriptableObject.CreateInstance(typeof(GameSettings)) as GameSettings;
            }

            return _instance;
        }
    }

    /// <summary>
    /// Set while a continue goes through the ad screen.
    /// </summary>
    public bool GameAdContinue;
}
