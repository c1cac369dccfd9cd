/*
 * Sets the vehicle chain's ForceAlignment flag to the inspector value on execution. Start throws a
 * NullReferenceException naming the chain field when it is unassigned, surfacing the error at
 * startup.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class SetVehicleAlignmentCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private SplineVehicleChainBehaviour splineVehicleChainBehaviour;
        [SerializeField] private bool forceAlignment;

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
            splineVehicleChainBehaviour.ForceAlignment = forceAlignment;
        }
    }
}
