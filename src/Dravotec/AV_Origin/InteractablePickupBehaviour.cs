/*
 * Concrete animated mount for picking something up. The inspector chooses a low, mid or high
 * pickup animation, which MountType maps to a motion-system mount type. Each inspector command is
 * wrapped in an OnPickupEventCommand together with the character's animator wrapper.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class InteractablePickupBehaviour : InteractableMountedAnimationBehaviour
    {
        #region Enumerations
        public enum EPickupAnimationType
        {
            Low,
            Mid,
            High
        }
        #endregion Enumerations

        #region Inspector Variables

        [Header("Pickup")]
        [SerializeField]
        private EPickupAnimationType _pickupAnimation = EPickupAnimationType.Low;

        #endregion Inspector Variables



        #region Properties
        protected override int MountType
        {
            get
            {
                switch (_pickupAnimation)
                {
                    case EPickupAnimationType.Low:
                        return MotionSystemConfig.MOUNT_TYPE_PICKUP_LOW;
                    case EPickupAnimationType.Mid:
                        return MotionSystemConfig.MOUNT_TYPE_PICKUP_MID;
                    case EPickupAnimationType.High:
                        return MotionSystemConfig.MOUNT_TYPE_PICKUP_HIGH;
                    default:
                        // Reached only for values outside the three named members, such as an
                        // integer cast into the enum.
                        throw new System.InvalidOperationException("Unsupported pickup animation type.");
                }
            }
        }
        #endregion Properties

        protected override InteractableController GetInteractableController(GameState gameState)
        {
            return gameState.InteractableController;
        }

        protected override ILatentCommand[] GetMountCommands(GameState gameState)
        {
            // One wrapped command per inspector command, in list order; an empty list yields an
            // empty array.
            ILatentCommand[] commands = new ILatentCommand[_commands.Count];

            for (int i = 0; i < _commands.Count; ++i)
                commands[i] = new OnPickupEventCommand(gameState.MainCharacterMotionSystem.CharacterMotionSystem.AnimatorWrapper, _commands[i]);

            return commands;
        }
    }
}
