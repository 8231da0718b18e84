using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The menu the score screen slides aside to reveal.
/// </summary>
public class ScreenSideMenu : MonoBehaviour
{
    public UIWidget background;

    /// <summary>
    /// Raised with true by the menu's own close button.
    /// </summary>
    public event Action<bool> onCloseMenu;

    public void setWidth(int width)
    {
        background.width = width;
    }

    public void MenuEnable()
    {
        gameObject.SetActive(true);
    }

    public void MenuDisable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits a frame for the menu to be enabled, then brings its widgets up.
    /// </summary>
    public IEnumerator BeforeOpen()
    {
        yield return null;
        ButtonHelper.FixColors(gameObject);
    }

    public void ClickClose()
    {
        if (onCloseMenu != null)
        {
            onCloseMenu(true);
        }
    }
}
