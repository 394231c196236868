// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent with
// runtime listeners, invoked in the order they were added, after the persistent ones the editor
// sets (in a view: `path.Type.event = target/path.Component.Method`, a method without arguments
// or with an Object argument left None, or `Method(1)`, `Method("text")`, `Method(true)` with one
// argument; they are copied with the object, the target pointing at the copy).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();
        [SerializeField] internal List<PersistentCall> persistent = new List<PersistentCall>();
        internal void InvokePersistent()
        {
            const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
            foreach (PersistentCall c in persistent.ToArray())
                if (c.target != null && c.argument != null)
                {
                    // one int, float, string or bool argument: "text" is a string, true/false a bool
                    string a = c.argument;
                    System.Reflection.MethodInfo m = Array.Find(c.target.GetType().GetMethods(flags), x => x.Name == c.method && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType != typeof(Object));
                    Type t = m.GetParameters()[0].ParameterType;
                    m.Invoke(c.target, new[] { t == typeof(string) ? a.Trim('"') : Convert.ChangeType(a, t, System.Globalization.CultureInfo.InvariantCulture) });
                }
                else if (c.target != null)
                {
                    // a method without arguments, or one taking an Object the editor left None
                    System.Reflection.MethodInfo m = c.target.GetType().GetMethod(c.method, flags, null, Type.EmptyTypes, null) ?? c.target.GetType().GetMethod(c.method, flags, null, new[] { typeof(Object) }, null);
                    m.Invoke(c.target, m.GetParameters().Length == 0 ? null : new object[] { null });
                }
        }
    }

    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public string method;
        public string argument;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { InvokePersistent(); foreach (Delegate d in listeners.ToArray()) ((UnityAction)d)(); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0) { InvokePersistent(); foreach (Delegate d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0); }
    }
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { listeners.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokePersistent(); foreach (Delegate d in listeners.ToArray()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }
}
