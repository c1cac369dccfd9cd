// Stand-in for UnityEngine.AudioListener: plain; the global volume keeps what it is given.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;

        internal static void Reset() { volume = 1f; }
    }
}
