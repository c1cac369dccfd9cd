// Stand-in for UnityEngine.AudioDataLoadState: the load state of an AudioClip's data.
namespace UnityEngine
{
    public enum AudioDataLoadState
    {
        Unloaded = 0,
        Loading = 1,
        Loaded = 2,
        Failed = 3
    }
}
