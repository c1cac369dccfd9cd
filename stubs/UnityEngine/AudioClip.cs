// Stand-in for UnityEngine.AudioClip.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
