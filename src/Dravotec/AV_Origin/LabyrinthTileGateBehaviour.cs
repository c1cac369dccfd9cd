/*
 * One gate that slides along local y. Opening moves its root from 5 units up down to local zero,
 * and closing does the reverse. SetOpen changes IsOpen at once and starts a one-second eased move.
 * The collider is on during the move and stays on afterwards only if the gate is closed. Gates
 * start open with no collider.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class LabyrinthTileGateBehaviour : MonoBehaviour, ILabyrinthGate
    {
        private const float _transitionDuration = 1f;
        private const float _gateMovementDistance = 5f;

        [SerializeField]
        private Transform _gateRoot;

        [SerializeField]
        private Collider _gateCollider;

        private bool _isAnimating;
        private Vector3 _fromLocation;
        private Vector3 _toLocation;
        private float _progress;
        public bool IsOpen {get; private set;}

        private void Awake()
        {
            IsOpen = true;
            _gateCollider.enabled = false;
        }

        private void Update()
        {
            if (_isAnimating)
            {
                _progress += Time.deltaTime / _transitionDuration;

                _gateRoot.localPosition = Vector3.Lerp(_fromLocation, _toLocation, SmoothInterpolate.interpolate(_progress));

                if (_progress >= 1f)
                {
                    _isAnimating = false;
                    _gateCollider.enabled = !IsOpen;
                }
            }
        }

        public void SetOpen(bool open)
        {
            // A request matching the current state is ignored, so repeated calls don't restart the
            // move. A reversal mid-move starts over from the far end position.
            if (IsOpen == open)
            {
                return;
            }

            IsOpen = open;
            _gateCollider.enabled = true;
            _isAnimating = true;
            _progress = 0f;

            _fromLocation = open ? new Vector3(0, _gateMovementDistance, 0) : Vector3.zero;
            _toLocation = open ? Vector3.zero : new Vector3(0, _gateMovementDistance, 0);
        }
    }
}
