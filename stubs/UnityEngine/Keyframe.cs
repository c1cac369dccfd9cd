// Stand-in for UnityEngine.Keyframe.
namespace UnityEngine
{
    public struct Keyframe
    {
    }
}
