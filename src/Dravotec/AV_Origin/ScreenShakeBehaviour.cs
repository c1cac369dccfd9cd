/*
 * Shakes this object's local position by the sum of Perlin-noise offsets, scaled by the shared
 * screen-shake intensity. The shake system is taken from the game state once gameplay starts;
 * until then Update does nothing. Each frame removes the previous frame's offset before adding the
 * new one, so other changes to the local position are kept and the shake does not accumulate.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ScreenShakeBehaviour : MonoBehaviour
    {
        [SerializeField]
        private ShakeSettingsVector3[] _shakeSettings;

        private ScreenShakeSystem _screenShakeSystem;

        private Vector3 _currentOffset = Vector3.zero;

        [System.Serializable]
        private class ShakeSettings
        {
            [SerializeField]
            private float _seed;

            [SerializeField]
            private float _speed = 5f;

            [SerializeField]
            private float _maxOffset = 0.1f;

            public float Fraction
            {
                get
                {
                    // Samples noise along time on the seed's row and maps 0–1 to -1–1. For
                    // example, noise 0.75 gives 0.5, and times the 0.1 max offset that is 0.05.
                    // Different seeds give each axis its own curve.
                    return Mathf.PerlinNoise(_seed, Time.time * _speed) * 2f - 1f;
                }
            }

            public float Offset
            {
                get
                {
                    return Fraction * _maxOffset;
                }
            }
        }

        [System.Serializable]
        private class ShakeSettingsVector3
        {
            [SerializeField]
            private ShakeSettings _xSettings;

            [SerializeField]
            private ShakeSettings _ySettings;

            [SerializeField]
            private ShakeSettings _zSettings;

            public Vector3 Offset
            {
                get
                {
                    return new Vector3(_xSettings.Offset, _ySettings.Offset, _zSettings.Offset);
                }
            }
        }

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _screenShakeSystem = gameState.ScreenShakeSystem;
            });
        }

        private void Update()
        {
            if (_screenShakeSystem != null)
            {
                Vector3 offset = Vector3.zero;
                for (int i = 0; i < _shakeSettings.Length; ++i)
                {
                    offset += _shakeSettings[i].Offset;
                }

                // Intensity 0 makes the whole offset zero.
                offset *= _screenShakeSystem.Intensity;

                // With a zero offset this removes the last applied offset, which returns the
                // object to its unshaken position.
                transform.localPosition = transform.localPosition - _currentOffset + offset;
                _currentOffset = offset;
            }
        }
    }
}
