// Stand-in for UnityEngine.GUI.
namespace UnityEngine
{
    public static class GUI
    {
    }
}
