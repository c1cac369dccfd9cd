// Stand-in for UnityEngine.EventSystems.ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
    }
}
