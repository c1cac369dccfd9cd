/*
 * Mounted interaction that plays one of a fixed set of character animations and fires commands at
 * set points in it. The chosen mount type is handed to the base class as an integer. Through
 * DetermineAnimState it also picks the animator state path and the time at which the triggered
 * commands fire. CreateInteractables queues each base command to run once that state plays.
 * GetMountCommands builds the latent sequence: synced animations at the start of the state, then
 * Execute at the trigger time.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class InteractableAnimationTriggerBehaviour : InteractableMountedAnimationBehaviour
    {
        /// <summary>
        /// The explicit values reach the base class through MountType, so renumbering a member
        /// changes what the base receives.
        /// </summary>
        public enum MountAnimationType
        {
            Lever = 1,
            ButtonPress = 3,
            LightBrazier = 4,
            PickupLow = 5,
            Door = 10,
            PickupMid = 11,
            PickupHigh = 12,
        }

        [Header("AnimationTrigger Settings")]
        [SerializeField]
        private MountAnimationType _mountType;
        [SerializeField]
        private CommandBehaviour[] _triggeredCommands;

        [SerializeField]
        [Header("Sync Animation")]
        private AVSyncedAnimation[] _syncedAnimations;

        /// <summary>
        /// Layer index used for every state lookup below; each state path sits under Base Layer.
        /// </summary>
        private const int _interactAnimatorLayerID = 0;

        protected override int MountType { get { return (int)_mountType; } }

        protected override InteractableController GetInteractableController(GameState gameState)
        {
            return gameState.InteractableController;
        }

        /// <summary>
        /// Maps the mount type to a state path and a trigger time: Door fires at 0.8 and every
        /// other type at 0.3. Any value outside the enum, including 0 in a field that was never
        /// set, throws.
        /// </summary>
        private void DetermineAnimState(out string stateName, out float animTriggerTime)
        {
            switch (_mountType)
            {
                case MountAnimationType.Lever:
                    {
                        animTriggerTime = 0.3f;
                        stateName = "Base Layer.PullLever.PullLever";
                        break;
                    }
                case MountAnimationType.ButtonPress:
                    {
                        animTriggerTime = 0.3f;
                        stateName = "Base Layer.PressButton.PressButton";
                        break;
                    }
                case MountAnimationType.LightBrazier:
                    {
                        animTriggerTime = 0.3f;
                        stateName = "Base Layer.LightBrazier.LightBrazier";
                        break;
                    }
                case MountAnimationType.PickupLow:
                    {
                        animTriggerTime = 0.3f;
                        stateName = "Base Layer.PickUp.PickupLow";
                        break;
                    }
                case MountAnimationType.Door:
                    {
                        animTriggerTime = 0.8f;
                        stateName = "Base Layer.OpenDoorSM.OpenDoor";
                        break;
                    }
                case MountAnimationType.PickupMid:
                    {
                        animTriggerTime = 0.3f;
                        stateName = "Base Layer.PickUp.PickupMedium";
                        break;
                    }
                case MountAnimationType.PickupHigh:
                    {
                        animTriggerTime = 0.3f;
                        stateName = "Base Layer.PickUp.PickupHigh";
                        break;
                    }
                default:
                    {
                        throw new System.InvalidOperationException(string.Format("Unsupported mount type: {0}.", _mountType.ToString()));
                    }
            }
        }

        protected override InteractableView[] CreateInteractables(GameState gameState)
        {
            var interactable = base.CreateInteractables(gameState);

            // DetermineAnimState overwrites both of these locals; it either assigns both outputs
            // or throws.
            var animTriggerTime = 0.9f;
            string mountAnimStateName = string.Empty;
            DetermineAnimState(out mountAnimStateName, out animTriggerTime);

            for (int i = 0; i < _commands.Count; i++)
            {
                // Each base command is queued on the mount model to fire at time 0 of the mount
                // state.
                MountInteractableModel.AddInteractionCommand(new CommandExecuteCommandOnAnimation(gameState.MainCharacterAnimator, _interactAnimatorLayerID, mountAnimStateName, new CommandLatentAdapter(_commands[i]), 0f, false));
            }

            return interactable;
        }

        protected override ILatentCommand[] GetMountCommands(GameState gameState)
        {
            var animTriggerTime = 0.9f;
            string mountAnimStateName = string.Empty;
            DetermineAnimState(out mountAnimStateName, out animTriggerTime);

            System.Collections.Generic.List<ILatentCommand> cmds = new System.Collections.Generic.List<ILatentCommand>();
            for (int i = 0; i < _syncedAnimations.Length; i++)
            {
                // Synced animations start at time 0 so they line up with the character's mount
                // animation.
                cmds.Add(new CommandExecuteCommandOnAnimation(gameState.MainCharacterAnimator, _interactAnimatorLayerID, mountAnimStateName, new CommandLatentAdapter(new SyncAnimationCommand(gameState.MainCharacterAnimator, _syncedAnimations[i])), 0, false));
            }

            // Added last, so Execute fires at the type's trigger time, for example 0.8 into the
            // door-opening state.
            cmds.Add(new CommandExecuteCommandOnAnimation(gameState.MainCharacterAnimator, _interactAnimatorLayerID, mountAnimStateName, new CommandLatentAdapter(new ExecuteActionCommand(Execute)), animTriggerTime, false));

            return cmds.ToArray();
        }

        private void Execute()
        {
            // A null array is tolerated, and then no triggered commands run.
            if (_triggeredCommands != null)
            {
                for (int i = 0; i < _triggeredCommands.Length; ++i)
                {
                    _triggeredCommands[i].Execute();
                }
            }
        }
    }
}
