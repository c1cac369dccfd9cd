// Stand-in for UnityEngine.Audio.AudioMixerGroup: plain; a named group of a mixer, the output of an AudioSource.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
