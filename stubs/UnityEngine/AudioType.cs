// Stand-in for UnityEngine.AudioType: the format of audio data to load.
namespace UnityEngine
{
    public enum AudioType
    {
        WAV = 20
    }
}
