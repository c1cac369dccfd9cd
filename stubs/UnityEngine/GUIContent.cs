// Stand-in for UnityEngine.GUIContent.
namespace UnityEngine
{
    public class GUIContent
    {
    }
}
