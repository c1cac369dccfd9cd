/*
 * Jitters a transform around its starting local position with Perlin noise to make a light waver;
 * each axis can be turned off and uses its own random noise row.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class TorchLightRandomTransformMovement : MonoBehaviour
    {

        [SerializeField]
        [Header("Light Settings")]
        private float _flickerRate = 5.0f;

        [SerializeField]
        private float _maxOffset = 0.1f;

        [SerializeField]
        [Header("Offsets")]
        private bool _offsetX = true;

        [SerializeField]
        private bool _offsetY = true;

        [SerializeField]
        private bool _offsetZ = true;

        [SerializeField]
        [Header("Target Settings")]
        private Transform _targetTransform;

        [SerializeField]
        private ChildObjectFinderBehaviour _childObjectFinder;

        [SerializeField]
        private string _objectName;

        [SerializeField]
        private bool _useUnscaledTime = false;

        private Transform _transformToMove;
        
        private float randOffsetX;
        private float randOffsetY;
        private float randOffsetZ;

        private Vector3 _defaultLocalPosition;

        private void Awake()
        {
            // Uses the explicit target when set, otherwise looks up a child object by name.
            if (_targetTransform == null)
            {
                _transformToMove = _childObjectFinder.GetObject( _objectName ).transform;
            }
            else
            {
                _transformToMove = _targetTransform;
            }

            // Offsets are added to this saved position each frame, so the jitter does not drift
            // away from it.
            _defaultLocalPosition = _transformToMove.localPosition;

            // A random row per axis makes the axes, and separate instances, move independently.
            randOffsetX = Random.Range( 0, 100.0f );
            randOffsetY = Random.Range( 0, 100.0f );
            randOffsetZ = Random.Range( 0, 100.0f );
        }

        private void Update()
        {
            // Unscaled time keeps the flicker moving while the game's time scale is zero.
            var time = _useUnscaledTime ? Time.unscaledTime : Time.time;

            // Noise in 0..1, sampled along time times the rate, is mapped to
            // -maxOffset..maxOffset; with maxOffset 0.1 a noise value of 0.75 gives 0.05, and Lerp
            // clamps so the offset stays in range.
            var offset = new Vector3
                (
                    _offsetX ? Mathf.Lerp( -_maxOffset, _maxOffset, Mathf.PerlinNoise( randOffsetX, time * _flickerRate ) ) : 0.0f,
                    _offsetY ? Mathf.Lerp( -_maxOffset, _maxOffset, Mathf.PerlinNoise( randOffsetY, time * _flickerRate ) ) : 0.0f,
                    _offsetZ ? Mathf.Lerp( -_maxOffset, _maxOffset, Mathf.PerlinNoise( randOffsetZ, time * _flickerRate ) ) : 0.0f
                );

            _transformToMove.localPosition = _defaultLocalPosition + offset;
        }
    }
}
