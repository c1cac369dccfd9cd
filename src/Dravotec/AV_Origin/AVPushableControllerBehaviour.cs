/*
 * Extends the shared pushable controller with player-side rules. When gameplay starts it caches
 * the player controller and torch, and registers one blocker that suppresses whip, puzzle,
 * motion-controller and torch input while a pushable is mounted. Mounting also stows the torch
 * instantly, and the base per-frame update runs only while player input is unblocked. OnDestroy
 * removes the same blocker and the event subscription.
 */
using Dravotec.Common.Pushables;
namespace Dravotec.AV_Origin {
    public class AVPushableControllerBehaviour : PushableControllerBehaviour {
        private PlayerController _playerController;
        private ITorch _torch;


        public AVPushableControllerBehaviour () {
        }


        private void Start () {
            GameBehaviour.SubscribeGameplayStartedEvent ((GameState gameState) => {
                _playerController = gameState.GameplayBehaviour.playerController;
                _torch = gameState.MainCharacterTorch;

                // The same method is passed four times; the removals in OnDestroy work because
                // delegates built from the same method and instance compare equal.
                _playerController.AddWhipInputBlocker (IsPushableMountedInputBlocked);
                _playerController.AddPuzzleInputBlocker (IsPushableMountedInputBlocked);
                _playerController.AddMotionControllerInputBlocker (IsPushableMountedInputBlocked);
                _playerController.AddTorchInputBlocker (IsPushableMountedInputBlocked);
            });

            PushableController.OnMountedEvent += HandleMountedEvent;
        }

        private void OnDestroy () {
            if (_playerController != null) {
                _playerController.RemoveWhipInputBlocker (IsPushableMountedInputBlocked);
                _playerController.RemovePuzzleInputBlocker (IsPushableMountedInputBlocked);
                _playerController.RemoveMotionControllerInputBlocker (IsPushableMountedInputBlocked);
                _playerController.RemoveTorchInputBlocker (IsPushableMountedInputBlocked);
            }
            PushableController.OnMountedEvent -= HandleMountedEvent;
        }

        protected override void Update () {
            // Skipped until gameplay has started, because the player controller is only set by the
            // gameplay-started callback.
            if (_playerController != null && !_playerController.IsPlayerInputBlocked) {
                base.Update ();
            }
        }

        private bool IsPushableMountedInputBlocked () {
            return PushableController.IsMounted;
        }

        private void HandleMountedEvent (IPushableController controller) {
            if (_torch != null) {
                _torch.StoreInstant();
            }
        }
    }
}
