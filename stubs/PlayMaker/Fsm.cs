// Stand-in for PlayMaker's Fsm and FsmState (HutongGames.PlayMaker, PlayMaker plug-in): a state
// machine of named states, each a list of actions. Start enters the start state (OnEnter of its
// actions in order); each update calls OnUpdate of the actions not finished; when all are finished
// the FSM sends FINISHED; an event names a transition of the active state (or a global one), and
// taking it calls OnExit of the state's actions, then OnEnter of the next state's. Events are
// handled at once, as PlayMaker does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    [Serializable]
    public class FsmTransition
    {
        public string EventName;
        public string ToState;
    }

    [Serializable]
    public class FsmState
    {
        public string Name;
        // the actions are not copied by the engine's copy: the owning PlayMakerFSM copies them
        [SerializeField] internal List<FsmStateAction> actions = new List<FsmStateAction>();
        [SerializeField] internal List<FsmTransition> transitions = new List<FsmTransition>();

        public FsmStateAction[] Actions { get { return actions.ToArray(); } }
    }

    [Serializable]
    public class Fsm
    {
        internal const string FinishedEvent = "FINISHED";
        const int MaxLoop = 1000;

        [SerializeField] internal List<FsmState> states = new List<FsmState>();
        [SerializeField] internal List<FsmTransition> globalTransitions = new List<FsmTransition>();
        [SerializeField] FsmVariables variables = new FsmVariables();
        public string StartState;
        public bool RestartOnEnable = true;

        [NonSerialized] internal PlayMakerFSM owner;
        [NonSerialized] FsmState active;
        [NonSerialized] bool started;
        [NonSerialized] int entries;
        [NonSerialized] int loop;
        [NonSerialized] int depth;

        public FsmVariables Variables { get { return variables; } }
        public GameObject GameObject { get { return owner != null ? owner.gameObject : null; } }
        public bool Started { get { return started; } }
        public string ActiveStateName { get { return active != null ? active.Name : ""; } }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null) return null;
            if (ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner) return GameObject;
            return ownerDefault.GameObject != null ? ownerDefault.GameObject.Value : null;
        }

        internal FsmState GetState(string name)
        {
            foreach (FsmState s in states) if (s.Name == name) return s;
            return null;
        }

        public void Start()
        {
            if (started) return;
            FsmState first = !string.IsNullOrEmpty(StartState) ? GetState(StartState) : (states.Count > 0 ? states[0] : null);
            if (first == null) return;
            started = true;
            foreach (FsmState s in states)
                foreach (FsmStateAction a in s.actions) a.BindVariables(variables);
            loop = 0;
            depth++;
            try { EnterState(first); }
            finally { depth--; }
        }

        // leaves the active state (OnExit of its actions); Start begins again at the start state
        public void Stop()
        {
            if (!started) return;
            started = false;
            FsmState s = active;
            active = null;
            if (s != null) foreach (FsmStateAction a in s.actions.ToArray()) a.OnExit();
        }

        public void Event(FsmEvent fsmEvent) { if (fsmEvent != null) Event(fsmEvent.Name); }
        public void Event(string eventName)
        {
            if (!started || active == null || string.IsNullOrEmpty(eventName)) return;
            if (depth == 0) loop = 0;
            depth++;
            try { Transition(eventName); }
            finally { depth--; }
        }

        void Transition(string eventName)
        {
            FsmTransition t = active.transitions.Find(x => x.EventName == eventName)
                ?? globalTransitions.Find(x => x.EventName == eventName);
            if (t == null) return;
            FsmState to = GetState(t.ToState);
            if (to == null) { Debug.LogError("PlayMakerFSM " + GameObject + ": missing state " + t.ToState); return; }
            if (++loop > MaxLoop)
            {
                Debug.LogError("PlayMakerFSM " + GameObject + ": loop count exceeded at " + to.Name + "; the FSM stops");
                Stop();
                return;
            }
            FsmState from = active;
            foreach (FsmStateAction a in from.actions.ToArray()) a.OnExit();
            if (!started) return;
            EnterState(to);
        }

        void EnterState(FsmState s)
        {
            active = s;
            int entry = ++entries;
            foreach (FsmStateAction a in s.actions) a.finished = false;
            foreach (FsmStateAction a in s.actions.ToArray())
            {
                a.OnEnter();
                if (entry != entries || !started) return;
            }
            if (AllFinished(s)) Event(FinishedEvent);
        }

        // one frame of the active state
        internal void Update()
        {
            if (!started || active == null) return;
            FsmState s = active;
            int entry = entries;
            foreach (FsmStateAction a in s.actions.ToArray())
            {
                if (a.finished) continue;
                a.OnUpdate();
                if (entry != entries || !started) return;
            }
            if (AllFinished(s)) Event(FinishedEvent);
        }

        static bool AllFinished(FsmState s)
        {
            foreach (FsmStateAction a in s.actions) if (!a.finished) return false;
            return true;
        }
    }
}
