/*
 * Sets minimum speeds on two vehicles: the optional other vehicle gets _otherMinSpeed, and the
 * vehicle system's current vehicle gets _minSpeed.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class SetVehicleMinSpeedCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private float _minSpeed;
        [SerializeField] private float _otherMinSpeed;
        [SerializeField] private SplineVehicleBehaviour otherVehicleBehaviour;

        private VehicleSystem _vehicleSystem;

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
            // The two updates are independent, so a missing other vehicle only skips its own
            // update.
            if (otherVehicleBehaviour != null)
            {
                otherVehicleBehaviour.Vehicle.SetMinSpeed(_otherMinSpeed);
            }
            // Before gameplay starts, or when not in a vehicle, only the other vehicle is updated.
            if (_vehicleSystem != null && _vehicleSystem.IsInVehicle)
            {
                _vehicleSystem.CurrentVehicleController.Vehicle.SetMinSpeed(_minSpeed);
            }
        }
    }
}
