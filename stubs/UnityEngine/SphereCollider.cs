// Stand-in for UnityEngine.SphereCollider.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
    }
}
