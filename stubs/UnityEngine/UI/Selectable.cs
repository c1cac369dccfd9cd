// Stand-in for UnityEngine.UI.Selectable: the base of the UI controls; interactable, and Select makes it the current EventSystem's selection (real).
// A move event selects the nearest active, interactable Selectable in its direction by position, as automatic navigation does.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour, IMoveHandler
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

        /// <summary>
        /// Candidates are scored from transform positions here, and the navigation mode is ignored.
        /// Unity measures from the edge of this control's RectTransform and honours the navigation
        /// mode (None, Explicit).
        /// </summary>
        public virtual void OnMove(AxisEventData eventData)
        {
            Vector3 direction = eventData.moveDir == MoveDirection.Left ? Vector3.left : eventData.moveDir == MoveDirection.Right ? Vector3.right
                : eventData.moveDir == MoveDirection.Up ? Vector3.up : eventData.moveDir == MoveDirection.Down ? Vector3.down : Vector3.zero;
            Selectable best = null;
            float bestScore = 0f;
            foreach (Selectable other in FindObjectsOfType<Selectable>())
            {
                if (other == this || !other.isActiveAndEnabled || !other.interactable) continue;
                Vector3 offset = other.transform.position - transform.position;
                float along = Vector3.Dot(direction, offset);
                if (along <= 0f) continue;
                float score = along / offset.sqrMagnitude;
                if (score > bestScore)
                {
                    bestScore = score;
                    best = other;
                }
            }
            if (best != null) eventData.selectedObject = best.gameObject;
        }
    }
}
