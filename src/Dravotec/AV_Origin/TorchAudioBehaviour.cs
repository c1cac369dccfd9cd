/*
 * Plays the torch's sounds: once gameplay starts it listens to the main character torch, playing
 * an ignite clip and starting a loop when lit, and an off clip with the loop stopped when put out.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class TorchAudioBehaviour : MonoBehaviour
    {
        [SerializeField]
        [Header("Audio")]
        private AudioSource _torchOnAudioSource = null;

        [SerializeField]
        private AudioSource _torchOffAudioSource = null;

        [SerializeField]
        private AudioSource _torchOnLoop = null;

        private ITorch _torch;

        private void Awake()
        {
        }

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent( ( gameState ) =>
            {
                _torch = gameState.MainCharacterTorch;
                _torch.OnTurnedOnEvent += HandleTorchTurnedOnEvent;
                _torch.OnTurnedOffEvent += HandleTorchTurnedOffEvent;
            });
        }

        /// <summary>
        /// Unsubscribes only if the gameplay-started callback assigned the torch.
        /// </summary>
        private void OnDestroy()
        {
            if ( _torch != null )
            {
                _torch.OnTurnedOnEvent -= HandleTorchTurnedOnEvent;
                _torch.OnTurnedOffEvent -= HandleTorchTurnedOffEvent;
            }
        }


        private void HandleTorchTurnedOnEvent(ITorch torch)
        {
            // PlayOneShot lets the ignite clip overlap the loop that starts on the same frame.
            _torchOnAudioSource.PlayOneShot(_torchOnAudioSource.clip);
            _torchOnLoop.Play();
        }

        private void HandleTorchTurnedOffEvent(ITorch torch)
        {
            _torchOffAudioSource.PlayOneShot(_torchOffAudioSource.clip);
            _torchOnLoop.Stop();
        }
    }
}
