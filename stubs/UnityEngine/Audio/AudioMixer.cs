// Stand-in for UnityEngine.Audio.AudioMixer.
namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
    }
}
