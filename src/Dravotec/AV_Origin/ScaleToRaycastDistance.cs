/*
 * Stretches the object's local z scale each frame to the distance of the first hit along its
 * forward axis, keeping x and y, and exposes that hit; z scale drops to zero on enable and
 * disable.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ScaleToRaycastDistance : MonoBehaviour
    {
        [SerializeField]
        private LayerMask _raycastMask;

        private RaycastHit _rayCastHit = new RaycastHit();
        private Transform _transform;

        public RaycastHit RaycastHit
        {
            get { return _rayCastHit; }
        }

        private void Awake()
        {
            _transform = transform;
        }

        private void OnEnable()
        {
            SetScale(0);
        }

        private void OnDisable()
        {
            SetScale(0);
        }

        private void Update()
        {
            var distance = float.MaxValue;
            // On a miss the distance stays float.MaxValue, so the z scale becomes that value
            // rather than zero.
            if ( Physics.Raycast( _transform.position, _transform.forward, out _rayCastHit, distance, _raycastMask) )
            {
                distance = _rayCastHit.distance;
            }
            SetScale( distance );
        }

        private void SetScale( float distance )
        {
            _transform.localScale = new Vector3( _transform.localScale.x, _transform.localScale.y, distance );
        }
    }
}
