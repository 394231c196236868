// Stand-in for PlayMaker's FsmStateAction and ComponentAction<T> (HutongGames.PlayMaker, PlayMaker
// plug-in): the action lifecycle its FSM calls (OnEnter, OnUpdate until Finish, OnExit), events to
// the FSM, and the component cache of ComponentAction.
using System;
using System.Reflection;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public abstract class FsmStateAction
    {
        internal Fsm fsm;
        internal bool finished;

        public Fsm Fsm { get { return fsm; } }

        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnExit() { }

        // the action is done: its FSM no longer updates it, and once every action of the state is
        // done the FSM sends FINISHED
        public void Finish() { finished = true; }
        public void Event(FsmEvent fsmEvent) { if (fsm != null) fsm.Event(fsmEvent); }
        public void LogWarning(string text)
        {
            Debug.LogWarning((fsm != null ? fsm.ActiveStateName + " : " : "") + GetType().Name + " : " + text);
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // unset public variable fields get fresh variables, as the editor leaves none unset
        internal void FillUnsetFields()
        {
            foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(this) != null || f.FieldType.IsAbstract) continue;
                if (typeof(NamedVariable).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(FsmOwnerDefault))
                    f.SetValue(this, Activator.CreateInstance(f.FieldType));
            }
        }

        // a field holding a named variable uses the FSM's variable of that name and type
        internal void BindVariables(FsmVariables variables)
        {
            for (Type t = GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    object v = f.GetValue(this);
                    if (v is NamedVariable nv && !string.IsNullOrEmpty(nv.Name))
                    {
                        NamedVariable found = variables.Find(nv.Name, nv.GetType());
                        if (found != null && f.FieldType.IsInstanceOfType(found)) f.SetValue(this, found);
                    }
                    else if (v is FsmOwnerDefault od && od.GameObject != null && !string.IsNullOrEmpty(od.GameObject.Name))
                    {
                        var found = variables.FindFsmGameObject(od.GameObject.Name);
                        if (found != null) od.GameObject = found;
                    }
                }
        }

        // the named variables of a view's action are the FSM's variables of those names
        internal void DeclareVariables(FsmVariables variables)
        {
            foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(this) is NamedVariable nv && !string.IsNullOrEmpty(nv.Name) && variables.Find(nv.Name, nv.GetType()) == null)
                    variables.Add(nv);
        }

        // a copy of this action for the FSM of a copied GameObject
        internal FsmStateAction CloneFor(Fsm target, Func<UnityEngine.Object, UnityEngine.Object> remap)
        {
            var c = (FsmStateAction)MemberwiseClone();
            c.fsm = target;
            c.finished = false;
            for (Type t = c.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly) continue;
                    object v = f.GetValue(c);
                    if (v is UnityEngine.Object o) f.SetValue(c, remap(o));
                    else if (v is NamedVariable nv) f.SetValue(c, nv.CloneWith(remap));
                    else if (v is FsmOwnerDefault od) f.SetValue(c, od.CloneWith(remap));
                }
            return c;
        }
    }

    public abstract class ComponentAction<T> : FsmStateAction where T : Component
    {
        protected GameObject cachedGameObject;
        protected T cachedComponent;

        protected Animation animation { get { return (Animation)(object)cachedComponent; } }

        // caches go's T; false (with a warning) when go is null or has none
        protected bool UpdateCache(GameObject go)
        {
            if (go == null) return false;
            if (cachedComponent == null || cachedGameObject != go)
            {
                cachedComponent = go.GetComponent<T>();
                cachedGameObject = go;
                if (cachedComponent == null) LogWarning("Missing component: " + typeof(T).FullName + " on: " + go.name);
            }
            return cachedComponent != null;
        }
    }
}
