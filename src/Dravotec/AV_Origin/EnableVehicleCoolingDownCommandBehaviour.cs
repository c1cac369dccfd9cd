/*
 * Calls EnableCoolingDown on the vehicle assigned in the inspector each time the command executes.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class EnableVehicleCoolingDownCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private SplineVehicleBehaviour vehicleBehaviour;

        protected override void DoExecute()
        {
            vehicleBehaviour.EnableCoolingDown();
        }
    }
}
