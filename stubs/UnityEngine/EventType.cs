// Stand-in for UnityEngine.EventType.
namespace UnityEngine
{
    public enum EventType
    {
    }
}
