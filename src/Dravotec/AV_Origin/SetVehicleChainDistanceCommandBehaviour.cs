/*
 * Passes the inspector distance to SetPreferredDistance on the assigned spline vehicle chain
 * whenever the command executes.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class SetVehicleChainDistanceCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private float distance;
        [SerializeField] private SplineVehicleChainBehaviour vehicleChainBehaviour;

        protected override void DoExecute()
        {
            vehicleChainBehaviour.SetPreferredDistance(distance);
        }
    }
}
