/*
 * Offers one interaction that attaches the character to a pushable object through the game's
 * pushable controller. CreateInteractables adds a MountPushableCommand for the assigned mount and
 * pushable. It then adds conditions that the object is pushable, the character can interact, its
 * controller is near the interaction location, and the whip has returned, followed by the
 * inspector conditions. The range centre and the view both follow their transforms.
 */
using UnityEngine;
using System.Collections.Generic;
using Dravotec.Common.Pushables;

namespace Dravotec.AV_Origin
{
    public class InteractableMountPushableBehaviour : InteractableBehaviour
    {
        #region Inspector Variables

        [SerializeField][Header("Debug")]
        private bool _drawGizmos;

        [SerializeField]
        [Header("Components")]
        private Transform _interactableViewTransform;

        [SerializeField]
        private Transform _interactionLocation;

        [SerializeField]
        private PushableBehaviour _pushable;

        [SerializeField]
        private PushableMountBehaviour _mount;

        [SerializeField]
        private List<Condition> _conditions;

        #endregion Inspector Variables

        #region Constants

        /// <summary>
        /// Fixed rather than set in the inspector; the same value sizes the gizmo wire sphere, so
        /// the two stay in step.
        /// </summary>
        private const float _maxInteractionRadius = 0.8f;

        #endregion Constants
              
        #region Unity API

        private void Awake()
        {

        }

        #endregion Unity API

        #region InteractableBehaviour Members

        protected override InteractableController GetInteractableController(GameState gameState)
        {
            return gameState.InteractableController;
        }

        protected override InteractableView[] CreateInteractables(GameState gameState)
        {
            InteractableModel logic = new InteractableModel();
            // Reads PushableMount and Pushable from the assigned behaviours at creation time, so
            // both fields must be assigned before this runs.
            logic.AddInteractionCommand(new MountPushableCommand(gameState.PushableControllerBehaviour.PushableController, _mount.PushableMount, _pushable.Pushable));
            logic.AddInteractionConditions(new IsPushableCondition(_pushable.Pushable));
            logic.AddInteractionConditions(new CanInteractCondition(gameState.MainCharacterMotionSystem));
            // Uses the Transform overload, so the 0.8-unit check is measured from wherever the
            // interaction location is at that time.
            logic.AddInteractionConditions( new TransformInRangeCondition(_interactionLocation, _maxInteractionRadius,gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform));
            logic.AddInteractionConditions(new WhipReturnedCondition(gameState.WhipBehaviour.WhipController));

            for (int i = 0; i < _conditions.Count; ++i)
            {
                logic.AddInteractionConditions(_conditions[i]);
            }

           
            InteractableView view = new PositionalHiddenInteractableView(logic, _interactableViewTransform);
            return new[] { view };
        }
        #endregion InteractableBehaviour Members

        private void OnDrawGizmos()
        {
            if (!_drawGizmos)
                return;

            // Drawing is skipped if either transform is missing, because the line below needs both
            // positions.
            if (_interactableViewTransform == null)
                return;
            if (_interactionLocation == null)
                return;
            
            Gizmos.color = Color.red;
            Gizmos.DrawLine(_interactableViewTransform.position, _interactionLocation.position);
            Gizmos.DrawSphere(_interactableViewTransform.position, 0.05f);
            Gizmos.DrawSphere(_interactionLocation.position, 0.05f);
            Gizmos.DrawWireSphere(_interactionLocation.position, _maxInteractionRadius);
        }
    }
}
