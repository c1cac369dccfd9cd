// Stand-in for UnityEngine.AudioListener.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
    }
}
