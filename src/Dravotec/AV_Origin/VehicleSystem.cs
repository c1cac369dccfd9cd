using System;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Knows the vehicles of the level and the one the player is in. While the player is in a
    /// vehicle the motion and character controllers are disabled, since the vehicle mount moves the
    /// character. The end-of-spline events of all added vehicles are passed on as one event.
    /// </summary>
    public class VehicleSystem : IDisposable
    {
        private readonly PlayerController _playerController;
        private readonly List<ISplineVehicleController> _vehicles = new List<ISplineVehicleController>();

        public VehicleSystem(PlayerController playerController)
        {
            if (playerController == null)
            {
                throw new ArgumentNullException("playerController");
            }

            _playerController = playerController;
            _playerController.AddMotionControllerDisabler(IsInVehicleBlocking);
            _playerController.AddCharControllerDisabler(IsInVehicleBlocking);
        }

        public event EventHandler<EventArgs> OnEnteredVehicleEvent;
        public event EventHandler<EventArgs> OnExitedVehicleEvent;
        public event EventHandler<VehicleSplineEventArgs> OnEndOfSplineReachedEvent;

        public bool IsInVehicle { get { return CurrentVehicleController != null; } }

        public ISplineVehicleController CurrentVehicleController { get; private set; }

        public void AddVehicle(ISplineVehicleController vehicle)
        {
            if (vehicle == null)
            {
                throw new ArgumentNullException("vehicle");
            }

            if (_vehicles.Contains(vehicle))
            {
                throw new ArgumentException("Cannot add a vehicle that is already added.");
            }

            _vehicles.Add(vehicle);
            vehicle.OnEndOfSplineReachedEvent += HandleEndOfSplineReachedEvent;
        }

        /// <summary>
        /// Leaving the vehicle the player is in exits it at once. A vehicle that is not added (or
        /// was dropped by Dispose) is ignored.
        /// </summary>
        public void RemoveVehicle(ISplineVehicleController vehicle)
        {
            if (vehicle == null || !_vehicles.Contains(vehicle))
            {
                return;
            }

            if (CurrentVehicleController == vehicle)
            {
                ExitVehicle(true);
            }

            vehicle.OnEndOfSplineReachedEvent -= HandleEndOfSplineReachedEvent;
            _vehicles.Remove(vehicle);
        }

        /// <summary>
        /// The player leaves the vehicle they are in, if any, before entering the new one.
        /// </summary>
        public void EnterVehicle(ISplineVehicleController vehicle, bool instant)
        {
            if (vehicle == null)
            {
                throw new ArgumentNullException("vehicle");
            }

            if (CurrentVehicleController == vehicle)
            {
                return;
            }

            if (IsInVehicle)
            {
                ExitVehicle(true);
            }

            CurrentVehicleController = vehicle;
            vehicle.OnEnter(instant);

            EventHelper.RaiseEvent(this, OnEnteredVehicleEvent, EventArgs.Empty);
        }

        public void ExitVehicle(bool instant)
        {
            if (!IsInVehicle)
            {
                return;
            }

            ISplineVehicleController vehicle = CurrentVehicleController;
            CurrentVehicleController = null;
            vehicle.OnExit(instant);

            EventHelper.RaiseEvent(this, OnExitedVehicleEvent, EventArgs.Empty);
        }

        /// <summary>
        /// Drops the vehicles without moving the player out of one, since the level is going away.
        /// </summary>
        public void Dispose()
        {
            for (int i = 0; i < _vehicles.Count; i++)
            {
                _vehicles[i].OnEndOfSplineReachedEvent -= HandleEndOfSplineReachedEvent;
            }
            _vehicles.Clear();
            CurrentVehicleController = null;

            _playerController.RemoveMotionControllerDisabler(IsInVehicleBlocking);
            _playerController.RemoveCharControllerDisabler(IsInVehicleBlocking);
        }

        private bool IsInVehicleBlocking()
        {
            return IsInVehicle;
        }

        /// <summary>
        /// The vehicle controller raises its event with itself as the sender.
        /// </summary>
        private void HandleEndOfSplineReachedEvent(object sender, SplineEventArgs e)
        {
            EventHelper.RaiseEvent(this, OnEndOfSplineReachedEvent, new VehicleSplineEventArgs(e.Spline, sender as ISplineVehicleController));
        }
    }
}
