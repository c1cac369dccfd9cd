// Stand-in for UnityEngine.Caching: the asset bundle cache; nothing is cached here.
namespace UnityEngine
{
    public static class Caching
    {
        public static bool IsVersionCached(string url, int version) { return false; }
    }
}
