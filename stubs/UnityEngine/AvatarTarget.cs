// Stand-in for UnityEngine.AvatarTarget: the body part that Animator.MatchTarget matches.
namespace UnityEngine
{
    public enum AvatarTarget
    {
        Root = 0,
        RightFoot = 3
    }
}
