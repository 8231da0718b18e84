using UnityEngine;

/// <summary>
/// Offers master mode: play starts a new master run from level 0, close goes back to normal mode.
/// </summary>
public class ScreenMaster : MonoBehaviour
{
    public bool IsActive()
    {
        return gameObject.activeInHierarchy;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void ClickPlayMaster()
    {
        PlayerPrefs.SetInt("MASTERMODE", 1);
        gameObject.SetActive(false);
        GameLogic logic = FindObjectOfType(typeof(GameLogic)) as GameLogic;
        logic.ResetGame(false);
    }

    public void ClickClose()
    {
        PlayerPrefs.SetInt("MASTERMODE", 0);
        gameObject.SetActive(false);
    }
}
