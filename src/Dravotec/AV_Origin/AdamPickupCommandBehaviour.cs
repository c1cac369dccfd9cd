/*
 * Command that plays a pickup mount animation on the main character at this object's transform.
 * Once gameplay starts, Start builds a latent mount command. That command carries an
 * OnPickupEventCommand, which is given the animator wrapper and _onPickUpCommand. DoExecute starts
 * the mount command, and Update advances it every frame until it stops executing.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class AdamPickupCommandBehaviour : CommandBehaviour
    {
        [SerializeField]
        private CommandBehaviour _onPickUpCommand;

        /// <summary>
        /// Null until gameplay has started, so executing earlier does nothing.
        /// </summary>
        private ILatentCommand _pickupCommand;

        [SerializeField]
        private InteractableAnimationTriggerBehaviour.MountAnimationType _pickupType = InteractableAnimationTriggerBehaviour.MountAnimationType.PickupMid;

        protected override void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent(delegate (GameState gameState)
            {
                _pickupCommand = new MountCharacterAnimationCommand(gameState.MainCharacterMotionSystem.CharacterMotionSystem,
                                                                   gameState.MainCharacterMotionSystem.MountMotionState, (int)_pickupType, new InteractableMountBehaviour.InteractableMount(this.transform, false, 0.0f, 360.0f), new ILatentCommand[]
                                                                       {
                                                                            new OnPickupEventCommand(gameState.MainCharacterMotionSystem.CharacterMotionSystem.AnimatorWrapper, _onPickUpCommand)
                                                                       });
            });

            base.Start();
        }

        protected override void DoExecute()
        {
            // A run that is still executing ignores further executions instead of restarting.
            if (_pickupCommand != null && !_pickupCommand.IsExecuting)
            {
                _pickupCommand.Execute();
            }
        }

        /// <summary>
        /// Latent commands here advance only through this per-frame call; without it a started
        /// pickup would not progress.
        /// </summary>
        private void Update()
        {
            if (_pickupCommand != null && _pickupCommand.IsExecuting)
            {
                _pickupCommand.Update();
            }
        }
    }
}
