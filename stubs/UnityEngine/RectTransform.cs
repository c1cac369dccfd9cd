// Stand-in for UnityEngine.RectTransform.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
    }
}
