// Stand-in for UnityEngine.EventSystems.BaseEventData: the data of an event, tied to its event system; selectedObject is that system's selection.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            this.eventSystem = eventSystem;
        }

        public GameObject selectedObject
        {
            get { return eventSystem.currentSelectedGameObject; }
            set { eventSystem.SetSelectedGameObject(value, this); }
        }
    }
}
