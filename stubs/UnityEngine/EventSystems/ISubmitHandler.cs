// Stand-in for UnityEngine.EventSystems.ISubmitHandler: a component that receives a submit event through ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public interface ISubmitHandler
    {
        void OnSubmit(BaseEventData eventData);
    }
}
