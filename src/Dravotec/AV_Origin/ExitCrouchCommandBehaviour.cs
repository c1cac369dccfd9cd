/*
 * Mirrors EnterCrouchCommandBehaviour by queuing deactivation of the main character's crouch
 * motion state. It uses the motion system captured at gameplay start; before that callback the
 * command has no effect.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ExitCrouchCommandBehaviour : CommandBehaviour
    {
        private CharacterMotionSystemBehaviour _motionSystem;

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _motionSystem = gameState.MainCharacterMotionSystem;
            });
        }

        protected override void DoExecute()
        {
            if (_motionSystem != null)
            {
                _motionSystem.CrouchMotionState.QueueDeactivate();
            }
        }
    }
}
