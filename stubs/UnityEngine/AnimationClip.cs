// Stand-in for UnityEngine.AnimationClip.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }
}
