// Stand-in for UnityEngine.AvatarIKHint: an IK hint of a humanoid.
namespace UnityEngine
{
    public enum AvatarIKHint
    {
        RightElbow = 3
    }
}
