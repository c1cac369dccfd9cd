/*
 * Lets the torch and grapple mechanics be switched off through two Inspector flags. Once gameplay
 * starts, it registers blocker callbacks on the player controller that return true while the
 * matching flag is false, and it removes them on destroy.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class GameMechanicsSettings : MonoBehaviour
    {
        private PlayerController _playerController;

        public bool TorchEnabled = true;
        public bool GrappleEnabled = true;

        private void Start()
        {
            // Registration waits for the gameplay-started event because the player controller is
            // read from the started GameState.
            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _playerController = gameState.GameplayBehaviour.playerController;
                _playerController.AddTorchInputBlocker(IsTorchMechanicDisabled);
                _playerController.AddWhipInputBlocker(IsGrappleMechanicDisabled);
            });
        }

        private void OnDestroy()
        {
            if (_playerController != null)
            {
                _playerController.RemoveTorchInputBlocker(IsTorchMechanicDisabled);
                _playerController.RemoveWhipInputBlocker(IsGrappleMechanicDisabled);
            }
        }

        private bool IsTorchMechanicDisabled()
        {
            return !TorchEnabled;
        }

        private bool IsGrappleMechanicDisabled()
        {
            return !GrappleEnabled;
        }
    }
}
