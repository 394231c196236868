// Stand-in for Unity's Animator (Unity engine): Animator, AnimatorStateInfo and the
// DirectorPlayer it derives from. There is no controller graph: Animator holds its parameters,
// Play/CrossFade record the current state, and the state's normalizedTime is the game time since
// Play (times speed) over a nominal length of one second. IsName and IsTag both compare with the
// state's name (the stand-in's states have no other tag). In place of the controller's graph a
// view may list the transitions its triggers take, `transitions = [SkillTrigger>Skill, ...]`:
// setting such a trigger enters that state at once.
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

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            foreach (string t in transitions)
                if (t.Substring(0, t.IndexOf('>')) == name) { parameters[name] = false; Play(t.Substring(t.IndexOf('>') + 1)); return; }
        }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float f ? f : 0f; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            Advance();
            state = stateName;
            stateTime = float.IsInfinity(normalizedTime) ? 0f : normalizedTime * StateLength;
        }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName, -1, 0f); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer, 0f); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Advance();
            return new AnimatorStateInfo(state, stateTime / StateLength);
        }
        // moves the state on by deltaTime (times speed) now, as a manual evaluation does
        public void Update(float deltaTime) { Advance(); stateTime += deltaTime * speedField; }

        internal override void OnStop() { Advance(); state = null; stateTime = 0f; }
        internal override void OnSetTime(float time) { Advance(); stateTime = time; }

        // the state's clock follows the game time while the animator is active and enabled
        void Advance()
        {
            float now = Time.time, dt = now - stamp;
            stamp = now;
            if (dt > 0f && isActiveAndEnabled) stateTime += dt * speedField;
        }
    }
}
