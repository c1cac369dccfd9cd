/*
 * Interactable that lights the character's own torch at this spot. Its commands equip the torch
 * and turn the character toward the interactable transform. They then raise the ignite animator
 * bool and, when the torch state reaches 0.55, light the torch and clear the bool together. It is
 * offered only while the torch is unlit, torches are enabled in the game settings, the character
 * can interact and is in range, the whip has returned, and any extra conditions hold.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class InteractableIgniteTorchBehavior : InteractableBehaviour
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
        private List<Condition> _conditions;

        [Header("Settings")]
        [SerializeField]
        private float _maxInteractionRadius = 1;

        private const float _rotationSpeed = 360.0f;
        /// <summary>
        /// Layer 1 carries the torch states, and the state path below must match a state on it.
        /// </summary>
        private const int _torchAnimatorLayerID = 1;
        private const string _igniteTorchAnimationTriggerName = "Torch_Ignite";
        private const string _ignitingTorchAnimatorStateName = "Torch.Torch_Ignite";
        /// <summary>
        /// Both the ignite and the bool reset are scheduled at this time.
        /// </summary>
        private const float _igniteAnimationIgniteTime = 0.55f;

        private void Awake()
        {
        }


        protected override InteractableController GetInteractableController(GameState gameState)
        {
            return gameState.InteractableController;
        }

        protected override InteractableView[] CreateInteractables(GameState gameState)
        {
            var interactable = new InteractableModel();

            // Equip is queued first, ahead of the rotation and the animation steps.
            interactable.AddInteractionCommand(new EquipEquippableCommand(gameState.MainCharacterTorch));
            interactable.AddInteractionCommand(new BlendRotationCommand(gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform,
               _interactableTransform, _rotationSpeed));
            interactable.AddInteractionCommand(new CommandSetAnimatorBool(gameState.MainCharacterAnimator, _igniteTorchAnimationTriggerName, true));

            interactable.AddInteractionCommand(new CommandExecuteCommandOnAnimation(gameState.MainCharacterAnimator, _torchAnimatorLayerID, 
                _ignitingTorchAnimatorStateName, new IgniteTorchCommand(gameState.MainCharacterTorch), _igniteAnimationIgniteTime, false));
            // Resets at the same 0.55 as the ignite, while the flammable interaction resets at 0.
            interactable.AddInteractionCommand(new CommandExecuteCommandOnAnimation(gameState.MainCharacterAnimator, _torchAnimatorLayerID, _ignitingTorchAnimatorStateName, new CommandSetAnimatorBool(gameState.MainCharacterAnimator, _igniteTorchAnimationTriggerName, false), _igniteAnimationIgniteTime, false));

            // Not available while the torch is already lit.
            interactable.AddInteractionConditions(new NegativeCondition(new TorchOnCondition(gameState.MainCharacterTorch)));
            interactable.AddInteractionConditions(new CanInteractCondition(gameState.MainCharacterMotionSystem));
            interactable.AddInteractionConditions(new TransformInRangeCondition(_interactionCharacterPosition.position, _maxInteractionRadius,
                gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform));
            interactable.AddInteractionConditions(new WhipReturnedCondition(gameState.WhipBehaviour.WhipController));
            // Reads the game mechanics settings, so the whole interaction can be switched off
            // there.
            interactable.AddInteractionConditions(new TorchEnabledCondition(gameState.GameplayBehaviour.gameMechanicsSettings));
            for (int i = 0; i < _conditions.Count; ++i)
            {
                interactable.AddInteractionConditions(_conditions[i]);
            }

            // The view is fixed at the transform's position at gameplay start.
            InteractableView interactableView = new PositionalHiddenInteractableView(interactable, _interactableTransform.position);

            return new[] { interactableView };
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
