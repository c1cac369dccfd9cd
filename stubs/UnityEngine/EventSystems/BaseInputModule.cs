// Stand-in for UnityEngine.EventSystems.BaseInputModule: the base of an input module; its EventSystem calls Process each frame.
namespace UnityEngine.EventSystems
{
    [RequireComponent(typeof(EventSystem))]
    public abstract class BaseInputModule : MonoBehaviour
    {
        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }

        protected virtual void Awake()
        {
        }

        public abstract void Process();

        public virtual bool IsPointerOverGameObject(int pointerId) { return false; }

        protected virtual BaseEventData GetBaseEventData() { return new BaseEventData(eventSystem); }
    }
}
