/*
 * Each LateUpdate checks whether the main character accepts input, is off the ground and is
 * falling faster than the lethal speed. If all hold, it executes a PlayerDiedCommand marked as a
 * fall death.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Triggers player Die command when falling to quickly
    /// </summary>
    public class FallSpeedDeathBehaviour : MonoBehaviour
    {
        private CharacterMotionSystemBehaviour _motionSystem;
        private DeathBehaviour _deathBehaviour;
        private FadeBehaviour _fadeBehaviour;

        [SerializeField]
        private float _lethalFallVelocity = 15;

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
            {
                _motionSystem = gameState.MainCharacterMotionSystem;
                _deathBehaviour = gameState.GameplayBehaviour.deathBehaviour;
                _fadeBehaviour = gameState.GameplayBehaviour.fadeBehaviour;
            });
        }

        private void LateUpdate()
        {
            // Requiring that the player is not dead and no fade is running stops the command from
            // firing again on later frames of the same fall or during a screen transition.
            if (_deathBehaviour != null && !_deathBehaviour.IsDead && _fadeBehaviour != null && !_fadeBehaviour.Fader.IsFading &&
                _motionSystem.CharacterMotionSystem.AcceptsInput && !_motionSystem.CharacterMotionSystem.IsGrounded)
            {
                // Downward velocity is negative: with the default of 15, a smoothed y velocity of
                // -16 kills, while -14 does not.
                if ((_motionSystem.CharacterMotionSystem.SmoothVelocity.y < -_lethalFallVelocity))
                {
                    ICommand command = new PlayerDiedCommand(this._deathBehaviour, true);
                    command.Execute();
                }
            }
        }
    }
}
