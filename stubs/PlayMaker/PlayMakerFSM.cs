// Stand-in for PlayMakerFSM (PlayMaker plug-in): the component that runs an Fsm. Start starts it,
// each Update runs the active state's actions unless paused, SendEvent sends an event; with
// RestartOnEnable, disabling stops it and enabling starts it again. There are no editor assets, so
// a machine is built in code: AddState, AddTransition, AddGlobalTransition, AddVariable, and
// Fsm.StartState (the first state added, if unset). A view may declare one instead, as the
// editor's data: `Root.PlayMakerFSM.fsm = (states: [(Name: 待机, transitions: [(EventName: 受伤,
// ToState: 受伤)]), (Name: 受伤, actions: [FloatCompare(float1: 血量, lessThan: 死亡)]), ...])`,
// the variables the actions name declared on the FSM. A copy made by Instantiate gets its own
// copies of the actions, their references into the copied hierarchy pointed at the copies.
using System;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    [SerializeField] Fsm fsm = new Fsm();
    public bool pause;
    [NonSerialized] bool startCalled;

    public Fsm Fsm { get { Own(); return fsm; } }
    public FsmVariables FsmVariables { get { return Fsm.Variables; } }
    public string ActiveStateName { get { return fsm.ActiveStateName; } }

    public void SendEvent(string eventName) { Fsm.Event(eventName); }

    public FsmState AddState(string name, params FsmStateAction[] actions)
    {
        Own();
        var state = new FsmState { Name = name };
        foreach (FsmStateAction a in actions)
        {
            a.fsm = fsm;
            a.FillUnsetFields();
            state.actions.Add(a);
        }
        fsm.states.RemoveAll(s => s.Name == name);
        fsm.states.Add(state);
        if (string.IsNullOrEmpty(fsm.StartState)) fsm.StartState = name;
        return state;
    }

    public void AddTransition(string fromState, string eventName, string toState)
    {
        FsmState from = Fsm.GetState(fromState);
        if (from == null) throw new ArgumentException("no state " + fromState);
        from.transitions.RemoveAll(t => t.EventName == eventName);
        from.transitions.Add(new FsmTransition { EventName = eventName, ToState = toState });
    }

    public void AddGlobalTransition(string eventName, string toState)
    {
        Fsm.globalTransitions.RemoveAll(t => t.EventName == eventName);
        fsm.globalTransitions.Add(new FsmTransition { EventName = eventName, ToState = toState });
    }

    public void AddVariable(NamedVariable variable) { Fsm.Variables.Add(variable); }

    void Awake() { Own(); }
    void Start() { startCalled = true; Fsm.Start(); }
    void OnEnable() { if (startCalled && !Fsm.Started) fsm.Start(); }
    void OnDisable() { if (Fsm.RestartOnEnable) fsm.Stop(); }
    void Update() { if (!pause) Fsm.Update(); }

    // binds the Fsm to this component; in a copy, the actions still belong to the original's Fsm
    // and are copied here
    internal void Own()
    {
        if (fsm.owner == this) return;
        Fsm fromFsm = null;
        foreach (FsmState s in fsm.states)
            foreach (FsmStateAction a in s.actions)
                if (a.fsm != null && a.fsm != fsm) fromFsm = a.fsm;
        fsm.owner = this;
        // a machine a view declares: each copy gets its own actions, and the variables they name
        foreach (FsmState s in fsm.states)
            for (int i = 0; i < s.actions.Count; i++)
                if (s.actions[i].fsm == null)
                {
                    s.actions[i] = s.actions[i].CloneFor(fsm, o => o);
                    s.actions[i].FillUnsetFields();
                    s.actions[i].DeclareVariables(fsm.Variables);
                }
        if (fromFsm == null) return;
        GameObject srcRoot = fromFsm.GameObject;
        Func<UnityEngine.Object, UnityEngine.Object> remap = o => Remap(o, srcRoot, gameObject);
        foreach (FsmState s in fsm.states)
            for (int i = 0; i < s.actions.Count; i++)
                if (s.actions[i].fsm != fsm) s.actions[i] = s.actions[i].CloneFor(fsm, remap);
    }

    // an object in the original FSM's hierarchy maps to the one at the same place in the copy's
    static UnityEngine.Object Remap(UnityEngine.Object o, GameObject srcRoot, GameObject dstRoot)
    {
        if (o == null || srcRoot == null) return o;
        GameObject go = o as GameObject ?? (o as Component)?.gameObject;
        if (go == null) return o;
        var path = new List<int>();
        Transform t = go.transform;
        while (t != null && t != srcRoot.transform) { path.Insert(0, t.GetSiblingIndex()); t = t.parent; }
        if (t == null) return o;
        Transform d = dstRoot.transform;
        foreach (int i in path)
        {
            if (i >= d.childCount) return o;
            d = d.GetChild(i);
        }
        if (o is GameObject) return d.gameObject;
        Component[] same = go.GetComponents(o.GetType());
        Component[] mapped = d.gameObject.GetComponents(o.GetType());
        int index = Array.IndexOf(same, o);
        return index >= 0 && index < mapped.Length ? mapped[index] : o;
    }
}
