// Stand-in for Unity's physics queries: Collider, BoxCollider, Rigidbody, Physics.Raycast, Ray, RaycastHit, Bounds.
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        Vector3 m_Center, m_Extents;
        public Bounds(Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
        public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
        public Vector3 min { get { return m_Center - m_Extents; } }
        public Vector3 max { get { return m_Center + m_Extents; } }
        public bool Intersects(Bounds o)
        {
            Vector3 a0 = min, a1 = max, b0 = o.min, b1 = o.max;
            return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
        }
        // World axis-aligned box of a local box (center, size) under transform t.
        internal static Bounds Of(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 c = t.TransformPoint(center), s = Vector3.Scale(t.lossyScale, size) * 0.5f;
            Quaternion r = t.rotation;
            Vector3 ax = r * new Vector3(s.x, 0, 0), ay = r * new Vector3(0, s.y, 0), az = r * new Vector3(0, 0, s.z);
            var e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds { m_Center = c, m_Extents = e };
        }
    }

    public struct Ray
    {
        Vector3 m_Origin, m_Direction;
        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public Transform transform
        {
            get { Rigidbody rb = rigidbody; return rb != null ? rb.transform : collider == null ? null : collider.transform; }
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool isTrigger;
        [NonSerialized] internal int epoch, stamp;
        [NonSerialized] internal float x0, y0, z0, x1, y1, z1;
        [NonSerialized] internal Rigidbody body;

        public bool enabled { get { return m_Enabled; } set { if (m_Enabled && !value) epoch++; m_Enabled = value; } }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = m_GameObject.m_Transform; t != null; t = t.m_Parent)
                {
                    var cs = t.m_GameObject.components;
                    for (int i = 0; i < cs.Count; i++)
                        if (cs[i] is Rigidbody rb && !rb.destroyed) return rb;
                }
                return null;
            }
        }
        /// <summary>
        /// A plain Collider has zero size here, so Raycast can hit it only at its position, unlike
        /// Unity, which gives the real world bounds of the collider.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        public override Bounds bounds { get { return Bounds.Of(transform, center, size); } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            Collider found = null;
            foreach (Collider c in Engine.colliders)
            {
                // Triggers are always skipped here, unlike Unity, where Physics.queriesHitTriggers
                // is true by default so raycasts hit triggers.
                if (c.isTrigger || !Engine.Live(c) || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
                // The ray is tested against the world axis-aligned box, not the rotated box, so a
                // rotated BoxCollider can be hit in its empty corners in this stub, unlike Unity.
                Bounds b = c.bounds;
                if (Hit(ray, b.min, b.max, out float t) && t <= best) { best = t; found = c; }
            }
            if (found == null) return false;
            hitInfo = new RaycastHit { collider = found, distance = best, point = ray.GetPoint(best) };
            return true;
        }

        // Slab test; a ray starting inside the box does not hit it, as in Unity.
        static bool Hit(Ray ray, Vector3 min, Vector3 max, out float t)
        {
            Vector3 o = ray.origin, d = ray.direction;
            float t0 = 0f, t1 = float.PositiveInfinity;
            t = 0f;
            if (!Slab(o.x, d.x, min.x, max.x, ref t0, ref t1)) return false;
            if (!Slab(o.y, d.y, min.y, max.y, ref t0, ref t1)) return false;
            if (!Slab(o.z, d.z, min.z, max.z, ref t0, ref t1)) return false;
            if (o.x > min.x && o.x < max.x && o.y > min.y && o.y < max.y && o.z > min.z && o.z < max.z) return false;
            t = t0;
            return true;
        }
        static bool Slab(float o, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
            float a = (min - o) / d, b = (max - o) / d;
            if (a > b) { float s = a; a = b; b = s; }
            if (a > t0) t0 = a;
            if (b < t1) t1 = b;
            return t0 <= t1;
        }
    }
}
