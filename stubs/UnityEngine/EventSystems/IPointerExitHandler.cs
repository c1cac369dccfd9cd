// Stand-in for UnityEngine.EventSystems.IPointerExitHandler: a component that receives a pointer leaving its object through ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
