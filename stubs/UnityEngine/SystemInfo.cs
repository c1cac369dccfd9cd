// Stand-in for UnityEngine.SystemInfo.
namespace UnityEngine
{
    public static class SystemInfo
    {
    }
}
