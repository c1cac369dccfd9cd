/*
 * Sinks a tile's visual 0.25 units while its tile is activated and raises it back when the tile is
 * deactivated, taking half a second each way with eased motion.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class LabyrinthTileView : MonoBehaviour
    {
        private static readonly Vector3 _pressedOffset = new Vector3(0, -0.25f, 0);
        private const float _pressDuration = 0.5f;

        [SerializeField]
        private LabyrinthTileBehaviour _tile;

        private float _pressedProgress;

        private Transform _transform;
        private Vector3 _defaultLocalPosition;

        private void Awake()
        {
            _transform = transform;
            _defaultLocalPosition = _transform.localPosition;
        }

        private void Start()
        {
        }

        private void OnDestroy()
        {
        }

        private void Update()
        {
            // Progress runs from 0 to 1, rising while activated and falling otherwise. Because it
            // is clamped, the position stops being written once either end is reached. A
            // deactivation partway through a press reverses from that point.
            float progressDelta = Time.deltaTime / _pressDuration * (_tile.IsActivated ? 1 : -1);
            float newProgress = Mathf.Clamp01(_pressedProgress + progressDelta);
            if (_pressedProgress != newProgress)
            {
                _transform.localPosition = Vector3.Lerp(_defaultLocalPosition, _defaultLocalPosition  + _pressedOffset, SmoothInterpolate.interpolate(newProgress));
                _pressedProgress = newProgress;
            }
        }
    }
}
