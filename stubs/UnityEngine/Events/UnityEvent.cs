// Stand-in for UnityEngine.Events.UnityEvent.
namespace UnityEngine.Events
{
    public class UnityEvent
    {
    }
}
