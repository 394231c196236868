// Stand-in for Unity's Animator (Unity engine): Animator, AnimatorStateInfo and the
// DirectorPlayer it derives from. There is no controller graph: Animator holds its parameters,
// Play/CrossFade record the current state, and the state's normalizedTime is the game time since
// Play (times speed) over a nominal length of one second. IsName and IsTag both compare with the
// state's name (the stand-in's states have no other tag). In place of the controller's graph a
// view may list the transitions its triggers take, `transitions = [SkillTrigger>Skill, ...]`:
// setting such a trigger enters that state at once (`Param=2>State`: setting that integer to 2
// does); `Entry>State` is the state it starts in when enabled, and `State@exit>Next` goes on to
// Next when State's clip has played to its end. A view may give a state's clip (by the state's
// name) its length and events, `clips = [(name: Hunker, length: 1.2, events: [(time: 1.2,
// functionName: StartBattle)])]`: the state's normalizedTime runs over that length, and, as in
// Unity, each event the state passes calls that method on the scripts of the Animator's object.
using System;
using System.Collections.Generic;

namespace UnityEngine.Experimental.Director
{
    public class DirectorPlayer : Behaviour
    {
        public void Stop() { OnStop(); }
        public void SetTime(double time) { OnSetTime((float)time); }
        internal virtual void OnStop() { }
        internal virtual void OnSetTime(float time) { }
    }
}

namespace UnityEngine
{

    public struct AnimatorStateInfo
    {
        readonly string state;
        readonly float time;
        internal AnimatorStateInfo(string state, float normalizedTime) { this.state = state; time = normalizedTime; }
        public float normalizedTime { get { return time; } }
        public bool IsName(string name) { return state != null && (name == state || name == "Base Layer." + state); }
        public bool IsTag(string tag) { return state != null && tag == state; }
    }

    public class Animator : Experimental.Director.DirectorPlayer
    {
        internal const float StateLength = 1f;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] string state;
        [NonSerialized] float stateTime;
        [NonSerialized] float stamp = Time.time;
        float speedField = 1f;

        public float speed
        {
            get { return speedField; }
            set { Advance(); speedField = value; }
        }

        // the controller's trigger transitions, "Trigger>State" (the stand-in has no graph)
        public string[] transitions = new string[0];
        // the clips of the controller's states, named as their states
        public AnimationClip[] clips = new AnimationClip[0];
        [NonSerialized] float firedTo;

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            foreach (string t in transitions)
                if (t.Substring(0, t.IndexOf('>')) == name) { parameters[name] = false; Play(t.Substring(t.IndexOf('>') + 1)); return; }
        }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
            string to = Transition(name + "=" + value);
            if (to != null) Play(to);
        }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float f ? f : 0f; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Advance();
            state = stateName;
            stateTime = float.IsInfinity(normalizedTime) ? 0f : normalizedTime * Length();
            firedTo = stateTime > 0f ? stateTime : -1f;
        }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName, -1, 0f); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer, 0f); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            return new AnimatorStateInfo(state, stateTime / Length());
        }
        // moves the state on by deltaTime (times speed) now, as a manual evaluation does
        public void Update(float deltaTime) { Advance(); stateTime += deltaTime * speedField; }

        internal override void OnStop() { Advance(); state = null; stateTime = 0f; }
        internal override void OnSetTime(float time) { Advance(); stateTime = time; }

        AnimationClip Clip() { foreach (AnimationClip c in clips) if (c != null && c.name == state) return c; return null; }
        float Length() { AnimationClip c = Clip(); return c != null && c.length > 0f ? c.length : StateLength; }
        string Transition(string from)
        {
            foreach (string t in transitions)
                if (t.Substring(0, t.IndexOf('>')) == from) return t.Substring(t.IndexOf('>') + 1);
            return null;
        }

        internal override void Enabled() { string entry = Transition("Entry"); if (entry != null) Play(entry); }
        internal override void Animate() { Advance(); }

        // the state's clock follows the game time while the animator is active and enabled; it
        // passes its clip's events and, at the clip's end, takes the state's exit transition
        void Advance()
        {
            float now = Time.time, dt = now - stamp;
            stamp = now;
            if (!(dt > 0f && isActiveAndEnabled)) return;
            stateTime += dt * speedField;
            for (int guard = 0; state != null && guard < 10; guard++)
            {
                AnimationClip clip = Clip();
                string was = state, next = Transition(state + "@exit");
                float length = Length(), from = firedTo, to = next != null ? Math.Min(stateTime, length) : stateTime;
                firedTo = to;
                if (clip != null) clip.Fire(gameObject, from, to);
                if (next == null || state != was || stateTime < length) return;
                float over = stateTime - length;
                state = next; stateTime = over; firedTo = -1f;
            }
        }
    }
}
