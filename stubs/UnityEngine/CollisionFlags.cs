// Stand-in for UnityEngine.CollisionFlags.
namespace UnityEngine
{
    public enum CollisionFlags
    {
    }
}
