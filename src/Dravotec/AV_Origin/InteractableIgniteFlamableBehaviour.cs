/*
 * Interactions for setting an IgnitableBehaviour alight with the character's torch. At gameplay
 * start it builds an ignite interactable and, unless turned off, a second one that runs the game's
 * default need-fire command. AddConditions gives both the same base checks and splits them on the
 * torch: the ignite path needs the torch equipped and lit, and the need-fire path needs it unlit.
 * So at most one of the two is available at a time. Both views sit at the interactable transform's
 * position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class InteractableIgniteFlamableBehaviour : InteractableBehaviour
    {
        [Header("Debug")]
        [SerializeField]
        private bool _drawGizmos;

        [Header("Components")]
        [SerializeField]
        private Transform _interactableTransform;
        [SerializeField]
        private Transform _interactionCharacterPosition;
        [SerializeField]
        private IgnitableBehaviour _ignitableBehaviour;

        [SerializeField]
        private List<Condition> _conditions;

        [Header("Settings")]
        [SerializeField]
        private float _maxInteractionRadius = 1;

        [SerializeField]
        private bool _needFireInteractable = true;

        /// <summary>
        /// Passed to the rotation command that turns the character toward the interactable
        /// transform.
        /// </summary>
        private const float _rotationSpeed = 360.0f;
        /// <summary>
        /// The torch states live on animator layer 1, named by the state path below.
        /// </summary>
        private const int _torchAnimatorLayerID = 1;
        private const string _igniteObjectAnimationTriggerName = "Torch_Ignite_Object";
        private const string _torchIgniteObjectAnimatorStateName = "Torch.Torch_Ignite_Object";
        private const float _igniteAnimationIgniteTime = 0.9f;

        private void Awake()
        {
        }

        protected override InteractableController GetInteractableController(GameState gameState)
        {
            return gameState.InteractableController;
        }

        protected override InteractableView[] CreateInteractables(GameState gameState)
        {
            if (_needFireInteractable)
            {
                return new InteractableView[]
                {
                    CreateIgniteInteractable(gameState),
                    CreateNeedFireInteractable(gameState)
                };
            }
            return new InteractableView[]
                {
                    CreateIgniteInteractable(gameState),
                };
        }

        private InteractableView CreateIgniteInteractable(GameState gameState)
        {
            var interactable = new InteractableModel();

            // Commands run in this order: face the target, raise the animator bool, ignite at the
            // ignite time, then clear the bool.
            interactable.AddInteractionCommand(new BlendRotationCommand(gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform,
               _interactableTransform, _rotationSpeed));
            interactable.AddInteractionCommand(new CommandSetAnimatorBool(gameState.MainCharacterAnimator, _igniteObjectAnimationTriggerName, true));

            // Fires the ignite when the torch state reaches 0.9.
            interactable.AddInteractionCommand(new CommandExecuteCommandOnAnimation(gameState.MainCharacterAnimator, _torchAnimatorLayerID,
                _torchIgniteObjectAnimatorStateName, new IgniteIgnitableCommand(_ignitableBehaviour.Ignitable), _igniteAnimationIgniteTime, false));
            // Resets the bool as soon as the state plays, at time 0.
            interactable.AddInteractionCommand(new CommandExecuteCommandOnAnimation(gameState.MainCharacterAnimator, _torchAnimatorLayerID, _torchIgniteObjectAnimatorStateName, new CommandSetAnimatorBool(gameState.MainCharacterAnimator, _igniteObjectAnimationTriggerName, false), 0.0f, false));

            AddConditions(gameState, interactable, false);

            return new PositionalHiddenInteractableView(interactable, _interactableTransform.position);
        }

        private InteractableView CreateNeedFireInteractable(GameState gameState)
        {
            var interactable = new InteractableModel();

            // Runs the shared default need-fire command rather than any local command.
            interactable.AddInteractionCommand(new CommandLatentAdapter(gameState.GameplayBehaviour.defaultNeedFireCommand));

            AddConditions(gameState, interactable, true);

            return new PositionalHiddenInteractableView(interactable, _interactableTransform.position);
        }

        private void AddConditions(GameState gameState, InteractableModel interactable, bool negativeTorch)
        {

            // Added first for both interactables; it gates on the ignitable's own state.
            interactable.AddInteractionConditions(new IgnitableCondition(_ignitableBehaviour.Ignitable));
            ICondition negativeCondition = new TorchOnCondition(gameState.MainCharacterTorch);
            // The same TorchOnCondition instance is either used directly or inverted, so the two
            // interactables test opposite results of one check.
            if (negativeTorch)
            {
                interactable.AddInteractionConditions(new NegativeCondition(negativeCondition));
            }
            else
            {
                // The ignite path also requires the torch to be equipped.
                interactable.AddInteractionConditions(new EquippedCondition(gameState.MainCharacterTorch));
                interactable.AddInteractionConditions(negativeCondition);
            }
            interactable.AddInteractionConditions(new CanInteractCondition(gameState.MainCharacterMotionSystem));
            interactable.AddInteractionConditions(new TransformInRangeCondition(_interactionCharacterPosition.position, _maxInteractionRadius,
                gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform));
            interactable.AddInteractionConditions(new WhipReturnedCondition(gameState.WhipBehaviour.WhipController));
            // Extra conditions from the inspector apply to both interactables.
            for(int i = 0; i < _conditions.Count; ++i)
            {
                interactable.AddInteractionConditions(_conditions[i]);
            }
        }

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
    }
}
