// Stand-in for Unity's message dispatch (Unity engine): calls a MonoBehaviour's method by name,
// public or private, declared on its class or a base class, as Unity does for Awake, Update,
// SendMessage and Invoke. An exception is logged and the frame goes on, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        static MethodInfo Find(Type type, string name, bool withArg)
        {
            string key = type.FullName + "." + name + (withArg ? "/1" : "/0");
            MethodInfo m;
            if (cache.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethod) continue;
                    int n = mi.GetParameters().Length;
                    if (n == (withArg ? 1 : 0)) { m = mi; break; }
                    if (m == null && n <= 1) m = mi;
                }
                if (m != null) break;
            }
            cache[key] = m;
            return m;
        }

        internal static bool Call(MonoBehaviour target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name, arg != null);
            if (m == null) return false;
            if (Run(target, m, arg) is System.Collections.IEnumerator e) target.StartCoroutine(e);
            return true;
        }

        // an animation event: its method on each script of the object, given the event's parameter
        // of the method's type (none, int, float, string or the event); false with no receiver
        internal static bool SendEvent(GameObject target, AnimationEvent e)
        {
            bool received = false;
            foreach (Component c in target.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                MethodInfo m = mb == null ? null : Find(mb.GetType(), e.functionName, true);
                if (m == null) continue;
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                Type p = ps.Length == 1 ? ps[0].ParameterType : null;
                object arg = p == null ? null : p == typeof(int) ? e.intParameter : p == typeof(float) ? e.floatParameter : p == typeof(string) ? (object)e.stringParameter : e;
                if (Run(mb, m, arg) is System.Collections.IEnumerator co) mb.StartCoroutine(co);
            }
            return received;
        }

        internal static object Invoke(MonoBehaviour target, string name, object arg)
        {
            MethodInfo m = Find(target.GetType(), name, arg != null);
            return m == null ? null : Run(target, m, arg);
        }

        static object Run(MonoBehaviour target, MethodInfo m, object arg)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }
    }
}
