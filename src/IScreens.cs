/// <summary>
/// A full screen that GameLogic shows and hides; ScreenIndex tells GameLogic what the player chose
/// (0 nothing yet, 1 restart, 2 continue, 4 watch an ad).
/// </summary>
public interface IScreens
{
    bool InTransition();
    bool OutTransition();
    bool IsActive();
    void Show();
    void Hide();
    void HideFirst();
    int ScreenIndex();
    void startAdd();
    void finishAdd();
}
