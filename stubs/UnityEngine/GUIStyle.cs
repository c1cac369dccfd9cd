// Stand-in for UnityEngine.GUIStyle.
namespace UnityEngine
{
    public class GUIStyle
    {
    }
}
