// Stand-in for UnityEngine.AvatarIKGoal: an IK goal of a humanoid.
namespace UnityEngine
{
    public enum AvatarIKGoal
    {
        RightHand = 3
    }
}
