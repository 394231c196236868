// Stand-in for UnityEngine.GameObject (Unity engine): components, activation with
// Awake/OnEnable/OnDisable, tags, Find by name or path, SendMessage/BroadcastMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal Transform transformField;
        [NonSerialized] internal bool keepOnLoad;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal bool registered;
        [NonSerialized] internal int sceneHandle;
        bool activeFlag = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] types) : this(name, true)
        {
            foreach (Type t in types) AddComponent(t);
        }
        internal GameObject(string name, bool register, bool rect = false)
        {
            this.name = name;
            transformField = rect ? new RectTransform() : new Transform();
            transformField.gameObject = this;
            components.Add(transformField);
            if (register) EngineLoop.Register(this);
        }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeFlag; } }
        public bool active { get { return activeFlag; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !activeFlag) return false;
                Transform p = transformField.parentField;
                return p == null ? registered : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value || destroyed) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            bool now = activeInHierarchy;
            if (!was && now) Activate();
            else if (was && !now) Deactivate();
        }

        // Unity's old form: sets this object and every child below it active or not.
        public void SetActiveRecursively(bool state)
        {
            for (int i = 0; i < transformField.childCount; i++)
                transformField.GetChild(i).gameObject.SetActiveRecursively(state);
            SetActive(state);
        }

        // Awake (once) and OnEnable for every behaviour that is now active in the hierarchy.
        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (GameObject go in SelfAndDescendants())
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && !c.destroyed) b.OnBecameActive();
        }

        internal void Deactivate()
        {
            foreach (GameObject go in SelfAndDescendants())
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && !c.destroyed) b.OnBecameInactive();
        }

        // this object and the children whose own flag is on: those that change activeInHierarchy with it
        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in transformField.children.ToArray())
            {
                if (!child.gameObject.activeFlag) continue;
                foreach (GameObject g in child.gameObject.SelfAndDescendants()) yield return g;
            }
        }

        internal IEnumerable<GameObject> AllDescendants()
        {
            yield return this;
            foreach (Transform child in transformField.children.ToArray())
                foreach (GameObject g in child.gameObject.AllDescendants()) yield return g;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type.IsSubclassOf(typeof(RectTransform)))
            {
                if (transformField is RectTransform rt) return rt;
                ReplaceTransform(new RectTransform());
                return transformField;
            }
            if (type == typeof(Transform)) return transformField;
            Component c = (Component)Activator.CreateInstance(type, true);
            AddComponentInstance(c);
            if (c is Behaviour b && activeInHierarchy) b.OnBecameActive();
            return c;
        }

        internal void AddComponentInstance(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            foreach (object attr in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent req = (RequireComponent)attr;
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            }
        }

        internal void ReplaceTransform(Transform replacement)
        {
            Transform old = transformField;
            replacement.gameObject = this;
            replacement.localPositionField = old.localPositionField;
            replacement.localRotationField = old.localRotationField;
            replacement.localScaleField = old.localScaleField;
            foreach (Transform child in old.children) { child.parentField = replacement; replacement.children.Add(child); }
            old.children.Clear();
            Transform p = old.parentField;
            if (p != null) { int i = p.children.IndexOf(old); p.children[i] = replacement; replacement.parentField = p; }
            components[components.IndexOf(old)] = replacement;
            transformField = replacement;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            return GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            // the object's own components are always searched; its children only when it is active
            var list = new List<Component>(GetComponents(type));
            if (includeInactive || activeFlag)
                foreach (Transform child in transformField.children) Collect(child.gameObject, type, includeInactive, list);
            return list.ToArray();
        }
        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !go.activeFlag) return;
            foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            foreach (Transform child in go.transformField.children) Collect(child.gameObject, type, includeInactive, list);
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        /// <summary>
        /// The includeInactive argument is ignored in this stub, and GetComponentInParent(Type)
        /// returns components from parents whether they are active or not, while Unity skips
        /// inactive objects unless includeInactive is true.
        /// </summary>
        public T GetComponentInParent<T>(bool includeInactive) { return GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transformField; t != null; t = t.parentField)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        /// <summary>
        /// includeInactive is never read here: the components of every parent are collected, unlike
        /// Unity, which leaves out inactive parents when the argument is false.
        /// </summary>
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (Transform t = transformField; t != null; t = t.parentField) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        /// <summary>
        /// A tag that is not defined just compares unequal in this stub, where Unity reports an
        /// error that the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) found |= Messages.Call(mb, methodName, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        /// <summary>
        /// The options argument is ignored in this stub, because each object on the way up gets the
        /// message without requiring a receiver. No error is ever logged, whereas Unity logs one
        /// under RequireReceiver when nothing receives the message.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            for (Transform t = transformField; t != null; t = t.parentField)
                t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        /// <summary>
        /// As with SendMessageUpwards, options is ignored here, so no error is logged when no
        /// object below receives the message, unlike Unity under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            foreach (GameObject go in SelfAndDescendants())
                go.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            foreach (GameObject go in EngineLoop.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (path.Contains("/"))
                {
                    if (go.transform.parentField == null && path.StartsWith(go.name + "/"))
                    {
                        Transform t = go.transform.Find(path.Substring(go.name.Length + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                }
                else if (go.name == path) return go;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, while Unity throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return EngineLoop.LiveObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }
}
