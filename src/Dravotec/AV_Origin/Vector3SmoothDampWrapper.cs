/*
 * Keeps a Vector3 Value that moves toward Target through Vector3.SmoothDamp, one step per OnUpdate
 * call, with the velocity carried from one call to the next.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Wrapper around SmoothDamp.
    /// </summary>
    public class Vector3SmoothDampWrapper
    {
        private float _smoothTime;
        private Vector3 _velocity;

        public Vector3SmoothDampWrapper(float smoothTime)
        {
            _smoothTime = smoothTime;
        }

        #region Public calculated properties

        public Vector3 Value { get; private set; }

        public Vector3 Target { get; private set; }

        #endregion

        public void SetSmoothTime(float smoothTime)
        {
            _smoothTime = smoothTime;
        }

        public void SetValue(Vector3 value)
        {
            // Clearing the velocity makes the next steps start from rest instead of keeping the
            // old motion.
            _velocity = Vector3.zero;
            Value = value;
        }

        public void SetTarget(Vector3 target)
        {
            Target = target;
        }

        public void OnUpdate()
        {
            // With zero frame time, such as while paused, no step is taken.
            if (Time.deltaTime == 0)
            {
                return;
            }

            Value = Vector3.SmoothDamp(Value, Target, ref _velocity, _smoothTime);
        }
    }
}
