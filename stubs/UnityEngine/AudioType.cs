// Stand-in for UnityEngine.AudioType.
namespace UnityEngine
{
    public enum AudioType
    {
    }
}
