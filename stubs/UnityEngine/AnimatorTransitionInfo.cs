// Stand-in for UnityEngine.AnimatorTransitionInfo.
namespace UnityEngine
{
    public struct AnimatorTransitionInfo
    {
    }
}
