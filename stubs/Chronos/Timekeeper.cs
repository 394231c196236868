// Stand-in for Chronos' Singleton<T> and Timekeeper (Chronos plug-in): Timekeeper.instance makes
// itself on first use (a "Timekeeper" GameObject, as the scene would hold one) and holds the global
// clocks by key. Scenes are not built, so Clock(key) adds a clock the first time a key is asked
// for; every clock but "Root" is added under "Root", so pausing "Root" stops them all.
using UnityEngine;

namespace Chronos
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T current;

        public static T instance
        {
            get
            {
                if ((Object)current == null) current = new GameObject(typeof(T).Name).AddComponent<T>();
                return current;
            }
        }

        void Awake() { if ((Object)current == null) current = this as T; }
    }

    public class Timekeeper : Singleton<Timekeeper>
    {
        internal const string RootKey = "Root";

        public GlobalClock Clock(string key)
        {
            foreach (GlobalClock c in GetComponents<GlobalClock>()) if (c.key == key) return c;
            GlobalClock clock = gameObject.AddComponent<GlobalClock>();
            clock.key = key;
            if (key != RootKey) clock.parentKey = RootKey;
            return clock;
        }
    }
}
