// Stand-in for UnityEngine.GUIUtility.
namespace UnityEngine
{
    public static class GUIUtility
    {
    }
}
