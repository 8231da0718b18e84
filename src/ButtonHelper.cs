using UnityEngine;

public static class ButtonHelper
{
    /// <summary>
    /// Brings every widget under the object to full alpha.
    /// </summary>
    public static void FixColors(GameObject go)
    {
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>())
        {
            w.alpha = 1f;
        }
    }
}
