/*
 * Builds one interaction that carries a list of inspector-assigned commands and is gated by checks
 * on the main character, its distance from a marker transform, and the whip. CreateInteractables
 * fills an InteractableModel with those commands and conditions, then wraps it in a view placed at
 * a second transform. Both transforms are passed by reference, so moving them at runtime moves the
 * range check and the view with them. OnDrawGizmos shows the same two points and the range radius
 * in the editor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class InteractableInspectBehaviour : InteractableBehaviour
    {
        #region Inspector Variables

        [SerializeField][Header("Debug")]
        private bool _drawGizmos;

        [Header("Components")]
        [SerializeField]
        private Transform _interactableTransform;
        [SerializeField]
        private Transform _interactionCharacterPosition;

        [SerializeField]
        private List<Condition> _conditions;
        [SerializeField]
        private List<CommandBehaviour> _commandsToExecute;
        /// <summary>
        /// Radius in world units around _interactionCharacterPosition within which the character
        /// controller must stand; the gizmo draws it as a wire sphere.
        /// </summary>
        [Header("Settings")]
        [SerializeField]
        private float _maxInteractionRadius = 1.0f;

        #endregion Inspector Variables


        #region Unity API

        private void Awake()
        {
            for (int i = 0; i < _conditions.Count; ++i) { }

            for (int i = 0; i < _commandsToExecute.Count; ++i) {}
        }


        #region InteractableBehaviour Members
        protected override InteractableController GetInteractableController(GameState gameState)
        {
            return gameState.InteractableController;
        }

        protected override InteractableView[] CreateInteractables(GameState gameState)
        {
            var logic = new InteractableModel();

            // Each CommandBehaviour is wrapped in a CommandLatentAdapter and added in list order;
            // an empty list adds no command.
            for (int i = 0; i < _commandsToExecute.Count; ++i)
            {
                logic.AddInteractionCommand(
                    new CommandLatentAdapter(
                        _commandsToExecute[i]
                    )
                );
            }

            logic.AddInteractionConditions(new CanInteractCondition(gameState.MainCharacterMotionSystem));
            // Passing the Transform rather than its position keeps the range centre live, and the
            // distance is taken to the character controller's transform.
            logic.AddInteractionConditions(new TransformInRangeCondition(_interactionCharacterPosition, _maxInteractionRadius, gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform));
            logic.AddInteractionConditions(new WhipReturnedCondition(gameState.WhipBehaviour.WhipController));
            
            // Inspector conditions are appended after the three built-in ones.
            for (var i = 0; i < _conditions.Count; ++i)
                logic.AddInteractionConditions(_conditions[i]);
            
            InteractableView view = new PositionalHiddenInteractableView(logic, _interactableTransform);
            return new[] { view };
        }
        #endregion InteractableBehaviour Members

        private void OnDrawGizmos()
        {
            if (!_drawGizmos)
                return;

            if (_interactableTransform == null)
                return;

            if (_interactionCharacterPosition == null)
                return;

            Gizmos.color = Color.red;
            Gizmos.DrawLine(_interactableTransform.position, _interactionCharacterPosition.position);
            Gizmos.DrawSphere(_interactableTransform.position, 0.05f);
            Gizmos.DrawSphere(_interactionCharacterPosition.position, 0.05f);
            Gizmos.DrawWireSphere(_interactionCharacterPosition.position, _maxInteractionRadius);
        }

        #endregion Unity API
    }
}
