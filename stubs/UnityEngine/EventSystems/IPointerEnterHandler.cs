// Stand-in for UnityEngine.EventSystems.IPointerEnterHandler: a component that receives a pointer entering its object through ExecuteEvents.
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}
