using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Moves its vehicle along the spline it is set on by the vehicle's speed each update and keeps
    /// the rider on the mount. At the end of the spline the vehicle leaves it and stops, unless a
    /// handler of the end-of-spline event sets a new spline.
    /// </summary>
    public class DefaultSplineVehicleController : ISplineVehicleController
    {
        /// <summary>
        /// Units per second squared at which SlowDownAndDie brakes the vehicle.
        /// </summary>
        private const float DyingDeceleration = 5f;

        /// <summary>
        /// The step in fraction over which the direction along the spline is measured.
        /// </summary>
        private const float DirectionFractionStep = 0.001f;

        private readonly IVehicle _vehicle;
        private readonly IVehicleMount _mount;

        private ISpline _spline;
        private float _fraction;
        private DeathBehaviour _deathBehaviour;

        public DefaultSplineVehicleController(IVehicle vehicle, IVehicleMount mount)
        {
            if (vehicle == null)
            {
                throw new ArgumentNullException("vehicle");
            }

            if (mount == null)
            {
                throw new ArgumentNullException("mount");
            }

            _vehicle = vehicle;
            _mount = mount;
        }

        public event ContextEventHandler<ISplineVehicleController> OnVehicleEnteredEvent;
        public event ContextEventHandler<ISplineVehicleController> OnVehicleExitedEvent;
        public event EventHandler<SplineEventArgs> OnEndOfSplineReachedEvent;

        public IVehicle Vehicle { get { return _vehicle; } }

        public IVehicleMount Mount { get { return _mount; } }

        /// <summary>
        /// Nobody may board a vehicle that is taken or slowing down to die.
        /// </summary>
        public bool CanEnter { get { return !_vehicle.IsInVehicle && _deathBehaviour == null; } }

        /// <summary>
        /// Null until a spline is set, and again once the vehicle has reached its end or stopped.
        /// </summary>
        public ISpline Spline { get { return _spline; } }

        public void OnEnter(bool enterInstant)
        {
            _vehicle.IsInVehicle = true;
            _mount.OnEnter(enterInstant);

            EventHelper.RaiseEvent<ISplineVehicleController>(this, OnVehicleEnteredEvent);
        }

        public void OnExit(bool instant)
        {
            _vehicle.IsInVehicle = false;
            _mount.OnExit(instant);

            EventHelper.RaiseEvent<ISplineVehicleController>(this, OnVehicleExitedEvent);
        }

        public void SetSpline(ISpline spline, float fraction)
        {
            if (spline == null)
            {
                throw new ArgumentNullException("spline");
            }

            _spline = spline;
            _fraction = Mathf.Clamp01(fraction);
            _vehicle.IsMoving = true;
            PlaceVehicle();
        }

        /// <summary>
        /// The vehicle leaves its spline where it is and moves no more until a spline is set.
        /// </summary>
        public void Stop()
        {
            _spline = null;
            _vehicle.IsMoving = false;
        }

        public void OnUpdate()
        {
            _vehicle.OnUpdate();

            if (_deathBehaviour != null)
            {
                SlowDown();
            }

            if (_spline != null && _vehicle.IsMoving)
            {
                Move();
            }

            _mount.OnUpdate();
        }

        /// <summary>
        /// May be called every frame; the death comes once, when the vehicle stands still.
        /// </summary>
        public void SlowDownAndDie(DeathBehaviour deathBehaviour)
        {
            if (deathBehaviour == null)
            {
                throw new ArgumentNullException("deathBehaviour");
            }

            _deathBehaviour = deathBehaviour;
        }

        private void SlowDown()
        {
            _vehicle.OverrideSpeed = true;
            _vehicle.SetMinSpeed(0f);
            _vehicle.SetSpeed(_vehicle.Speed - DyingDeceleration * Time.deltaTime);

            if (_vehicle.Speed <= 0f)
            {
                _vehicle.IsMoving = false;

                DeathBehaviour deathBehaviour = _deathBehaviour;
                _deathBehaviour = null;
                if (!deathBehaviour.IsDead)
                {
                    deathBehaviour.Die(false);
                }
            }
        }

        private void Move()
        {
            float length = _spline.Length;
            _fraction = length > 0f ? Mathf.Min(1f, _fraction + _vehicle.Speed * Time.deltaTime / length) : 1f;
            PlaceVehicle();

            if (_fraction >= 1f)
            {
                ISpline spline = _spline;
                _spline = null;
                _vehicle.IsMoving = false;

                EventHelper.RaiseEvent(this, OnEndOfSplineReachedEvent, new SplineEventArgs(spline));
            }
        }

        private void PlaceVehicle()
        {
            Vector3 ahead = _spline.InterpolatePosition(Mathf.Min(1f, _fraction + DirectionFractionStep));
            Vector3 behind = _spline.InterpolatePosition(Mathf.Max(0f, _fraction - DirectionFractionStep));

            _vehicle.SetPosition(_spline.InterpolatePosition(_fraction), ahead - behind, (1f - _fraction) * _spline.Length);
        }
    }
}
