// Stand-in for UnityEngine.GUILayoutUtility.
namespace UnityEngine
{
    public static class GUILayoutUtility
    {
    }
}
