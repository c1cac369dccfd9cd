// Stand-in for UnityEngine.AvatarTarget.
namespace UnityEngine
{
    public enum AvatarTarget
    {
    }
}
