// Stand-in for UnityEngine.StackTraceUtility.
namespace UnityEngine
{
    public static class StackTraceUtility
    {
    }
}
