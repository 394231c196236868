// Stand-in for UnityEngine.Input (Unity engine): no device here; the keys, touches and mouse are
// what a test or the start sets with Press/Touch, held until Release, down/up for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
        B = 98, C = 99, O = 111, Q = 113, V = 118, W = 119, X = 120,
        Keypad0 = 256, KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Mouse0 = 323
    }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> downAt = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> upAt = new Dictionary<KeyCode, int>();
        static readonly List<Touch> touches = new List<Touch>();
        public static Vector3 mousePosition;

        // a key or mouse button goes down now; it reads as down during the next frame
        public static void Press(KeyCode key) { held.Add(key); downAt[key] = Time.frameCount + 1; }
        public static void Release(KeyCode key) { held.Remove(key); upAt[key] = Time.frameCount + 1; }
        internal static void Clear() { held.Clear(); downAt.Clear(); upAt.Clear(); touches.Clear(); mousePosition = Vector3.zero; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { int f; return downAt.TryGetValue(key, out f) && f == Time.frameCount; }
        public static bool GetKeyUp(KeyCode key) { int f; return upAt.TryGetValue(key, out f) && f == Time.frameCount; }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }
}
