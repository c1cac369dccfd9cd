// Stand-in for UnityEngine.CapsuleCollider: a capsule (center, radius, height, direction) whose bounds follow the transform.
namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }

        public float radius { get; set; } = 0.5f;

        public float height { get; set; } = 2f;

        public int direction { get; set; } = 1;

        internal override Bounds WorldBounds() { return CapsuleBounds(transform, center, radius, height, direction); }
    }
}
