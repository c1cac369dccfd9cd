/*
 * When the watched spline's end is reached, runs each serialized command in list order, whichever
 * vehicle arrived.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    public class CommandsVehicleSplineCompletedAction : VehicleSplineCompletedAction
    {
        [SerializeField] private List<CommandBehaviour> _commands;

        protected override void OnEndOfSplineReached(ISplineVehicleController vehicle)
        {
            for (int i = 0; i < _commands.Count; i++)
            {
                _commands[i].Execute();
            }
        }
    }
}
