/*
 * Fades a Light in and out by scaling its intensity and bounce intensity with a factor from 0 to
 * 1. SetOn and SetOff jump straight to an end value. BlendOn and BlendOff set a direction that
 * Update follows each frame. SetLightFactor applies the clamped factor and turns the light off at
 * 0.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    [RequireComponent(typeof(Light))]
    public class LightBlender : MonoBehaviour
    {
        [SerializeField]
        private float _blendOnDuration = 1;
        [SerializeField]
        private float _blendOffDuration = 1;

        /// <summary>
        /// Starts at 1, so the first blend off runs from full strength.
        /// </summary>
        private float _currentFactor = 1;

        private Light _light;

        public Light Light
        {
            get 
            {
                // The first access records the light's authored intensities as the full-strength
                // values, and all later scaling is relative to them.
                if (_light == null)
                {
                    _light = GetComponent<Light>();
                    _intensity = _light.intensity;
                    _bounce = _light.bounceIntensity;
                }
                return _light; 
            }
        }

        private float _intensity;
        private float _bounce;

        private bool _isBlendingOn;
        private bool _isBlendingOff;

        private void Awake()
        {
           
        }

        public void SetOn()
        {
            SetLightFactor(1.0f);
        }
        
        public void SetOff()
        {
            SetLightFactor(0.0f);
        }

        public void BlendOn()
        {
            _isBlendingOn = true;
            _isBlendingOff = false;
        }

        public void BlendOff()
        {
            _isBlendingOn = false;
            _isBlendingOff = true;
        }

        private void Update()
        {
            if (_isBlendingOff)
            {
                // Each frame the factor moves by deltaTime divided by the duration, starting from
                // its current value. From 0.5 with a duration of 1 second, the fade ends after
                // about 0.5 seconds.
                SetLightFactor(_currentFactor - (Time.deltaTime / _blendOffDuration));
                if (_currentFactor <= 0.0f)
                {
                    _isBlendingOff = false;
                }
            }
            else if (_isBlendingOn)
            {
                SetLightFactor(_currentFactor + (Time.deltaTime / _blendOnDuration));
                if (_currentFactor >= 1.0f)
                {
                    _isBlendingOn = false;
                }
            }
        }

        private void SetLightFactor(float factor)
        {
            factor = Mathf.Clamp01(factor);

            _currentFactor = factor;

            Light.enabled = factor > 0;

            Light.intensity = _intensity * factor;
            Light.bounceIntensity = _bounce * factor;
        }
    }
}
