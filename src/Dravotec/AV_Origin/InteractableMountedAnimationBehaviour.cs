/*
 * Turns the mount base into an animated mount. After the base builds the model and view, it adds
 * one MountCharacterAnimationCommand that takes the subclass's MountType, the current MountData
 * and the subclass's nested commands.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public abstract class InteractableMountedAnimationBehaviour : InteractableMountBehaviour
    {
        #region Properties
        protected abstract int MountType { get; }
        #endregion Properties

        #region Methods
        protected abstract ILatentCommand[] GetMountCommands(GameState gameState);
        #endregion Methods

        protected override InteractableView[] CreateInteractables(GameState gameState)
        {
            // Must run first, because it creates MountInteractableModel.
            InteractableView[] views = base.CreateInteractables(gameState);
            MountInteractableModel.AddInteractionCommand(new MountCharacterAnimationCommand(gameState.MainCharacterMotionSystem.CharacterMotionSystem, gameState.MainCharacterMotionSystem.MountMotionState, MountType, MountData, GetMountCommands(gameState)));

            return views;
        }
    }
}
