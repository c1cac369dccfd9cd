/*
 * Starts and stops a child particle system with the main character torch, each optionally after a
 * delay; one coroutine slot holds the pending delayed start or stop, and the invert flag swaps
 * which torch event starts the particles.
 */
using UnityEngine;
using System.Collections;

namespace Dravotec.AV_Origin
{
    public class TorchParticleBehaviour : MonoBehaviour
    {
        [Header("Settings")]
        [SerializeField]
        private bool _invert;

        [SerializeField]
        private ChildObjectFinderBehaviour _childObjectFinder;

        [SerializeField]
        private string _objectName;

        [SerializeField]
        private float _startDelay;
        [SerializeField]
        private float _stopDelay;


        private ITorch _torch;
        /// <summary>
        /// The single pending delayed start or stop; the two flags tell which one it is while it
        /// waits.
        /// </summary>
        private Coroutine _delayedCoroutine;
        private bool _isDelayedEnable;
        private bool _isDelayedDisable;
        private ParticleSystem _particleSystem;

        private void Awake()
        {
            var obj = _childObjectFinder.GetObject( _objectName );
            _particleSystem = obj.GetComponent<ParticleSystem>();
            // Stops the system in Awake if it is playing, after the stop delay when positive, so
            // the particles begin off.
            DisableParticles();
        }

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
               _torch = gameState.MainCharacterTorch;

                _torch.OnTurnedOnEvent += this.HandleTorchTurnedOnEvent;
                _torch.OnTurnedOffEvent += this.HandleTorchTurnedOffEvent;
            });
        }

        private void OnDestroy()
        {
            if (_torch != null)
            {
                _torch.OnTurnedOnEvent -= this.HandleTorchTurnedOnEvent;
                _torch.OnTurnedOffEvent -= this.HandleTorchTurnedOffEvent;
            }
        }

        private void EnableParticles()
        {
            // Only acts when the system is not playing; a zero or negative start delay plays at
            // once.
            if (!_particleSystem.isPlaying)
            {
                if (_startDelay > 0.0f)
                {
                    // A waiting delayed stop is cancelled so it cannot stop the particles after
                    // this start.
                    if (_delayedCoroutine != null && !_isDelayedEnable)
                    {
                        StopCoroutine(_delayedCoroutine);
                    }
                    _delayedCoroutine = StartCoroutine(DelayedEnableParticles());
                }
                else
                {
                    _particleSystem.Play();
                }
            }
        }

        private IEnumerator DelayedEnableParticles()
        {
            _isDelayedEnable = true;
            // WaitForSeconds uses scaled time, so a paused game also pauses the delay.
            yield return new WaitForSeconds(_startDelay);
            _particleSystem.Play();
            _isDelayedEnable = false;
        }

        private void DisableParticles()
        {
            // When the system is not playing, a pending delayed start is cancelled, so
            // particles cannot appear after the torch goes out.
            if (_particleSystem.isPlaying)
            {
                if (_stopDelay > 0.0f)
                {
                    // Cancels any other pending coroutine, such as a delayed start, before
                    // scheduling the delayed stop.
                    if (_delayedCoroutine != null && !_isDelayedDisable)
                    {
                        StopCoroutine(_delayedCoroutine);
                    }
                    _delayedCoroutine = StartCoroutine(DelayedDisableParticles());
                }
                else
                {
                    _particleSystem.Stop();
                }
            }
            else if (_delayedCoroutine != null && _isDelayedEnable)
            {
                // The flag is reset here because the stopped coroutine never reaches its own
                // reset.
                StopCoroutine(_delayedCoroutine);
                _isDelayedEnable = false;
            }
        }

        private IEnumerator DelayedDisableParticles()
        {
            // The flag is set before waiting so EnableParticles and DisableParticles can tell what
            // the pending coroutine will do.
            _isDelayedDisable = true;
            yield return new WaitForSeconds(_stopDelay);
            _particleSystem.Stop();
            _isDelayedDisable = false;
        }

        /// <summary>
        /// With invert off, torch on starts the particles and torch off stops them; with it on, the
        /// roles swap.
        /// </summary>
        private void HandleTorchTurnedOnEvent(ITorch torch)
        {
            if (_invert)
            {
                DisableParticles();
            }
            else
            {
                EnableParticles();
            }
        }

        private void HandleTorchTurnedOffEvent(ITorch torch)
        {
            if (_invert)
            {
                EnableParticles();
            }
            else
            {
                DisableParticles();
            }
        }
    }
}
