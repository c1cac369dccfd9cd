using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Flickers a light's intensity around its base intensity, scaled by a multiplier that fades
    /// the light in and out.
    /// </summary>
    [RequireComponent(typeof(Light))]
    public class FlickeringLights : MonoBehaviour
    {
        [SerializeField]
        private float _intensity = 1.0f;

        [SerializeField]
        [Range(0.0f, 1.0f)]
        private float _flickerAmount = 0.2f;

        [SerializeField]
        private float _flickerSpeed = 8.0f;

        private Light _light;

        public float Multiplier { get; set; } = 1.0f;

        public Light Light
        {
            get
            {
                if (_light == null)
                {
                    _light = GetComponent<Light>();
                }
                return _light;
            }
        }

        private void Update()
        {
            float flicker = 1.0f - _flickerAmount * Mathf.PerlinNoise(Time.time * _flickerSpeed, 0.0f);
            Light.intensity = _intensity * flicker * Multiplier;
        }
    }
}
