// Stand-in for UnityEngine.AnimationCurve.
namespace UnityEngine
{
    public class AnimationCurve
    {
    }
}
