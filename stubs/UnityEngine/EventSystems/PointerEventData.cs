// Stand-in for UnityEngine.EventSystems.PointerEventData: the data of a pointer event (plain).
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public GameObject pointerEnter { get; set; }
    }
}
