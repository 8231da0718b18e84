using UnityEngine;

/// <summary>
/// The plate that covers the play field between levels.
/// </summary>
public class BackgroundPlate : MonoBehaviour
{
    public UISprite sprite;

    public void Hide()
    {
        NGUIExtension.FadeOut(sprite, 0.5f, 0f);
    }

    public void ShowAtLevelEnd()
    {
        NGUIExtension.FadeIn(sprite, 0.5f, 0f);
    }
}
