// Stand-in for UnityEngine.Rigidbody, Collision and ControllerColliderHit (Unity engine): a
// Rigidbody only marks its colliders as a body for the trigger and collision messages (no
// dynamics); Collision and ControllerColliderHit carry what the game reads from them.
namespace UnityEngine
{
    public class Rigidbody : Component { }

    public class Collision
    {
        readonly Collider other;
        internal Collision(Collider other) { this.other = other; }

        // the other side's Rigidbody object, else its collider's, as in Unity
        public GameObject gameObject
        {
            get
            {
                Rigidbody rb = other.destroyed ? null : other.Body();
                return rb != null ? rb.gameObject : other.gameObject;
            }
        }
    }

    // Unity builds this in CharacterController.Move, which nothing in the game calls
    public class ControllerColliderHit
    {
        readonly Collider hitCollider;
        internal ControllerColliderHit(Collider hit) { hitCollider = hit; }

        public Collider collider { get { return hitCollider; } }
    }
}
