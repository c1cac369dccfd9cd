// Stand-in for UnityEngine.MatchTargetWeightMask.
namespace UnityEngine
{
    public struct MatchTargetWeightMask
    {
    }
}
