// Stand-in for Unity's immediate-mode drawing (Unity engine): Gizmos, GUI, GUISkin, GUIStyle.
// Nothing is drawn (the loop calls OnGUI once a frame, no OnDrawGizmos); they hold the values set
// on them.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static void Label(Rect position, string text) { }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
    }

    public sealed class GUIStyle
    {
        public int fontSize;
    }
}
