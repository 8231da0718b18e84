using System;
using UnityEngine;

/// <summary>
/// Lazily created singleton for the one purchase, which unlocks the game without ads; the unlock
/// is kept in the UNLOCKED_AD preference.
/// </summary>
public class PurchaseLogicNew : ScriptableObject
{
    private static PurchaseLogicNew _instance = null;

    public static PurchaseLogicNew Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = ScriptableObject.CreateInstance(typeof(PurchaseLogicNew)) as PurchaseLogicNew;
            }

            return _instance;
        }
    }

    /// <summary>
    /// Raised with the store's answer: success, and whether the logs should be skipped.
    /// </summary>
    public static event Action<bool, bool> storeUnlockUpdateEvent;

    public bool HasUnlocked
    {
        get { return PlayerPrefs.GetInt("UNLOCKED_AD", 0) != 0; }
    }

    public void PurchaseUnlockAds()
    {
        Store.Purchase("unlock_ads", OnPurchaseAnswer);
    }

    private void OnPurchaseAnswer(bool paid)
    {
        if (paid)
        {
            PlayerPrefs.SetInt("UNLOCKED_AD", 1);
        }

        if (storeUnlockUpdateEvent != null)
            storeUnlockUpdateEvent(paid, false);
    }
}
