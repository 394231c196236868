// Stand-in for UnityEngine.Rect (Unity engine value type): an axis-aligned 2D rectangle, only the members the game and the other stand-ins call.
namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        // As in Unity, min is the origin and max is origin + size, even for a negative size.
        public float xMin { get { return x; } }
        public float xMax { get { return x + width; } }
        public float yMin { get { return y; } }
        public float yMax { get { return y + height; } }

        // Min edges inclusive, max edges exclusive, as in Unity.
        public bool Contains(Vector3 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }
    }
}
