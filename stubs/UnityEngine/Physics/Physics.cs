// Stand-in for UnityEngine.Physics and RaycastHit (Unity engine): raycasts and OverlapSphere test
// the live colliders' shapes (see Collider.cs) with layer masks; once a frame Step finds the
// overlapping pairs and sends OnTriggerEnter/Stay/Exit and OnCollisionEnter as Unity does. No
// rigid-body dynamics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider hitCollider;
        internal Vector3 hitPoint;
        internal float hitDistance;

        public Vector3 point { get { return hitPoint; } }
        public Collider collider { get { return hitCollider; } }
        // the attached Rigidbody's transform, else the collider's, as in Unity
        public Transform transform
        {
            get
            {
                if (hitCollider == null) return null;
                Rigidbody rb = hitCollider.Body();
                return rb != null ? rb.transform : hitCollider.transform;
            }
        }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            if (d.sqrMagnitude == 0f) return false;
            foreach (Collider c in LiveColliders())
            {
                float t;
                if (!InMask(c, layerMask) || !c.GetShape().Raycast(origin, d, out t) || t > maxDistance) continue;
                if (hitInfo.hitCollider == null || t < hitInfo.hitDistance)
                    hitInfo = new RaycastHit { hitCollider = c, hitDistance = t, hitPoint = origin + d * t };
            }
            return hitInfo.hitCollider != null;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            Shape sphere = Shape.Capsule(position, position, radius);
            var list = new List<Collider>();
            foreach (Collider c in LiveColliders())
                if (InMask(c, layerMask) && Shape.Overlap(sphere, c.GetShape())) list.Add(c);
            return list.ToArray();
        }

        static bool InMask(Collider c, int layerMask) { return (layerMask & (1 << c.gameObject.layer)) != 0; }

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in EngineLoop.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Collider col && col.IsLive) list.Add(col);
            }
            return list;
        }

        // the pairs touching at the last step, by the two colliders' ids (lower first)
        static Dictionary<long, Collider[]> triggers = new Dictionary<long, Collider[]>();
        static Dictionary<long, Collider[]> collisions = new Dictionary<long, Collider[]>();

        /// <summary>
        /// Unity steps physics on its fixed timestep, so one of its frames may hold no step or
        /// several; here each call is a single pass over the colliders' current shapes.
        /// </summary>
        internal static void Step()
        {
            List<Collider> live = LiveColliders();
            int n = live.Count;
            var shapes = new Shape[n];
            var bodies = new Rigidbody[n];
            var moving = new bool[n];
            for (int i = 0; i < n; i++)
            {
                shapes[i] = live[i].GetShape();
                bodies[i] = live[i].Body();
                moving[i] = bodies[i] != null || live[i] is CharacterController;
            }
            var nowTriggers = new Dictionary<long, Collider[]>();
            var nowCollisions = new Dictionary<long, Collider[]>();
            // Unity's rule: only a pair with a Rigidbody or CharacterController on one side meets
            for (int i = 0; i < n; i++)
            {
                if (!moving[i]) continue;
                for (int j = 0; j < n; j++)
                {
                    if (j == i || (moving[j] && j < i)) continue;
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j])) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && bodies[i] == null && bodies[j] == null) continue;
                    if (!Shape.Overlap(shapes[i], shapes[j])) continue;
                    if (a.id > b.id) { Collider x = a; a = b; b = x; }
                    long key = ((long)a.id << 32) | (uint)b.id;
                    (trigger ? nowTriggers : nowCollisions)[key] = new[] { a, b };
                }
            }
            Dictionary<long, Collider[]> oldTriggers = triggers, oldCollisions = collisions;
            triggers = nowTriggers; collisions = nowCollisions;
            foreach (KeyValuePair<long, Collider[]> p in nowTriggers)
                SendPair(p.Value, oldTriggers.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter", false);
            foreach (KeyValuePair<long, Collider[]> p in oldTriggers)
                if (!nowTriggers.ContainsKey(p.Key)) SendPair(p.Value, "OnTriggerExit", false);
            // Only the start of a collision is sent; Unity also sends OnCollisionStay while a pair
            // keeps touching and OnCollisionExit when it parts.
            foreach (KeyValuePair<long, Collider[]> p in nowCollisions)
                if (!oldCollisions.ContainsKey(p.Key)) SendPair(p.Value, "OnCollisionEnter", true);
        }

        static void SendPair(Collider[] pair, string message, bool collision)
        {
            Send(pair[0], pair[1], message, collision);
            Send(pair[1], pair[0], message, collision);
        }

        // to the collider's own GameObject and its attached Rigidbody's, when they are still there
        // (Unity sends these to disabled MonoBehaviours too)
        static void Send(Collider self, Collider other, string message, bool collision)
        {
            if (ReferenceEquals(self.gameObject, null)) return;
            object arg = collision ? (object)new Collision(other) : other;
            Rigidbody rb = self.destroyed ? null : self.Body();
            foreach (GameObject go in rb != null && rb.gameObject != self.gameObject ? new[] { self.gameObject, rb.gameObject } : new[] { self.gameObject })
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) Messages.Call(mb, message, arg);
            }
        }
    }
}
