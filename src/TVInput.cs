/// <summary>
/// The TV remote's actions. Nothing raises them: this build always uses the touch layout.
/// </summary>
public class TVInput
{
    public enum TVInputActions
    {
        Menu,
        Tap,
        dPadUp,
        dPadDown,
        dPadLeft,
        dPadRight
    }
}
