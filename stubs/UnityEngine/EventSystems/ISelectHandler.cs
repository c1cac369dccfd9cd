// Stand-in for UnityEngine.EventSystems.ISelectHandler: a component that receives the selection of its object through ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }
}
