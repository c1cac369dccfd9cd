// Stand-in for UnityEngine.EventSystems.IMoveHandler: a component that receives a move event through ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public interface IMoveHandler
    {
        void OnMove(AxisEventData eventData);
    }
}
