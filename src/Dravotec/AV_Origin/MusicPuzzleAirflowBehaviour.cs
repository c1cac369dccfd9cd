/*
 * Plays one of three audio sources and runs a group of particle systems for a fixed two seconds.
 * Awake collects every ParticleSystem under _airRoot and stops them. Each public activation call
 * plays its own source and restarts the particles with a full timer, and Update stops them once
 * the timer runs out.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Behaviour of an air spout for the music puzzle
    /// </summary>
    public class MusicPuzzleAirflowBehaviour : MonoBehaviour
    {
        #region Constants

        private const float _activeTime = 2.0f;

        #endregion // Constants

        #region Components/Settings

        [SerializeField]
        private GameObject _airRoot = null;

        [SerializeField]
        [Header("Audio")]
        private AudioSource _emptyAudioSource = null;

        [SerializeField]
        private AudioSource _correctAudioSource = null;

        [SerializeField]
        private AudioSource _incorrectAudioSource = null;

        #endregion // Components/Settings

        #region Runtime

        private ParticleSystem[] _particleSystems;

        /// <summary>
        /// Counts down only while positive; activating again before it expires resets it to the
        /// full two seconds instead of adding to it.
        /// </summary>
        private float _remainingActiveTime;

        #endregion // Runtime

        #region Behaviour

        private void Awake()
        {
            // The particle list is gathered once here, so later changes under _airRoot are not
            // picked up.
            _particleSystems = _airRoot.GetComponentsInChildren<ParticleSystem>();
            SetAirActive(false);
        }

        private void Update()
        {
            if (_remainingActiveTime > 0.0f)
            {
                _remainingActiveTime -= Time.deltaTime;
                if (_remainingActiveTime <= 0.0f)
                {
                    SetAirActive(false);
                }
            }
        }

        private void Activate()
        {
            SetAirActive(true);
            _remainingActiveTime = _activeTime;
        }

        private void SetAirActive(bool active)
        {
            for (int i = 0; i < _particleSystems.Length; i++)
            {
                if (active)
                {
                    _particleSystems[i].Play();
                }
                else
                {
                    _particleSystems[i].Stop();
                }
            }
        }
        #endregion // Behaviour

        #region Public

        public void ActivateEmpty()
        {
            _emptyAudioSource.Play();
            Activate();
        }

        public void ActivateCorrect()
        {
            _correctAudioSource.Play();
            Activate();
        }

        public void ActivateIncorrect()
        {
            _incorrectAudioSource.Play();
            Activate();
        }
        #endregion // Public
    }
}
