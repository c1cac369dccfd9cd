/*
 * When the watched spline's end is reached, leaves the current vehicle if one is occupied, passing
 * false to ExitVehicle.
 */
namespace Dravotec.AV_Origin
{
    public class ExitVehicleSplineCompletedAction : VehicleSplineCompletedAction
    {
        protected override void OnEndOfSplineReached(ISplineVehicleController vehicle)
        {
            if(_vehicleSystem.IsInVehicle == true)
                _vehicleSystem.ExitVehicle(false);
        }
    }
}
