using UnityEngine;

/// <summary>
/// Names a friend who reached this part of the game.
/// </summary>
public class FriendNameDisplay : MonoBehaviour
{
    public UILabel label;

    public void Show(SocialLogicHighscoreItem item)
    {
        label.text = item.name + " " + item.score;
        NGUIExtension.FadeIn(label, 0.3f, 0f);
    }

    public void Hide()
    {
        NGUIExtension.FadeOut(label, 0.3f, 0f);
    }
}
