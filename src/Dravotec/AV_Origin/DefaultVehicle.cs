using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A vehicle that starts at its given speed, is sped up downhill and slowed uphill by gravity
    /// along the slope it faces, loses speed to drag and stays between its minimum and maximum
    /// velocity. With OverrideSpeed set, only the speed given from outside counts.
    /// </summary>
    public class DefaultVehicle : IVehicle
    {
        private readonly Transform _transform;
        private readonly float _gravityAcceleration;
        private readonly float _dragFactor;

        /// <summary>
        /// The sine of the slope the vehicle faces, positive uphill.
        /// </summary>
        private float _slope;

        public DefaultVehicle(Transform transform, float speed, float gravityAcceleration, float minVelocity, float maxVelocity, float dragFactor)
        {
            if (transform == null)
            {
                throw new ArgumentNullException("transform");
            }

            _transform = transform;
            _gravityAcceleration = gravityAcceleration;
            _dragFactor = dragFactor;
            MinVelocity = minVelocity;
            MaxVelocity = maxVelocity;
            SetSpeed(speed);
        }

        public float MinVelocity { get; private set; }

        public float MaxVelocity { get; private set; }

        public float Speed { get; private set; }

        public bool IsInVehicle { get; set; }

        /// <summary>
        /// The heading in degrees, clockwise from world forward.
        /// </summary>
        public float HorizontalRotation { get; private set; }

        /// <summary>
        /// The pitch in degrees, positive uphill.
        /// </summary>
        public float VerticalRotation { get; private set; }

        public bool OverrideSpeed { get; set; }

        public bool IsMoving { get; set; }

        protected float SplineDistanceLeft { get; private set; }

        public void SetMaxSpeed(float maxSpeed)
        {
            MaxVelocity = maxSpeed;
            SetSpeed(Speed);
        }

        public void SetMinSpeed(float minSpeed)
        {
            MinVelocity = minSpeed;
            SetSpeed(Speed);
        }

        public void AddSpeedChange(float deltaSpeed)
        {
            SetSpeed(Speed + deltaSpeed);
        }

        public void SetSpeed(float velocity)
        {
            Speed = Mathf.Clamp(velocity, MinVelocity, MaxVelocity);
        }

        public virtual void SetPosition(Vector3 position, Vector3 forward, float splineDistanceLeft)
        {
            _transform.position = position;
            SplineDistanceLeft = splineDistanceLeft;

            // A spline of no length gives no direction; the vehicle keeps facing as it did.
            if (forward.sqrMagnitude > 0f)
            {
                forward = forward.normalized;
                _transform.rotation = Quaternion.LookRotation(forward);
                _slope = forward.y;
                HorizontalRotation = Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
                VerticalRotation = Mathf.Asin(Mathf.Clamp(forward.y, -1f, 1f)) * Mathf.Rad2Deg;
            }
        }

        public virtual void OnUpdate()
        {
            if (IsMoving && !OverrideSpeed)
            {
                float acceleration = -_gravityAcceleration * _slope - _dragFactor * Speed;
                SetSpeed(Speed + acceleration * Time.deltaTime);
            }
        }
    }
}
