/*
 * Passes the inspector flag to EnableWheelHeating on the assigned vehicle, so the same component
 * can switch wheel heating on or off.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class EnableWheelheatingCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private bool enableWheelHeating;
        [SerializeField] private SplineVehicleBehaviour vehicleBehaviour;

        protected override void DoExecute()
        {
            vehicleBehaviour.EnableWheelHeating(enableWheelHeating);
        }
    }
}
