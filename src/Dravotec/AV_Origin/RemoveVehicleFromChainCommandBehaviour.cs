/*
 * Removes the assigned vehicle from the assigned vehicle chain and passes deleteAfterRemove on to
 * the chain. Start throws a NullReferenceException naming the field when no chain is assigned, so
 * a missing reference surfaces at startup rather than on execution.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Removes a vehicle from a vehicle chain.
    /// </summary>
    public class RemoveVehicleFromChainCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private SplineVehicleBehaviour vehicleBehaviour;
        [SerializeField] private SplineVehicleChainBehaviour splineVehicleChainBehaviour;
        [SerializeField] private bool deleteAfterRemove = true;

        protected override void Start()
        {
            base.Start();
            if (splineVehicleChainBehaviour == null)
            {
                throw new NullReferenceException(nameof(splineVehicleChainBehaviour));
            }
        }

        protected override void DoExecute()
        {
            splineVehicleChainBehaviour.RemoveVehicle(vehicleBehaviour,deleteAfterRemove);
        }
    }
}
