/*
 * Holds a shake intensity that ramps linearly up to a maximum while a shake timer runs, and back
 * down to zero once the timer expires. Each ramp takes 0.2 s at the current maximum. OnUpdate has
 * to be called every frame for the timer and the ramp to advance.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ScreenShakeSystem
    {
        private const float _blendInTime = 0.2f;
        private const float _blendOutTime = 0.2f;

        private float _shakeTimeLeft;
        private float _intensity;
        private float _maxIntensity = 1f;

        public float Intensity
        {
            get
            {
                return _intensity;
            }
        }

        /// <summary>
        /// Overlapping calls keep the longer remaining time but take the latest maximum. For
        /// example, with 1 s left, Activate(0.5, 2) keeps 1 s and ramps toward 2.
        /// </summary>
        public void Activate(float shakeTime, float maxIntensity = 1)
        {
            _maxIntensity = maxIntensity;
            _shakeTimeLeft = Mathf.Max(_shakeTimeLeft, shakeTime);
        }

        public void Deactive()
        {
            // Intensity then ramps down over the blend-out time instead of dropping at once.
            _shakeTimeLeft = 0;
        }

        public void OnUpdate()
        {
            if (_shakeTimeLeft > 0)
            {
                _shakeTimeLeft -= Time.deltaTime;
            }

            if (_shakeTimeLeft > 0)
            {
                _intensity = Mathf.Clamp(_intensity + Time.deltaTime * _maxIntensity / _blendInTime, 0f, _maxIntensity);
            }
            else
            {
                _intensity = Mathf.Clamp(_intensity - Time.deltaTime * _maxIntensity / _blendOutTime, 0f, _maxIntensity);
            }
        }
    }
}
