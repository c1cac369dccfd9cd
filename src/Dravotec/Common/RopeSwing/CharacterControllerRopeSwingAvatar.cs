/*
 * Moves a rope-swing avatar through a CharacterController rather than its transform, so collisions
 * can block a move. Each Position write becomes a Move by the difference from the current
 * position. The collision flags of that move decide whether the next Velocity write is kept or
 * zeroed.
 */
using UnityEngine;

namespace Dravotec.Common.RopeSwing
{
    public class CharacterControllerRopeSwingAvatar : IRopeSwingAvatar
    {
        private Transform _transform;
        private CharacterController _characterController;
        /// <summary>
        /// Flags from the last Position write; they stay None until the first move.
        /// </summary>
        private CollisionFlags _moveCollisionFlags;
        private Vector3 _velocity;

        public CharacterControllerRopeSwingAvatar(Transform transform, CharacterController characterController)
        {
            _transform = transform;
            _characterController = characterController;
        }

        public Vector3 Right
        {
            get { return _transform.right; }
            set { _transform.right = value; }
        }

        public Vector3 Position
        {
            get { return _transform.position; }
            set { _moveCollisionFlags = _characterController.Move(value - Position); }
        }

        public Quaternion Rotation
        {
            get { return _transform.rotation; }
            set { _transform.rotation = value; }
        }

        public Vector3 Acceleration { get; set; }
        public float Drag { get; set; }

        public Vector3 OldVelocity { get; private set; }

        public Vector3 Velocity
        {
            get { return _velocity; }

            set
            {
                OldVelocity = _velocity;
                // Set Position before Velocity in each step: any collision in that move zeroes the
                // velocity, while OldVelocity still keeps the previous value.
                _velocity = _moveCollisionFlags == CollisionFlags.None ? value : Vector3.zero;
            }
        }

        public void SetStartVelocity(Vector3 velocity)
        {
            _velocity = velocity;
            OldVelocity = velocity;
        }
    }
}
