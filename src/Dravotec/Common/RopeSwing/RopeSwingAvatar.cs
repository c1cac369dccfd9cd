/*
 * Moves a rope-swing avatar by writing its transform directly, with no collision handling; each
 * Velocity write keeps the previous value in OldVelocity.
 */
using UnityEngine;

namespace Dravotec.Common.RopeSwing
{
    public class RopeSwingAvatar : IRopeSwingAvatar
    {
        private Transform _transform;
        private Vector3 _velocity;

        public RopeSwingAvatar(Transform transform)
        {
            _transform = transform;
        }

        public Vector3 Right
        {
            get { return _transform.right; }
            set { _transform.right = value; }
        }

        public Vector3 Position
        {
            get { return _transform.position; }
            set { _transform.position = value; }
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
                // OldVelocity holds the value from before the most recent write, so callers can
                // compare consecutive steps.
                OldVelocity = _velocity;
                _velocity = value;
            }
        }

        /// <summary>
        /// Sets both to the same value, so the first step sees no change between the old and the
        /// new velocity.
        /// </summary>
        public void SetStartVelocity(Vector3 velocity)
        {
            _velocity = velocity;
            OldVelocity = velocity;
        }
    }
}
