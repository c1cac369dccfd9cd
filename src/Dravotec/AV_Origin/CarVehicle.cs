using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A vehicle that drives itself: it speeds up by its acceleration until it comes within the
    /// break distance of the spline's end, then brakes so that its speed falls with the distance
    /// left, down to its minimum velocity at the end.
    /// </summary>
    public class CarVehicle : DefaultVehicle
    {
        private readonly float _acceleration;
        private readonly float _breakDistance;

        private bool _isBreaking;
        private float _breakStartSpeed;

        public CarVehicle(Transform transform, float speed, float gravityAcceleration, float minVelocity, float maxVelocity, float dragFactor, float acceleration, float breakDistance)
            : base(transform, speed, gravityAcceleration, minVelocity, maxVelocity, dragFactor)
        {
            _acceleration = acceleration;
            _breakDistance = breakDistance;
        }

        public override void OnUpdate()
        {
            base.OnUpdate();

            if (!IsMoving || OverrideSpeed)
            {
                return;
            }

            if (SplineDistanceLeft >= _breakDistance)
            {
                _isBreaking = false;
                AddSpeedChange(_acceleration * Time.deltaTime);
            }
            else
            {
                if (!_isBreaking)
                {
                    _isBreaking = true;
                    _breakStartSpeed = Speed;
                }

                SetSpeed(Mathf.Min(Speed, _breakStartSpeed * SplineDistanceLeft / _breakDistance));
            }
        }
    }
}
