// Stand-in for UnityEngine.RaycastHit: what a physics query reports about its nearest hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }

        public Vector3 normal { get; set; }

        public float distance { get; set; }

        public Collider collider { get; internal set; }

        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                Rigidbody body = collider.AttachedRigidbody();
                return body != null ? body.transform : collider.transform;
            }
        }
    }
}
