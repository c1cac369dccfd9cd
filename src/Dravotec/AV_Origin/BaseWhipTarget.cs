/*
 * Abstract base for whip-target interactables; it supplies the game state's
 * WhipTargetsInteractableController as the controller that handles them and leaves everything else
 * to subclasses.
 */
namespace Dravotec.AV_Origin
{
    using UnityEngine;

    public abstract class BaseWhipTarget : InteractableBehaviour
    {
        //---------------------------------
        // WhipTarget Public Methods

        protected BaseWhipTarget()
        {
        }

        //---------------------------------
        // Interactable Overriden Methods

        protected override InteractableController GetInteractableController(GameState gameState)
        {
            return gameState.WhipTargetsInteractableController;
        }
    }
}
