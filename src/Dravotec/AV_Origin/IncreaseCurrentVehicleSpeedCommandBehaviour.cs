/*
 * Changes a vehicle's speed by _speedChange gradually over _speedChangeDuration seconds instead of
 * in one step. DoExecute only resets progress and raises a flag. Update then applies one slice per
 * frame to the override vehicle, if it has a controller, and otherwise to the vehicle system's
 * current vehicle. It clears the flag once the full change is applied or no vehicle is found.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class IncreaseCurrentVehicleSpeedCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private SplineVehicleBehaviour _vehicleOverride = null;
        [SerializeField] float _speedChange = 1f;
        [SerializeField] float _speedChangeDuration = 0.5f;

        private VehicleSystem _vehicleSystem;
        private bool _isChangingSpeed = false;
        /// <summary>
        /// Absolute change applied so far in the current run; DoExecute resets it to 0.
        /// </summary>
        private float _speedChanged = float.MaxValue;

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _vehicleSystem = gameState.VehicleSystem;

            });
        }

        protected override void DoExecute()
        {
            _speedChanged = 0f;
            _isChangingSpeed = true;
        }
        void Update()
        {
            if (_isChangingSpeed)
            {
                var vehicle = (IVehicle)null;
                if (_vehicleOverride != null && _vehicleOverride.VehicleController != null)
                {
                    vehicle = _vehicleOverride.VehicleController.Vehicle;
                }
                else if (_vehicleSystem != null && _vehicleSystem.IsInVehicle)
                {
                    vehicle = _vehicleSystem.CurrentVehicleController.Vehicle;
                }
                if (vehicle != null)
                {
                    // With change 2 (or -2) over 0.5s at 0.02s per frame, each frame changes the
                    // speed by 0.08.
                    float deltaSpeed = (Time.deltaTime / _speedChangeDuration) * Mathf.Abs(_speedChange);
                    // deltaRest clips the last slice. With a change of 2, if 1.96 has already been
                    // applied and the slice is 0.08, only 0.04 is added, so the total lands on
                    // exactly 2.
                    float deltaRest = Mathf.Min(Mathf.Abs(_speedChange) - _speedChanged, deltaSpeed);
                    _speedChanged += deltaSpeed;
                    vehicle.AddSpeedChange(_speedChange < 0 ? -deltaRest : deltaRest);
                    // Also stops when the speed reaches zero, or when the duration or change is
                    // zero or the duration negative.
                    if (deltaSpeed <= 0 || vehicle.Speed <= 0 || _speedChanged >= Mathf.Abs(_speedChange))
                    {
                        _isChangingSpeed = false;
                    }
                }
                else
                {
                    _isChangingSpeed = false;
                }
            }
        }
    }

}
