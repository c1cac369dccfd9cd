/*
 * A whip target for throws with no real target: it aims along a given direction, limited to a cone
 * around the base's forward axis, and resolves to the first raycast hit or the ray's far end. It
 * cannot attach, leaves throw speed unscaled, accepts interaction with priority 0, and sends the
 * whip back as soon as it is reached.
 */
namespace Dravotec.AV_Origin
{
    using UnityEngine;

    public class DirectionalMissWhipTarget : IWhipTarget
    {
        private Transform _baseTransform;
        private Vector3 _rayOffset;
        private Vector3 _direction;
        private float _maxDistance;
        private float _maxAngle;
        private LayerMask _raycastMask;

        public DirectionalMissWhipTarget(
            Transform baseTransform,
            Vector3 rayOffset,
            Vector3 direction,
            float maxDistance,
            float maxAngle,
            LayerMask raycastMask)
        {
            _baseTransform = baseTransform;
            _rayOffset = rayOffset;
            // Kept in the base's local space so Position turns it back into world space on every
            // read, holding the aim fixed relative to the base as it rotates.
            _direction = baseTransform.InverseTransformDirection(direction);
            _maxDistance = maxDistance;
            _maxAngle = maxAngle;
            _raycastMask = raycastMask;
        }

        public bool IsAttachable
        {
            get
            {
                return false;
            }
        }

        public float ThrowWhipSpeedModifier
        {
            get
            {
                return 1.0f;
            }
        }

        public Vector3 Position
        {
            get
            {
                Vector3 origin = _baseTransform.position + _rayOffset;

                Vector3 direction = _baseTransform.TransformDirection(_direction);
                float currentAngle = 180.0f / Mathf.PI * Mathf.Acos(Vector3.Dot(direction, _baseTransform.forward));
                if (currentAngle > _maxAngle)
                {
                    // Slerp by _maxAngle / currentAngle pulls the direction onto the cone's edge;
                    // max 30 and current 60 give t 0.5, a ray 30 degrees from forward.
                    direction = Vector3.Slerp(_baseTransform.forward, direction, _maxAngle / currentAngle);
                }

                Vector3 result;

                RaycastHit hit;
                if (Physics.Raycast(origin, direction, out hit, _maxDistance, _raycastMask))
                {
                    result = hit.point;
                }
                else
                {
                    result = origin + direction * _maxDistance;
                }

                return result;
            }
        }

        public bool CanInteract(IWhipController controller, out float priority)
        {
            priority = 0.0f;
            return true;
        }

        public void OnTargetReached(IWhipController controller)
        {
            controller.Return();
        }
    }
}
