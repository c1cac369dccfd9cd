// Stand-in for UnityEngine.Caching.
namespace UnityEngine
{
    public static class Caching
    {
    }
}
