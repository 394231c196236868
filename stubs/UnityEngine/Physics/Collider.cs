// Stand-in for UnityEngine.Collider (Unity engine): enabled and isTrigger; each collider kind gives
// its world-space shape (an axis-aligned box, or a capsule/sphere as a segment and a radius) for
// the raycasts, overlap queries and the per-frame trigger/collision step in Physics.cs.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        static Collider() { EngineLoop.PhysicsStep += Physics.Step; }

        bool enabledFlag = true;
        bool trigger;

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public bool isTrigger { get { return trigger; } set { trigger = value; } }

        internal bool IsLive { get { return !destroyed && enabledFlag && gameObject != null && gameObject.activeInHierarchy; } }

        // the Rigidbody on this object or the nearest parent that has one (Unity's attached body)
        internal Rigidbody Body()
        {
            for (Transform t = transform; t != null; t = t.parentField)
                foreach (Component c in t.gameObject.components)
                    if (c is Rigidbody rb && !c.destroyed) return rb;
            return null;
        }

        // a collider of no kind of its own is a point at its position
        internal virtual Shape GetShape() { return Shape.Box(transform.position, Vector3.zero); }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
        internal static float Max(Vector3 v) { return Math.Max(v.x, Math.Max(v.y, v.z)); }
    }

    // a world-space shape: an axis-aligned box (min, max) or a capsule (segment a-b, radius r;
    // a sphere when a == b)
    internal struct Shape
    {
        public bool isBox;
        public Vector3 min, max, a, b;
        public float r;

        public static Shape Box(Vector3 center, Vector3 extents) { return new Shape { isBox = true, min = center - extents, max = center + extents }; }
        public static Shape Capsule(Vector3 a, Vector3 b, float r) { return new Shape { a = a, b = b, r = r }; }

        public static bool Overlap(Shape p, Shape q)
        {
            if (p.isBox && q.isBox)
                return p.min.x <= q.max.x && q.min.x <= p.max.x && p.min.y <= q.max.y && q.min.y <= p.max.y && p.min.z <= q.max.z && q.min.z <= p.max.z;
            if (p.isBox) return SegmentBoxSqr(q.a, q.b, p) <= q.r * q.r;
            if (q.isBox) return SegmentBoxSqr(p.a, p.b, q) <= p.r * p.r;
            float rr = p.r + q.r;
            return SegmentSegmentSqr(p.a, p.b, q.a, q.b) <= rr * rr;
        }

        static float PointBoxSqr(Vector3 p, Shape box)
        {
            float dx = Math.Max(0f, Math.Max(box.min.x - p.x, p.x - box.max.x));
            float dy = Math.Max(0f, Math.Max(box.min.y - p.y, p.y - box.max.y));
            float dz = Math.Max(0f, Math.Max(box.min.z - p.z, p.z - box.max.z));
            return dx * dx + dy * dy + dz * dz;
        }

        // the distance from a point of the segment to the box is convex along it: ternary search
        static float SegmentBoxSqr(Vector3 a, Vector3 b, Shape box)
        {
            float lo = 0f, hi = 1f;
            for (int i = 0; i < 40 && (b - a).sqrMagnitude > 0f; i++)
            {
                float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                if (PointBoxSqr(a + (b - a) * m1, box) <= PointBoxSqr(a + (b - a) * m2, box)) hi = m2; else lo = m1;
            }
            return PointBoxSqr(a + (b - a) * ((lo + hi) * 0.5f), box);
        }

        static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 d = b - a;
            float dd = Vector3.Dot(d, d);
            return dd <= 0f ? a : a + d * Mathf.Clamp01(Vector3.Dot(p - a, d) / dd);
        }

        // closest distance between two segments (Ericson, Real-Time Collision Detection 5.1.9)
        static float SegmentSegmentSqr(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
            float s, t;
            if (a <= 1e-12f && e <= 1e-12f) return r.sqrMagnitude;
            if (a <= 1e-12f) { s = 0f; t = Mathf.Clamp01(f / e); }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e <= 1e-12f) { t = 0f; s = Mathf.Clamp01(-c / a); }
                else
                {
                    float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
                    s = denom > 1e-12f ? Mathf.Clamp01((b * f - c * e) / denom) : 0f;
                    t = (b * s + f) / e;
                    if (t < 0f) { t = 0f; s = Mathf.Clamp01(-c / a); }
                    else if (t > 1f) { t = 1f; s = Mathf.Clamp01((b - c) / a); }
                }
            }
            return ((p1 + d1 * s) - (p2 + d2 * t)).sqrMagnitude;
        }

        // the distance along the ray (unit direction) to the shape's surface; no hit when the
        // origin is inside the shape, as in Unity
        public bool Raycast(Vector3 o, Vector3 d, out float distance)
        {
            distance = float.PositiveInfinity;
            if (isBox)
            {
                if (PointBoxSqr(o, this) <= 0f) return false;
                float tmin = 0f, tmax = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                    float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    if (Math.Abs(di) < 1e-12f) { if (oi < lo || oi > hi) return false; continue; }
                    float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                    if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                    tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                    if (tmin > tmax) return false;
                }
                distance = tmin;
                return true;
            }
            if ((ClosestOnSegment(o, a, b) - o).sqrMagnitude <= r * r) return false;
            Sphere(o, d, a, ref distance);
            Sphere(o, d, b, ref distance);
            Vector3 ab = b - a, m = o - a;
            float abab = Vector3.Dot(ab, ab), md = Vector3.Dot(m, ab), nd = Vector3.Dot(d, ab);
            float A = abab - nd * nd, B = abab * Vector3.Dot(m, d) - md * nd, C = abab * Vector3.Dot(m, m) - md * md - r * r * abab;
            if (abab > 1e-12f && A > 1e-12f)
            {
                float disc = B * B - A * C;
                if (disc >= 0f)
                {
                    float t = (-B - (float)Math.Sqrt(disc)) / A, s = md + t * nd;
                    if (t >= 0f && s >= 0f && s <= abab && t < distance) distance = t;
                }
            }
            return !float.IsPositiveInfinity(distance);
        }

        void Sphere(Vector3 o, Vector3 d, Vector3 c, ref float distance)
        {
            Vector3 m = o - c;
            float bq = Vector3.Dot(m, d), cq = Vector3.Dot(m, m) - r * r, disc = bq * bq - cq;
            if (disc < 0f) return;
            float t = -bq - (float)Math.Sqrt(disc);
            if (t >= 0f && t < distance) distance = t;
        }
    }
}
