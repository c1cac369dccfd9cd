// Stand-in for UnityEngine.HumanBodyBones.
namespace UnityEngine
{
    public enum HumanBodyBones
    {
    }
}
