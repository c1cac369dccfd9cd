// Stand-in for UnityEngine.AvatarIKHint.
namespace UnityEngine
{
    public enum AvatarIKHint
    {
    }
}
