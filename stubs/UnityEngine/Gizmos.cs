// Stand-in for UnityEngine.Gizmos.
namespace UnityEngine
{
    public static class Gizmos
    {
    }
}
