// Stand-in for UnityEngine.Screen.
namespace UnityEngine
{
    public static class Screen
    {
    }
}
