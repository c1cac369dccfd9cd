// Stand-in for UnityEngine.EventSystems.AxisEventData: the data of a move event (plain).
namespace UnityEngine.EventSystems
{
    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public MoveDirection moveDir { get; set; } = MoveDirection.None;
    }
}
