// Stand-in for UnityEngine.RectOffset.
namespace UnityEngine
{
    public class RectOffset
    {
    }
}
