// Stand-in for UnityEngine.GUILayoutOption.
namespace UnityEngine
{
    public class GUILayoutOption
    {
    }
}
