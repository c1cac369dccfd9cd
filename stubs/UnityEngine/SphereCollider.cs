// Stand-in for UnityEngine.SphereCollider: a sphere at the transform, its radius scaled by the largest axis of lossyScale.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return new Bounds(transform.position, new Vector3(2f * r, 2f * r, 2f * r));
        }
    }
}
