// Stand-in for UnityEngine.UI.Selectable: the base of the UI controls; interactable, and Select makes it the current EventSystem's selection (real).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        bool isInteractable = true;

        public bool interactable
        {
            get { return isInteractable; }
            set
            {
                if (isInteractable == value) return;
                isInteractable = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
            }
        }

        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting) return;
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }
}
