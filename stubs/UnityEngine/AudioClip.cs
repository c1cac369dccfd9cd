// Stand-in for UnityEngine.AudioClip: a named sound of a given length in seconds, made by the host; always loaded.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        readonly float clipLength;

        internal AudioClip(string name, float length)
        {
            this.name = name;
            clipLength = length;
        }

        public float length { get { return clipLength; } }

        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
    }
}
