// Stand-in for UnityEngine.Transform: a node with a parent, children and a local position,
// rotation and scale; the world pose is the parent's world pose combined with the local one.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent link and child lists, and derives world position, rotation and scale by
    /// combining local values up the parent chain. SetParent saves the world pose before relinking
    /// so it can restore it, then calls EngineLoop.Activate or Deactivate if activeInHierarchy
    /// changed.
    /// </summary>
    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world pose.</summary>
        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform value, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            Vector3 s = lossyScale;
            bool was = gameObject.activeInHierarchy;
            if (_parent != null)
                _parent.children.Remove(this);
            _parent = value;
            if (value != null)
                value.children.Add(this);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
                localScale = value == null ? s : Vector3.Divide(s, value.lossyScale);
            }
            if (!was && gameObject.activeInHierarchy)
                EngineLoop.Activate(gameObject);
            else if (was && !gameObject.activeInHierarchy)
                EngineLoop.Deactivate(gameObject);
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return _parent == null ? p : _parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = _parent == null ? point : _parent.InverseTransformPoint(point);
            return Vector3.Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }

        /// <summary>Points +z at the target with right = Cross(up, forward).</summary>
        public void LookAt(Vector3 target, Vector3 worldUp)
        {
            Vector3 forward = target - position;
            if (forward.magnitude > 1e-6f)
                rotation = Quaternion.LookRotation(forward, worldUp);
        }

        /// <summary>Turns about the axis in local space.</summary>
        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// In this stub only direct children are matched, by exact name, unlike Unity, where a name
        /// with slashes is followed as a path through descendants.
        /// </summary>
        public Transform Find(string childName)
        {
            foreach (Transform t in children)
                if (t.name == childName)
                    return t;
            return null;
        }
    }
}
