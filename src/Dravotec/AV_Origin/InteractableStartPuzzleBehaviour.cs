/*
 * Offers one interaction whose commands start an assigned puzzle followed by extra inspector
 * commands, and which is gated on that puzzle not being completed. Its range check and view are
 * fixed at the marker positions read when the interactables are created, so moving those
 * transforms afterwards has no effect. The editor gizmo shows the same points and radius.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    public class InteractableStartPuzzleBehaviour : InteractableBehaviour
    {
        #region Inspector Variables

        [Header("Debug")]
        [SerializeField]
        private bool _drawGizmos;

        [Header("Components")]
        [SerializeField]
        private Transform _interactableTransform;
        [SerializeField]
        private Transform _interactionCharacterPosition;
        [SerializeField]
        private PuzzleBehaviour _puzzleToStart;

        [SerializeField]
        private List<Condition> _conditions;
        [SerializeField]
        private List<CommandBehaviour> _startPuzzleCommands;

        [Header("Settings")]
        [SerializeField]
        private float _maxInteractionRadius = 1.0f;

        #endregion Inspector Variables

        #region Unity API

        private void Awake()
        {
        }

        #region InteractableBehaviour Members
        protected override InteractableController GetInteractableController(GameState gameState)
        {
            return gameState.InteractableController;
        }

        protected override InteractableView[] CreateInteractables(GameState gameState)
        {
            var logic = new InteractableModel();

            // The start command is added before the inspector commands, so it comes first in the
            // model's command list.
            logic.AddInteractionCommand(new StartPuzzleCommand(_puzzleToStart.Puzzle, null));
            
            for (int i = 0; i < _startPuzzleCommands.Count; ++i)
            {
                logic.AddInteractionCommand(
                    new CommandLatentAdapter(
                        _startPuzzleCommands[i]
                    )
                );
            }

            logic.AddInteractionConditions(new CanInteractCondition(gameState.MainCharacterMotionSystem));
            // Wrapping the check in NegativeCondition inverts it, so this condition holds only
            // while the puzzle is not completed.
            logic.AddInteractionConditions(new NegativeCondition(new PuzzleCompletedCondition(_puzzleToStart.Puzzle)));
            // The position is copied here, unlike InteractableInspectBehaviour, which passes the
            // Transform; both transforms must be assigned, or reading the position throws.
            logic.AddInteractionConditions(new TransformInRangeCondition(_interactionCharacterPosition.position, _maxInteractionRadius, gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform));
            logic.AddInteractionConditions(new WhipReturnedCondition(gameState.WhipBehaviour.WhipController));
            
            for (var i = 0; i < _conditions.Count; ++i)
                logic.AddInteractionConditions(_conditions[i]);

            // The view is likewise fixed at the transform's position at creation.
            InteractableView view = new PositionalHiddenInteractableView(logic, _interactableTransform.position);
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
