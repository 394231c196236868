// Stand-in for Chronos' Timeline (Chronos plug-in): its clock is the LocalClock on its GameObject
// (LocalClock mode, when there is one) or the global clock globalClockKey; deltaTime is
// Time.deltaTime times that clock's timeScale. Its own time runs by that deltaTime each frame and
// drives WaitForSeconds and Plan; when its timeScale changes, the speeds of the Animation on its
// GameObject follow it, as Chronos scales the components it times.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Chronos
{
    public enum TimelineMode { LocalClock, GlobalClock }

    public class Timeline : MonoBehaviour
    {
        public TimelineMode mode = TimelineMode.GlobalClock;
        public string globalClockKey = Timekeeper.RootKey;
        public bool recordTransform = true;

        [NonSerialized] float timeField;
        [NonSerialized] float appliedScale = 1f;
        [NonSerialized] readonly List<KeyValuePair<float, Action>> plans = new List<KeyValuePair<float, Action>>();

        internal Clock clock
        {
            get
            {
                if (mode == TimelineMode.LocalClock)
                {
                    LocalClock local = GetComponent<LocalClock>();
                    if (local != null) return local;
                }
                return string.IsNullOrEmpty(globalClockKey) ? null : Timekeeper.instance.Clock(globalClockKey);
            }
        }

        public float timeScale { get { Clock c = clock; return c != null ? c.timeScale : 1f; } }
        public float deltaTime { get { return Time.deltaTime * timeScale; } }
        internal float time { get { return timeField; } }

        public CustomYieldInstruction WaitForSeconds(float seconds) { return new WaitOnTimeline(this, timeField + seconds); }

        // calls onForward once this timeline's time has run delay seconds
        public void Plan(float delay, Action onForward) { plans.Add(new KeyValuePair<float, Action>(timeField + delay, onForward)); }

        void Update()
        {
            float scale = timeScale;
            timeField += Time.deltaTime * scale;
            if (scale != appliedScale)
            {
                appliedScale = scale;
                Animation animation = GetComponent<Animation>();
                if (animation != null) foreach (AnimationState s in animation) s.speed = scale;
            }
            foreach (KeyValuePair<float, Action> plan in plans.ToArray())
            {
                if (plan.Key > timeField) continue;
                plans.Remove(plan);
                try { plan.Value(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        sealed class WaitOnTimeline : CustomYieldInstruction
        {
            readonly Timeline timeline;
            readonly float until;
            public WaitOnTimeline(Timeline timeline, float until) { this.timeline = timeline; this.until = until; }
            public override bool keepWaiting { get { return timeline != null && timeline.time < until; } }
        }
    }
}
