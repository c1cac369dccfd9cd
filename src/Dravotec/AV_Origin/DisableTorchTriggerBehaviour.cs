/*
 * Puts out the main character's torch when its trigger is entered and plays an optional sound; the
 * torch reference arrives with the gameplay-started callback.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
public class DisableTorchTriggerBehaviour : TriggeredBehaviour
    {
        [SerializeField]
        private AudioSource _audioSource;

        private ITorch _torch;
        private ITrigger[] _triggers;

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
                _torch = gameState.MainCharacterTorch;
            });
        }

        protected override void OnGameTriggerEnter()
        {
            // Nothing happens before gameplay start or when the torch is already out, so the sound
            // plays only on an actual extinguish.
            if (_torch != null && _torch.IsIgnited)
            {
                _torch.Disable();

                if (_audioSource != null)
                {
                    _audioSource.PlayOneShot(_audioSource.clip);
                }
            }
        }

        protected override void OnGameTriggerExit()
        {
        }
    }
}
