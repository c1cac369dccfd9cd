/*
 * Animates eyelid bones to blink at random intervals and holds them shut while a condition passes.
 * LateUpdate runs a small state machine: between blinks a 3 to 6 second timer counts down, and
 * then a closing phase and an opening phase each take 0.1 s. The resulting open fraction goes to
 * every lid, which slerps from its closed rotation to the rotation it had at Awake. When the
 * eyes-closed condition stops passing, the lids go straight into the opening phase.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class RandomEyeBlinkBehaviour : MonoBehaviour
    {
        /// <summary>
        /// One lid bone, found by name under the character. A name that matches nothing leaves the
        /// lid unchanged by every later call.
        /// </summary>
        [Serializable]
        private class EyeLid
        {
            public string _eyeLidName;

            public Vector3 _closedRotation = Vector3.zero;

            private Transform _transform;

            private Quaternion _defaultRotation;

            private Quaternion _closedQuaternion;

            public void Initialize(GameObject root)
            {
                _transform = root.transform.FindChildRecursive(_eyeLidName);
                // The pose the lid has at Initialize becomes its fully open rotation.
                _defaultRotation = _transform != null ? Quaternion.Euler(_transform.localEulerAngles) : Quaternion.identity;
                _closedQuaternion = Quaternion.Euler(_closedRotation);
            }

            public void SetBlinkFraction(float fraction)
            {
                if (_transform != null)
                {
                    // Fraction 0 gives the closed rotation, 1 gives the default one, and 0.5 gives
                    // halfway between them.
                    _transform.localRotation = Quaternion.Slerp(_closedQuaternion, _defaultRotation, fraction);
                }
            }
        }

        [SerializeField]
        private EyeLid[] _eyeLids;

        [SerializeField]
        private Condition _eyesClosedCondition;

        private float _nextBlinkTimeLeft;
        private bool _isClosing;
        private bool _isOpening;
        private float _blinkProgress;

        private const float _lidDnBlinkRotation = -15f;
        private const float _lidUpBlinkRotation = 30f;

        private const float _minBlinkTime = 3;
        private const float _maxBlinkTime = 6;
        private const float _blinkTransitionTime = 0.1f;

        private bool _wasEyesClosed;

        private void Awake()
        {
            for (int i = 0; i < _eyeLids.Length; ++i)
            {
                if (_eyeLids[i] != null)
                {
                    _eyeLids[i].Initialize(gameObject);
                }
            }

            _nextBlinkTimeLeft = UnityEngine.Random.Range(_minBlinkTime, _maxBlinkTime);
        }

        private void LateUpdate()
        {
            if (_eyesClosedCondition != null)
            {
                if (_eyesClosedCondition.Passes)
                {
                    // While the condition passes, the lids are held fully closed every frame, and
                    // the early return freezes the blink timer.
                    UpdateBlink(0);
                    _wasEyesClosed = true;
                    return;
                }
                else if (_wasEyesClosed)
                {
                    // When the condition stops passing, the lids skip the closing phase and reopen
                    // from progress 0, taking 0.1 s.
                    _isClosing = false;
                    _isOpening = true;
                    _blinkProgress = 0;
                    _wasEyesClosed = false;
                }
            }

            // The timer counts down only between blinks, so each interval is measured from the end
            // of the previous blink.
            if (!_isClosing && !_isOpening)
            {
                _nextBlinkTimeLeft -= Time.deltaTime;
            }

            if (_nextBlinkTimeLeft <= 0)
            {
                _nextBlinkTimeLeft = UnityEngine.Random.Range(_minBlinkTime, _maxBlinkTime);
                _isClosing = true;
                _isOpening = false;
                _blinkProgress = 0;
            }

            if (_isClosing)
            {
                // Progress rises by frame time divided by 0.1 s, about 0.167 per frame at 60 fps,
                // so each phase lasts around six frames. While closing, the open fraction goes
                // from 1 to 0.
                _blinkProgress += Time.deltaTime / _blinkTransitionTime;

                UpdateBlink(Mathf.Clamp01(1 - _blinkProgress));
                if (_blinkProgress >= 1)
                {
                    _isClosing = false;
                    _isOpening = true;
                    _blinkProgress = 0;
                }
            }
            else if (_isOpening)
            {
                _blinkProgress += Time.deltaTime / _blinkTransitionTime;

                // While opening, the fraction goes from 0 back up to 1, and then the idle branch
                // keeps the lids at 1.
                UpdateBlink(Mathf.Clamp01(_blinkProgress));
                if (_blinkProgress >= 1)
                {
                    _isClosing = false;
                    _isOpening = false;
                    _blinkProgress = 0;
                }
            }
            else
            {
                UpdateBlink(1);
            }
        }

        /// <summary>
        /// openFraction 0 means fully closed and 1 fully open.
        /// </summary>
        private void UpdateBlink(float openFraction)
        {
            for (int i = 0; i < _eyeLids.Length; ++i)
            {
                _eyeLids[i].SetBlinkFraction(openFraction);
            }
        }
    }
}
