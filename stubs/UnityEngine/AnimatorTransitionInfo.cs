// Stand-in for UnityEngine.AnimatorTransitionInfo: a transition between Animator states; the stand-in makes none.
namespace UnityEngine
{
    public struct AnimatorTransitionInfo
    {
        public int fullPathHash { get; }

        public int nameHash { get; }
    }
}
