/*
 * Blends a transform's position and rotation between two reference transforms, in world or local
 * space, by a fraction that moves toward a settable Target at a rate set by the transition time
 * and a speed multiplier, with optional easing.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class TransformBlender : MonoBehaviour
    {

        [SerializeField]
        private Transform _targetTransform;

        [SerializeField]
        private Transform _startTransform;

        [SerializeField]
        private Transform _endTransform;

        [SerializeField]
        private bool _localSpace;

        [SerializeField]
        private float _transitionTime = 3.0f;

        [SerializeField]
        private bool _smoothInterpolate = true;


        private float _currentFraction;

        public float Target
        {
            get;
            set;
        }

        /// <summary>
        /// Setting this jumps the blend directly; Update then continues toward Target from the new
        /// value.
        /// </summary>
        public float CurrentFraction
        {
            get
            {
                return _currentFraction;
            }
            set
            {
                _currentFraction = value;
            }
        }

        /// <summary>
        /// Defaults to zero, and at zero the fraction does not move toward Target.
        /// </summary>
        public float SpeedMultiplier
        {
            get;
            set;
        }

        private void Awake()
        {
            if (_targetTransform == null)
            {
                _targetTransform = transform;
            }
        }

        private void Update()
        {
            // With a 3 s transition, multiplier 1 and deltaTime 0.1, each frame moves about 0.033,
            // so going from 0 to 1 takes 3 s.
            var deltaFraction = Time.deltaTime / _transitionTime * SpeedMultiplier;
            if (Target > _currentFraction)
            {
                // Min and Max stop the step at Target instead of overshooting, and Clamp01 keeps
                // the fraction in 0..1, so a Target of 1.5 stops it at 1.
                _currentFraction = Mathf.Clamp01( Mathf.Min(_currentFraction + deltaFraction, Target));
            }
            else if (Target < _currentFraction)
            {
                _currentFraction = Mathf.Clamp01( Mathf.Max(_currentFraction - deltaFraction, Target));
            }

            var fraction = _smoothInterpolate ? SmoothInterpolate.interpolate(_currentFraction) : _currentFraction;


            if (_localSpace)
            {
                _targetTransform.localPosition = Vector3.Lerp(_startTransform.localPosition, _endTransform.localPosition, fraction);
                _targetTransform.localRotation = Quaternion.Slerp(_startTransform.localRotation, _endTransform.localRotation, fraction);
            }
            else
            {
                _targetTransform.position = Vector3.Lerp(_startTransform.position, _endTransform.position, fraction);
                _targetTransform.rotation = Quaternion.Slerp(_startTransform.rotation, _endTransform.rotation, fraction);
            }
        }
    }
}
