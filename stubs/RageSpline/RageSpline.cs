// Stand-in for the RageSpline plug-in: a component whose spline is a smooth curve through the
// control points the scene gives it, in the object's local space. Nothing is drawn.
using UnityEngine;

public class RageSpline : MonoBehaviour
{
    public Spline spline = new Spline();

    public class Spline
    {
        public Vector3[] points = new Vector3[0];

        /// <summary>The local point at t (0..1) along the curve through the control points.</summary>
        public Vector3 GetPoint(float t)
        {
            return iTween.PointOnPath(points, t);
        }
    }
}
