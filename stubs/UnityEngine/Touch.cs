// Stand-in for UnityEngine.Touch.
namespace UnityEngine
{
    public struct Touch
    {
    }
}
