/*
 * Base for components that register interactables with a controller once gameplay starts. Start
 * subscribes at the interactables priority. The callback asks the subclass for the controller and
 * the views, then adds each view, and OnDestroy removes those same views. Subclasses that override
 * Start or OnDestroy must call the base.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public abstract class InteractableBehaviour : MonoBehaviour
    {
        protected virtual void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
                _interactableController = GetInteractableController(gameState);
                _interactableViews = CreateInteractables(gameState);
                // Either override may return null, and then nothing is registered.
                if (_interactableController != null && _interactableViews != null)
                {
                    for (int i = 0; i < _interactableViews.Length; ++i)
                    {
                        _interactableController.AddInteractable(_interactableViews[i]);
                    }
                }
            }, GameStartPriorities.interactablesPriority);
        }

        protected virtual void OnDestroy()
        {
            if (_interactableController != null && _interactableViews != null)
            {
                for (int i = 0; i < _interactableViews.Length; ++i)
                {
                    _interactableController.RemoveInteractable(_interactableViews[i]);
                }
            }
            // Cleared so a second call removes nothing.
            _interactableViews = null;
        }

        protected abstract InteractableController GetInteractableController(GameState gameState);
        protected abstract InteractableView[] CreateInteractables(GameState gameState);

        protected InteractableView[] _interactableViews;
        private InteractableController _interactableController;
    }
}
