/*
 * Sets the assigned vehicle's speed and maximum speed. A value of zero or less leaves that setting
 * alone.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class SetVehicleSpeedCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private SplineVehicleBehaviour _vehicle;
        [SerializeField] private float _speed;
        [SerializeField] private float _maxSpeed;

        private void Awake()
        {
        }

        protected override void DoExecute()
        {
            if (_speed > 0f)
            {
                // Speed is set by adding the difference: from speed 4 to a _speed of 7, the change
                // passed is 3.
                _vehicle.VehicleController.Vehicle.AddSpeedChange(_speed - _vehicle.VehicleController.Vehicle.Speed);
            }
            if (_maxSpeed > 0f)
            {
                _vehicle.VehicleController.Vehicle.SetMaxSpeed(_maxSpeed);
            }
        }
    }
}
