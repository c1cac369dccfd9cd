/*
 * Interactable that puts the character into a spline vehicle. At gameplay start it builds one
 * model whose commands run in order: enter the vehicle, optionally place it on a spline, sync
 * animations to the mine-cart mount state, then the configured command behaviours. It is offered
 * only while the character can interact, can enter this vehicle and is in range of the interaction
 * point, the whip has returned, and any extra conditions hold.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class InteractableEnterVehicleBehaviour : InteractableBehaviour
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
        private SplineVehicleBehaviour _vehicleBehaviour;

        [SerializeField]
        private ISplineBehaviour _spline;

        [SerializeField]
        private List<Condition> _conditions;
        [SerializeField]
        private List<CommandBehaviour> _commands;

        [Header("Settings")]
        [SerializeField]
        private float _maxInteractionRadius = 1;

        [Header("Sync Animation")]
        [SerializeField]
        private AVSyncedAnimation[] _syncedAnimations;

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

            interactable.AddInteractionCommand(new EnterVehicleCommand(gameState.VehicleSystem, _vehicleBehaviour.VehicleController, false));

            if(_spline != null)
                interactable.AddInteractionCommand(new SetVehicleSplineCommand(_vehicleBehaviour.VehicleController, _spline.ISpline, 0));

            for (int i = 0; i < _syncedAnimations.Length; i++)
            {
                // Every synced animation starts at time 0 of the mine-cart mount state.
                interactable.AddInteractionCommand(new CommandExecuteCommandOnAnimation(gameState.MainCharacterAnimator, 0, "Base Layer.MineCartSM.MountMineCart", new CommandLatentAdapter(new SyncAnimationCommand(gameState.MainCharacterAnimator, _syncedAnimations[i])), 0, false));
            }

            interactable.AddInteractionConditions(new CanInteractCondition(gameState.MainCharacterMotionSystem));
            interactable.AddInteractionConditions(new CanEnterVehicleCondition(gameState.VehicleSystem, _vehicleBehaviour.VehicleController));
            // The point's position is read once here as a copied Vector3, so moving the transform
            // later does not move the check.
            interactable.AddInteractionConditions(new TransformInRangeCondition(_interactionCharacterPosition.position, _maxInteractionRadius,
                gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform));
            interactable.AddInteractionConditions(new WhipReturnedCondition(gameState.WhipBehaviour.WhipController));

            for (int i = 0; i < _conditions.Count; ++i)
            {
                interactable.AddInteractionConditions(_conditions[i]);
            }

            for (int i = 0; i < _commands.Count; ++i)
            {
                // Wrapped so they run as latent steps after the built-in commands.
                interactable.AddInteractionCommand(new CommandLatentAdapter(_commands[i]));
            }

            // This position is copied too, so the view stays where the transform was at gameplay
            // start.
            InteractableView interactableView = new PositionalHiddenInteractableView(interactable, _interactableTransform.position);

            return new[] { interactableView };
        }


        /// <summary>
        /// Editor aid that draws a line from the interactable to the character spot and the radius
        /// around that spot. It is skipped while either transform is unassigned.
        /// </summary>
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
