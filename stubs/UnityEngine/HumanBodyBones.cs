// Stand-in for UnityEngine.HumanBodyBones: a bone of a humanoid.
namespace UnityEngine
{
    public enum HumanBodyBones
    {
        RightHand = 18
    }
}
