// Stand-in for the NGUI plug-in's widgets (UIWidget, UISprite, UITexture, UILabel), UIGrid and
// NGUITools. Nothing is drawn; the widget state that scripts set and read back is kept.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    /// <summary>Would size the widget to its art; there is no art, so the size stays.</summary>
    public void MakePixelPerfect()
    {
    }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200;

    /// <summary>Lays the active children out one under another.</summary>
    public void Reposition()
    {
        int row = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf)
                child.localPosition = new Vector3(0, -cellHeight * row++, 0);
        }
    }
}

public static class NGUITools
{
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
    }
}
