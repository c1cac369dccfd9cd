/*
 * Leaves the current vehicle through the vehicle system, instantly or not according to the
 * inspector flag. Nothing happens before gameplay starts or when the vehicle system reports no
 * current vehicle.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ExitVehicleCommandBehaviour : CommandBehaviour
    {
        [SerializeField] bool instant;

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
            if (_vehicleSystem != null && _vehicleSystem.IsInVehicle)
            {
                _vehicleSystem.ExitVehicle(instant);
            }
        }
    }
}
