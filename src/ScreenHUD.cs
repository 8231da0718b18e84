using UnityEngine;

/// <summary>
/// The in-level overlay: the level clock in whole seconds over its background.
/// </summary>
public class ScreenHUD : MonoBehaviour
{
    public UILabel clock;
    public UIWidget clockbg;

    public void Show()
    {
        gameObject.SetActive(true);
        NGUIExtension.FadeIn(clock, 0.3f, 0f);
        NGUIExtension.FadeIn(clockbg, 0.3f, 0f);
    }

    public void hideClock()
    {
        NGUIExtension.FadeOut(clock, 0.3f, 0f);
        NGUIExtension.FadeOut(clockbg, 0.3f, 0f);
    }
}
