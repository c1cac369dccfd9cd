// Stand-in for UnityEngine.Collider: enabled, isTrigger and the world bounds of its shape, which Physics tests.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public bool isTrigger { get; set; }

        public Bounds bounds { get { return WorldBounds(); } }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

        internal Rigidbody AttachedRigidbody() { return GetComponentInParent<Rigidbody>(); }

        internal bool Live() { return !destroyed && enabled && gameObject.activeInHierarchy; }

        // A capsule along the local axis direction (0 X, 1 Y, 2 Z): the radius scales with the larger of the
        // other two axes of lossyScale, the height with its own.
        internal static Bounds CapsuleBounds(Transform t, Vector3 center, float radius, float height, int direction)
        {
            Vector3 s = t.lossyScale;
            float sx = Mathf.Abs(s.x), sy = Mathf.Abs(s.y), sz = Mathf.Abs(s.z);
            Vector3 axis = direction == 0 ? Vector3.right : direction == 2 ? Vector3.forward : Vector3.up;
            float axisScale = direction == 0 ? sx : direction == 2 ? sz : sy;
            float r = radius * (direction == 0 ? Mathf.Max(sy, sz) : direction == 2 ? Mathf.Max(sx, sy) : Mathf.Max(sx, sz));
            float half = Mathf.Max(0f, height * 0.5f * axisScale - r);
            Vector3 c = t.TransformPoint(center);
            Vector3 a = t.rotation * axis * half;
            Bounds b = new Bounds(c, Vector3.zero);
            b.Encapsulate(c + a);
            b.Encapsulate(c - a);
            b.Expand(2f * r);
            return b;
        }
    }
}
