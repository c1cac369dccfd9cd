// Stand-in for UnityEngine.Audio.AudioMixerSnapshot: plain; a named snapshot of a mixer.
namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
    }
}
