// Stand-in for Unity's Quaternion (Euler order Z, X, Y as Unity; eulerAngles in 0..360).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Mathf.Deg2Rad * 0.5, hy = y * Mathf.Deg2Rad * 0.5, hz = z * Mathf.Deg2Rad * 0.5;
            var qx = new Quaternion((float)Math.Sin(hx), 0, 0, (float)Math.Cos(hx));
            var qy = new Quaternion(0, (float)Math.Sin(hy), 0, (float)Math.Cos(hy));
            var qz = new Quaternion(0, 0, (float)Math.Sin(hz), (float)Math.Cos(hz));
            return qy * qx * qz;
        }

        public Vector3 eulerAngles
        {
            get
            {
                double sx = 2.0 * (w * x - y * z);
                double ex, ey, ez;
                if (Math.Abs(sx) > 0.999999)
                {
                    ex = Math.Sign(sx) * Math.PI / 2;
                    ey = Math.Atan2(-2.0 * (x * z - w * y), 1 - 2.0 * (y * y + z * z));
                    ez = 0;
                }
                else
                {
                    ex = Math.Asin(sx);
                    ey = Math.Atan2(2.0 * (x * z + w * y), 1 - 2.0 * (x * x + y * y));
                    ez = Math.Atan2(2.0 * (x * y + w * z), 1 - 2.0 * (x * x + z * z));
                }
                return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
            }
        }
        static float Wrap(double rad)
        {
            double d = rad * 180.0 / Math.PI % 360.0;
            if (d < 0) d += 360.0;
            if (d >= 359.9999) d = 0;
            return (float)d;
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float tx = 2f * (q.y * v.z - q.z * v.y), ty = 2f * (q.z * v.x - q.x * v.z), tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(v.x + q.w * tx + (q.y * tz - q.z * ty),
                               v.y + q.w * ty + (q.z * tx - q.x * tz),
                               v.z + q.w * tz + (q.x * ty - q.y * tx));
        }
        public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
        public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }
        public override bool Equals(object o) { return o is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w); }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }

        public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float s = Dot(a, b) < 0 ? -1f : 1f;
            return Normalize(new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t,
                                            a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t));
        }
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp01(t);
            float d = Dot(a, b);
            if (d < 0) { d = -d; b = new Quaternion(-b.x, -b.y, -b.z, -b.w); }
            if (d > 0.9995f) return Lerp(a, b, t);
            double th = Math.Acos(d), sn = Math.Sin(th);
            float wa = (float)(Math.Sin((1 - t) * th) / sn), wb = (float)(Math.Sin(t * th) / sn);
            return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
        }
        static Quaternion Normalize(Quaternion q)
        {
            float m = (float)Math.Sqrt(Dot(q, q));
            return m < 1e-8f ? identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized;
            // A zero forward vector gives identity silently in this stub, unlike Unity, which also
            // logs that the look rotation viewing vector is zero.
            if (f == Vector3.zero) return identity;
            Vector3 r = Vector3.Cross(upwards, f).normalized;
            if (r == Vector3.zero) r = Vector3.Cross(Math.Abs(f.x) < 0.9f ? Vector3.right : Vector3.forward, f).normalized;
            Vector3 u = Vector3.Cross(f, r);
            // rotation matrix with columns r, u, f
            float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
            float tr = m00 + m11 + m22;
            Quaternion q;
            if (tr > 0)
            {
                float s = (float)Math.Sqrt(tr + 1f) * 2f;
                q = new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                q = new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
            }
            else if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                q = new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
            }
            else
            {
                float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
                q = new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
            }
            return Normalize(q);
        }
    }
}
