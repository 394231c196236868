// The engine stand-in's own player loop (stands in for Unity's): the start and the tests call it
// to load a scene and run frames. Each frame runs FixedUpdate, the physics step, timers
// (Invoke, delayed Destroy), Start before the first Update, Update, coroutines, animation (its
// clips' events), tweens, scene loading, LateUpdate, OnGUI (nothing is drawn), end-of-frame coroutines and the Destroy queue,
// as Unity orders them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // the build settings' scene list; the host may set it
        public static string[] Scenes = { "Loading", "Menu", "Game" };
        // called when a scene has been loaded, to create that scene's root objects
        public static Action<Scene> SceneBuilder;
        // every error and exception the game logged, for a test to read
        public static readonly List<string> Errors = new List<string>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static event Action<float, float> Tweens;
        internal static Action PhysicsStep;
        static int pendingScene = -1;
        static int activeScene = -1;

        class InvokeEntry { public MonoBehaviour target; public string method; public float at; public float repeat; }
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        public static Scene ActiveScene { get { return new Scene(activeScene); } }

        internal static void Register(GameObject root)
        {
            foreach (GameObject go in root.AllDescendants())
            {
                if (go.registered) continue;
                go.registered = true;
                go.sceneHandle = activeScene;
                objects.Add(go);
            }
        }
        // fills a scene object's unset references as a view's are filled (see Prefab.cs)
        public static void FillUnsetReferences(GameObject root) { Prefab.FillUnset(root); }
        internal static void Track(Behaviour b) { behaviours.Add(b); }
        internal static List<GameObject> LiveObjects() { return objects.Where(o => !o.destroyed).ToList(); }
        internal static void Schedule(float at, Action action) { timers.Add(new KeyValuePair<float, Action>(at, action)); }
        internal static void QueueDestroy(Object o) { if (!destroyQueue.Contains(o)) destroyQueue.Add(o); }
        internal static void AddOperation(AsyncOperation op) { operations.Add(op); }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, at = Time.time + delay, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => i.target == target && (method == null || i.method == method));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = go.AllDescendants().ToList();
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        if (c is Behaviour b) { SafeCall(b.OnBecameInactive); }
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken) Messages.Call(mb, "OnDestroy", null);
                        c.destroyed = true;
                    }
                foreach (GameObject g in all) g.destroyed = true;
                Transform p = go.transform.parentField;
                if (p != null) p.children.Remove(go.transform);
                go.transform.parentField = null;
                objects.RemoveAll(o => o.destroyed);
                behaviours.RemoveAll(b => b.destroyed);
                invokes.RemoveAll(i => i.target.destroyed);
                return;
            }
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            if (obj is Component comp)
            {
                if (comp is Behaviour b)
                {
                    SafeCall(b.OnBecameInactive);
                    if (b is MonoBehaviour mb && mb.awoken) Messages.Call(mb, "OnDestroy", null);
                    behaviours.Remove(b);
                }
                comp.destroyed = true;
                if (comp.gameObject != null) comp.gameObject.components.Remove(comp);
                invokes.RemoveAll(i => i.target.destroyed);
                return;
            }
            obj.destroyed = true;
        }

        static void SafeCall(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        // loads a scene now: the objects of the old scene go, the builder creates the new one's
        public static void LoadScene(int index)
        {
            foreach (GameObject go in LiveObjects())
                if (go.transform.parentField == null && !go.keepOnLoad && !go.isAsset) DestroyNow(go);
            activeScene = index;
            Time.timeSinceLevelLoad = 0f;
            Debug.Log("[engine] scene " + index + " (" + ActiveScene.name + ") loaded");
            if (SceneBuilder != null) SceneBuilder(ActiveScene);
            SceneManager.RaiseLoaded(ActiveScene);
        }
        internal static void RequestScene(int index) { pendingScene = index; }
        internal static AsyncOperation LoadSceneAsync(int index)
        {
            var op = new AsyncOperation();
            op.onDone = () => LoadScene(index);
            operations.Add(op);
            return op;
        }
        internal static int SceneIndex(string name)
        {
            for (int i = 0; i < Scenes.Length; i++) if (Scenes[i] == name) return i;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return -1;
        }

        // runs frames of dt seconds until the given seconds have passed
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0f; t < seconds; t += dt) Frame(dt);
        }

        public static void Frame(float dt = 1f / 30f)
        {
            Time.Advance(dt);
            // FixedUpdate runs exactly once a frame whatever dt is, and only for scripts already
            // started, so a new script gets its first one a frame after Start. Unity instead runs
            // it as many times as fixedDeltaTime fits into the elapsed time, possibly none, and
            // calls Start before a script's first FixedUpdate.
            foreach (Behaviour b in Live()) if (b.started) Messages.Call((MonoBehaviour)b, "FixedUpdate", null);
            if (PhysicsStep != null) SafeCall(PhysicsStep);
            RunTimers();
            RunStarts();
            foreach (Behaviour b in Live()) if (b.started) Messages.Call((MonoBehaviour)b, "Update", null);
            ResumeCoroutines(false);
            foreach (Behaviour b in behaviours.Where(b => !(b is MonoBehaviour) && !b.destroyed && b.isActiveAndEnabled).ToArray()) SafeCall(b.Animate);
            if (Tweens != null) SafeCall(() => Tweens(Time.deltaTime, Time.unscaledDeltaTime));
            foreach (AsyncOperation op in operations.ToArray())
                if (op.Advance()) operations.Remove(op);
            if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; LoadScene(s); }
            foreach (Behaviour b in Live()) if (b.started) Messages.Call((MonoBehaviour)b, "LateUpdate", null);
            // OnGUI is called once a frame and draws nothing here, while Unity calls it at least
            // twice a frame, once for each GUI event such as layout and repaint.
            foreach (Behaviour b in Live()) if (b.started) Messages.Call((MonoBehaviour)b, "OnGUI", null);
            ResumeCoroutines(true);
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
            PlayerPrefs.Flush();
        }

        static IEnumerable<Behaviour> Live()
        {
            return behaviours.Where(b => b is MonoBehaviour && !b.destroyed && b.isActiveAndEnabled).ToArray()
                .Where(b => !b.destroyed && b.isActiveAndEnabled);
        }

        static void RunStarts()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                Behaviour[] fresh = Live().Where(b => !b.started).ToArray();
                if (fresh.Length == 0) return;
                foreach (Behaviour b in fresh)
                {
                    if (b.started || b.destroyed || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    object r = Messages.Invoke((MonoBehaviour)b, "Start", null);
                    if (r is System.Collections.IEnumerator e) ((MonoBehaviour)b).StartCoroutine(e);
                }
            }
        }

        static void RunTimers()
        {
            foreach (var t in timers.Where(t => t.Key <= Time.time).ToArray())
            {
                timers.Remove(t);
                SafeCall(t.Value);
            }
            foreach (InvokeEntry i in invokes.Where(i => i.at <= Time.time).ToArray())
            {
                if (i.repeat > 0f) i.at += i.repeat; else invokes.Remove(i);
                if (!i.target.destroyed) Messages.Call(i.target, i.method, null);
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            var all = behaviours.OfType<MonoBehaviour>().Where(m => !m.destroyed).SelectMany(m => m.coroutines).ToArray();
            foreach (Coroutine co in all)
            {
                if (co.done || co.IsWaitingForEndOfFrame != endOfFrame) continue;
                if (co.lastFrame == Time.frameCount && !endOfFrame) continue;
                if (co.Ready()) co.Step();
            }
        }

        // clears every object, timer and time value: a fresh engine for the next run
        public static void Reset()
        {
            foreach (GameObject go in LiveObjects())
                if (go.transform.parentField == null) SafeCall(() => DestroyNow(go));
            objects.Clear(); behaviours.Clear(); destroyQueue.Clear(); timers.Clear(); invokes.Clear(); operations.Clear();
            Tweens = null;
            pendingScene = -1; activeScene = -1;
            Errors.Clear();
            Time.ResetClock();
            Input.Clear();
            // the same random numbers on every fresh start, so a run can be played again
            Random.InitState(0);
            PlayerPrefs.Flush();
            PlayerPrefs.Reload();
        }
    }
}
