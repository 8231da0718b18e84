// Stand-in for the Vectrosity plug-in's VectorLine: it keeps the points and a colour per segment
// and makes the vectorObject that carries the line's Renderer. Nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
    public enum LineType
    {
        Continuous,
        Discrete
    }

    public enum Joins
    {
        None
    }

    public class VectorLine
    {
        public GameObject vectorObject;
        public Vector2[] points2;
        Color[] colors;

        /// <summary>A discrete line joins the points in pairs; a continuous one joins each to the next.</summary>
        public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType, Joins joins)
        {
            points2 = points;
            int segments = lineType == LineType.Discrete ? points.Length / 2 : points.Length - 1;
            colors = new Color[segments < 1 ? 1 : segments];
            vectorObject = new GameObject(name);
            vectorObject.AddComponent<Renderer>();
        }

        public void SetColor(Color color)
        {
            for (int i = 0; i < colors.Length; i++)
                colors[i] = color;
        }

        public Color GetColor(int index)
        {
            return colors[index];
        }

        public void Draw()
        {
        }
    }
}
