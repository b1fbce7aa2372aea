// Stands in for Unity's physics: ray tests against the colliders' world boxes; Rigidbody and Collision are holders (no simulation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        /// <summary>
        /// In Unity, origin and direction are public and the Ray constructor is public; here both
        /// are internal.
        /// </summary>
        internal Vector3 origin;
        internal Vector3 direction;

        internal Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = Vector3.Normalize(direction);
        }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// In Unity, collider, point and distance are public properties; here they are internal
        /// fields.
        /// </summary>
        internal Collider collider;
        internal Vector3 point;
        internal float distance;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        // The nearest hit among the active, enabled colliders on the mask's layers within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }

        // Every hit, nearest first.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = Vector3.Normalize(direction);
            if (dir.magnitude < 0.5f) return hits.ToArray();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.components)
                {
                    Collider col = c as Collider;
                    if ((object)col == null || col.destroyed || !col.enabled) continue;
                    RaycastHit hit;
                    if (HitBox(col, origin, dir, maxDistance, out hit)) hits.Add(hit);
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // The collider's box (BoxCollider size, else a unit box, centred on the object) in its local space; the ray is brought there.
        static bool HitBox(Collider col, Vector3 origin, Vector3 dir, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            Transform t = col.transform;
            Vector3 s = t.lossyScale;
            if (s.x == 0f || s.y == 0f || s.z == 0f) return false;
            BoxCollider box = col as BoxCollider;
            Vector3 size = (object)box != null ? box.size : Vector3.one;
            Vector3 lo = size * -0.5f, hi = size * 0.5f;

            Vector3 o = t.InverseTransformPoint(origin);
            Vector3 d = t.InverseTransformPoint(origin + dir) - o;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            if (!Slab(o.x, d.x, lo.x, hi.x, ref tmin, ref tmax)) return false;
            if (!Slab(o.y, d.y, lo.y, hi.y, ref tmin, ref tmax)) return false;
            if (!Slab(o.z, d.z, lo.z, hi.z, ref tmin, ref tmax)) return false;
            if (tmin < 0f) return false;   // behind, or the ray starts inside (Unity reports neither)

            Vector3 point = t.TransformPoint(o + d * tmin);
            float distance = Vector3.Distance(origin, point);
            if (distance > maxDistance) return false;
            hit.collider = col;
            hit.point = point;
            hit.distance = distance;
            return true;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float tmin, ref float tmax)
        {
            if (Math.Abs(d) < 1e-9f) return o >= lo && o <= hi;
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
            if (t1 > tmin) tmin = t1;
            if (t2 < tmax) tmax = t2;
            return tmin <= tmax;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePosition = 14
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
    }

    // What OnCollisionEnter receives (no collisions are simulated).
    public class Collision
    {
        /// <summary>
        /// Nothing assigns this property, so it is always null in this stub, while Unity's gives
        /// the other object of the collision.
        /// </summary>
        public GameObject gameObject { get; }
    }
}
