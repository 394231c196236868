// Stand-in for UnityEngine.BoxCollider, SphereCollider, CapsuleCollider and CharacterController
// (Unity engine): the shape values set on them (Unity's defaults), turned into a world-space shape
// from the transform (position and rotation applied to the center, lossyScale to the sizes).
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        Vector3 centerValue = Vector3.zero;
        Vector3 sizeValue = Vector3.one;

        public Vector3 center { get { return centerValue; } set { centerValue = value; } }
        public Vector3 size { get { return sizeValue; } set { sizeValue = value; } }

        // the axis-aligned box around the rotated, scaled box
        internal override Shape GetShape()
        {
            Transform t = transform;
            Vector3 h = Vector3.Scale(Abs(Vector3.Scale(sizeValue, t.lossyScale)), new Vector3(0.5f, 0.5f, 0.5f));
            Quaternion q = t.rotation;
            Vector3 ax = Abs(q * Vector3.right) * h.x, ay = Abs(q * Vector3.up) * h.y, az = Abs(q * Vector3.forward) * h.z;
            return Shape.Box(t.TransformPoint(centerValue), ax + ay + az);
        }
    }

    public class SphereCollider : Collider
    {
        Vector3 centerValue = Vector3.zero;
        float radiusValue = 0.5f;

        public Vector3 center { get { return centerValue; } set { centerValue = value; } }
        public float radius { get { return radiusValue; } set { radiusValue = value; } }

        internal override Shape GetShape()
        {
            Vector3 c = transform.TransformPoint(centerValue);
            return Shape.Capsule(c, c, radiusValue * Max(Abs(transform.lossyScale)));
        }
    }

    public class CapsuleCollider : Collider
    {
        Vector3 centerValue = Vector3.zero;
        float radiusValue = 0.5f;
        float heightValue = 2f;
        int directionValue = 1;

        public Vector3 center { get { return centerValue; } set { centerValue = value; } }
        public float radius { get { return radiusValue; } set { radiusValue = value; } }
        public float height { get { return heightValue; } set { heightValue = value; } }
        public int direction { get { return directionValue; } set { directionValue = value; } }

        internal override Shape GetShape() { return CapsuleShape(this, centerValue, radiusValue, heightValue, directionValue, transform.rotation); }

        // a capsule along a local axis (0 x, 1 y, 2 z): the radius scaled by the larger of the
        // other two scales, the height by the axis' own
        internal static Shape CapsuleShape(Collider c, Vector3 center, float radius, float height, int direction, Quaternion rotation)
        {
            Vector3 s = Abs(c.transform.lossyScale);
            float along = direction == 0 ? s.x : direction == 2 ? s.z : s.y;
            float across = direction == 0 ? System.Math.Max(s.y, s.z) : direction == 2 ? System.Math.Max(s.x, s.y) : System.Math.Max(s.x, s.z);
            float r = radius * across;
            float half = System.Math.Max(height * along * 0.5f - r, 0f);
            Vector3 axis = rotation * (direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up);
            Vector3 p = c.transform.TransformPoint(center);
            return Shape.Capsule(p - axis * half, p + axis * half, r);
        }
    }

    // an upright capsule; it counts as a collider and, for triggers, as a body
    public class CharacterController : Collider
    {
        Vector3 centerValue = Vector3.zero;
        float radiusValue = 0.5f;
        float heightValue = 2f;

        public Vector3 center { get { return centerValue; } set { centerValue = value; } }
        public float radius { get { return radiusValue; } set { radiusValue = value; } }
        public float height { get { return heightValue; } set { heightValue = value; } }
        // Unity sets this from the last Move; nothing in the game calls Move, so it stays false
        public bool isGrounded { get { return false; } }

        internal override Shape GetShape() { return CapsuleCollider.CapsuleShape(this, centerValue, radiusValue, heightValue, 1, Quaternion.identity); }
    }
}
