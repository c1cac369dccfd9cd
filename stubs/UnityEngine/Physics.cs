// Stand-in for UnityEngine.Physics.
namespace UnityEngine
{
    public static class Physics
    {
    }
}
