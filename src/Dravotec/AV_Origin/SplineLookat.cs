/*
 * Rotates this object each frame to face a point moving along a spline at a constant world speed,
 * either looping back to the start or bouncing between the ends, with optional eased timing.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class SplineLookat : MonoBehaviour
    {
        [SerializeField]
        private ISplineBehaviour _splineBehaviour;

        [SerializeField]
        private float _speed;

        [SerializeField]
        private bool _smoothInterpolate;
        [SerializeField]
        private bool _bounce;

        private Transform _transform;
        private float _currentFraction;
        private ISpline _spline;
        private float _length;
        private int _direction = 1;

        private void Start()
        {
            _transform = GetComponent<Transform>();
            _spline = _splineBehaviour.ISpline;
            _length = _spline.Length;
            LookAt(0);
        }

        private void Update()
        {
            // Dividing speed by spline length turns world units per second into a fraction per
            // second: speed 2 over length 10 at deltaTime 0.1 advances 0.02.
            _currentFraction += Time.deltaTime * (_speed / _length) * _direction;

            if (_currentFraction >= 1.0f)
            {
                if (_bounce)
                {
                    _direction = -1;
                    // Reflects the overshoot, so 1.03 becomes 0.97 and the point heads back; the
                    // else branch wraps 1.03 to 0.03 instead.
                    _currentFraction = 2 - _currentFraction;
                }
                else
                {
                    _currentFraction -= 1.0f;
                }
                
            }
            else if (_currentFraction <= 0.0f)
            {
                _direction = 1;
                // Reflects at the start, so -0.02 becomes 0.02 and the point moves forward again.
                _currentFraction = -_currentFraction;
            }

            if (_smoothInterpolate)
            {
                LookAt(SmoothInterpolate.interpolate(_currentFraction));
            }
            else
            {
                LookAt(_currentFraction);
            }           
        }

        private void LookAt(float fraction)
        {
            _transform.LookAt(_spline.InterpolatePosition(fraction), Vector3.up);
        }
    }
}
