// Stands in for UnityEngine.Transform: the hierarchy and local/world position, rotation and scale composed through the parents.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentRaw;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return (object)parentRaw == null ? localPosition : parentRaw.TransformPoint(localPosition); }
            set { localPosition = (object)parentRaw == null ? value : parentRaw.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)parentRaw == null ? localRotation : parentRaw.rotation * localRotation; }
            set { localRotation = (object)parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value; }
        }

        /// <summary>
        /// Unlike Unity's lossyScale, this multiplies the scales axis by axis up the parent chain
        /// and ignores every parent's rotation.
        /// </summary>
        internal Vector3 lossyScale
        {
            get { return (object)parentRaw == null ? localScale : Vector3.Scale(parentRaw.lossyScale, localScale); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        internal Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.parentRaw != null) t = t.parentRaw;
                return t;
            }
        }

        // Setting it keeps the world position, rotation and scale, as Unity's parent setter does.
        public Transform parent
        {
            get { return parentRaw; }
            set
            {
                if (value == null) value = null;
                if (ReferenceEquals(value, parentRaw)) return;
                for (Transform t = value; (object)t != null; t = t.parentRaw)
                    if (ReferenceEquals(t, this)) throw new InvalidOperationException("A transform can't be parented to its own child.");
                Vector3 worldPos = position;
                Quaternion worldRot = rotation;
                Vector3 worldScale = lossyScale;
                bool wasActive = gameObject.activeInHierarchy;
                AttachTo(value);
                position = worldPos;
                rotation = worldRot;
                if ((object)value != null)
                {
                    Vector3 ps = value.lossyScale;
                    localScale = new Vector3(ps.x != 0f ? worldScale.x / ps.x : 0f, ps.y != 0f ? worldScale.y / ps.y : 0f, ps.z != 0f ? worldScale.z / ps.z : 0f);
                }
                else localScale = worldScale;
                bool nowActive = gameObject.activeInHierarchy;
                if (wasActive != nowActive) gameObject.PropagateActive(nowActive);
            }
        }

        // Re-parents without touching the local values or sending messages.
        internal void AttachTo(Transform newParent)
        {
            if ((object)parentRaw != null) Engine.RemoveRef(parentRaw.children, this);
            parentRaw = newParent;
            if ((object)newParent != null) newParent.children.Add(this);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        // A child's name or a path "a/b/c" below this transform, inactive children included.
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.gameObject.name == part) { next = c; break; }
                if ((object)next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z); }

        public void LookAt(Transform target)
        {
            Vector3 dir = target.position - position;
            if (dir.magnitude < 1e-6f) return;
            rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return (object)parentRaw == null ? local : parentRaw.TransformPoint(local);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = (object)parentRaw == null ? p : parentRaw.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (local - localPosition);
            return new Vector3(localScale.x != 0f ? v.x / localScale.x : 0f, localScale.y != 0f ? v.y / localScale.y : 0f, localScale.z != 0f ? v.z / localScale.z : 0f);
        }
    }
}
