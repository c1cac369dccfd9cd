// Stand-in for UnityEngine.CharacterController: a capsule along Y. Move translates the transform by the motion; a move
// down stops on the top of a solid collider it would pass through, and nothing else collides; it is grounded when the
// bottom of its bounds ends touching or inside a solid collider below.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        public Vector3 center { get; set; }

        public float skinWidth { get; set; } = 0.08f;

        public float stepOffset { get; set; } = 0.3f;

        public Vector3 velocity { get; private set; }

        public bool isGrounded { get; private set; }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!Live()) return CollisionFlags.None;
            float bottom = bounds.min.y;
            transform.position += motion;
            if (motion.y < 0f) transform.position += Vector3.up * Physics.Landing(this, bottom);
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            isGrounded = Physics.Grounded(this);
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }

        internal override Bounds WorldBounds() { return CapsuleBounds(transform, center, radius, height, 1); }
    }
}
