// Stand-in for UnityEngine.Event.
namespace UnityEngine
{
    public class Event
    {
    }
}
