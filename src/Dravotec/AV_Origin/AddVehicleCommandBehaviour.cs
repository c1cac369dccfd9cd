/*
 * Command that adds the assigned spline vehicle to the assigned vehicle chain on each execution;
 * the chain field must be set or execution throws.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class AddVehicleCommandBehaviour : CommandBehaviour
    {
        [SerializeField]
        private SplineVehicleBehaviour vehicleBehaviour;
        [SerializeField]
        private SplineVehicleChainBehaviour vehicleChainBehaviour;

        protected override void DoExecute()
        {
            vehicleChainBehaviour.AddVehicle(vehicleBehaviour);
        }
    }
}
