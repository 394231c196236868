// Stand-in for Unity's legacy animation (Unity engine): Animation, AnimationState, AnimationClip,
// AnimationEvent, PlayMode. Nothing is posed: Play sets isPlaying and the playing state's time runs
// with the game's time (scaled by its speed); a Once clip stops at its end and then reads
// normalizedTime 1. Every clip name has a state (missing art: a blank clip of that name, length 0).
// A view may give the default clip its length and events, `clip = (name: Open, length: 2, events:
// [(time: 2, functionName: OnOpened)])`: as in Unity, each event whose time the playing clip passes
// calls that method on the scripts of the Animation's object (with its int, float or string
// parameter), and the default clip plays when the Animation is enabled (playAutomatically).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    [Serializable]
    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];

        // the events whose time lies in (from, to], sent to the scripts on the animated object
        internal void Fire(GameObject target, float from, float to)
        {
            foreach (AnimationEvent e in events)
                if (e.time > from && e.time <= to && !Messages.SendEvent(target, e))
                    Debug.LogError("AnimationEvent '" + e.functionName + "' on clip '" + name + "' has no receiver!");
        }
    }

    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
        public float floatParameter;
        public string stringParameter;
    }

    public sealed class AnimationState
    {
        readonly Animation owner;
        float timeField;
        internal bool playing, finished;
        public AnimationClip clip;
        public float speed = 1f;
        public WrapMode wrapMode;

        internal AnimationState(Animation owner, AnimationClip clip) { this.owner = owner; this.clip = clip; }

        public string name { get { return clip.name; } }
        public float length { get { return clip.length; } }
        public float time
        {
            get { owner.Advance(); return timeField; }
            set { owner.Advance(); timeField = value; finished = false; }
        }
        public float normalizedTime
        {
            get { owner.Advance(); return length > 0f ? timeField / length : (finished ? 1f : 0f); }
            set { time = value * length; }
        }

        internal void Step(float dt)
        {
            float d = dt * speed;
            if (d == 0f) return;
            float from = timeField;
            timeField += d;
            if ((wrapMode == WrapMode.Default || wrapMode == WrapMode.Once) && timeField >= length)
            {
                timeField = length;
                playing = false;
                finished = true;
            }
            // a looping clip passes its events once a round
            float start = from == 0f ? -1f : from;
            if (finished || length <= 0f) { clip.Fire(owner.gameObject, start, timeField); return; }
            for (float round = (float)Math.Floor(from / length) * length; round <= timeField; round += length)
                clip.Fire(owner.gameObject, start - round, timeField - round);
        }
        internal void Rewind() { timeField = 0f; finished = false; }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        readonly Queue<string> queued = new Queue<string>();
        [NonSerialized] float stamp = Time.time;

        public AnimationState this[string name] { get { Advance(); return State(name); } }
        public bool isPlaying { get { Advance(); foreach (AnimationState s in states.Values) if (s.playing) return true; return false; } }
        public bool IsPlaying(string name) { Advance(); AnimationState s; return states.TryGetValue(name, out s) && s.playing; }
        public AnimationClip GetClip(string name) { return State(name).clip; }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            Advance();
            queued.Clear();
            AnimationState s = State(animation);
            foreach (AnimationState other in states.Values)
                if (other != s && other.playing) { other.playing = false; other.Rewind(); }
            if (!s.playing) { s.Rewind(); s.playing = true; }
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
        // starts when the states playing now have ended
        public AnimationState PlayQueued(string animation)
        {
            if (!isPlaying) Play(animation); else queued.Enqueue(animation);
            return State(animation);
        }
        public void Stop()
        {
            queued.Clear();
            foreach (AnimationState s in states.Values) { s.playing = false; s.Rewind(); }
        }
        public void Sample() { }

        public IEnumerator GetEnumerator()
        {
            if (clip != null) State(clip.name);
            return new List<AnimationState>(states.Values).GetEnumerator();
        }

        AnimationState State(string name)
        {
            AnimationState s;
            if (states.TryGetValue(name, out s)) return s;
            AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
            states[name] = s = new AnimationState(this, c);
            return s;
        }

        internal override void Enabled() { if (playAutomatically && clip != null) Play(); }
        internal override void Animate() { Advance(); }

        // runs the playing states over the game time since the last look, while this is active
        internal void Advance()
        {
            float now = Time.time, dt = now - stamp;
            stamp = now;
            if (dt <= 0f || !isActiveAndEnabled) return;
            foreach (AnimationState s in states.Values) if (s.playing) s.Step(dt);
            while (queued.Count > 0)
            {
                foreach (AnimationState s in states.Values) if (s.playing) return;
                string next = queued.Dequeue();
                AnimationState q = State(next);
                q.Rewind(); q.playing = true;
            }
        }
    }
}
