// Stand-in for UnityEngine.EventSystems.AxisEventData.
namespace UnityEngine.EventSystems
{
    public class AxisEventData : BaseEventData
    {
    }
}
