// Stand-in for UnityEngine.NavMeshAgent (Unity engine, pre-5.5 namespace): no navigation mesh; an
// enabled agent with a destination walks straight to it on the ground plane (its own height kept)
// at its speed each frame, and stops within stoppingDistance.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class NavMeshAgent : Behaviour
    {
        static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();
        public float speed = 3.5f;
        public float stoppingDistance;
        [NonSerialized] Vector3 target;
        [NonSerialized] bool hasPath;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            if (!agents.Contains(this)) agents.Add(this);
            EngineLoop.Tweens -= Walk;
            EngineLoop.Tweens += Walk;
            return true;
        }

        // once a frame, after the Updates
        static void Walk(float deltaTime, float unscaledDeltaTime)
        {
            agents.RemoveAll(a => a.destroyed);
            foreach (NavMeshAgent a in agents.ToArray())
            {
                if (!a.hasPath || !a.isActiveAndEnabled) continue;
                Vector3 p = a.transform.position;
                Vector3 d = new Vector3(a.target.x - p.x, 0f, a.target.z - p.z);
                float left = d.magnitude - a.stoppingDistance;
                if (left <= 0f) { a.hasPath = false; continue; }
                a.transform.position = p + d.normalized * Math.Min(left, a.speed * deltaTime);
            }
        }
    }
}
