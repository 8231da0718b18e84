using UnityEngine;

/// <summary>
/// Plays a rewarded video before a continue; when no video can be shown, the offline ad panel
/// stands in until the player closes it. Either way the screen index then becomes 2 (continue).
/// </summary>
public class ScreenAD : MonoBehaviour, IScreens
{
    public GameObject offlineAdPanel;

    protected int _screenIndex;

    public bool InTransition()
    {
        return false;
    }

    public bool OutTransition()
    {
        return false;
    }

    public bool IsActive()
    {
        return gameObject.activeInHierarchy;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        _screenIndex = 0;
        AdLogic.onAdComplete += OnAdComplete;
        AdLogic.Instance.ShowVideo();
    }

    private void OnAdComplete(bool adShown)
    {
        AdLogic.onAdComplete -= OnAdComplete;
        if (adShown)
        {
            _screenIndex = 2;
        }
        else
        {
            AdLogic.Instance.showOfflineAd();
        }
    }

    public void Hide()
    {
        HideFirst();
    }

    public void HideFirst()
    {
        AdLogic.onAdComplete -= OnAdComplete;
        offlineAdPanel.SetActive(false);
        _screenIndex = 0;
        gameObject.SetActive(false);
    }

    public int ScreenIndex()
    {
        return _screenIndex;
    }

    public void startAdd()
    {
        offlineAdPanel.SetActive(true);
    }

    public void finishAdd()
    {
        offlineAdPanel.SetActive(false);
        _screenIndex = 2;
    }

    /// <summary>
    /// The offline ad panel's close button.
    /// </summary>
    public void ClickCloseOfflineAd()
    {
        AdLogic.Instance.finishAd();
    }
}
