/*
 * Sets Paused on each listed spline vehicle behaviour to the serialized pause value, so one
 * instance either pauses or resumes all of them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class SetVehiclesPausedCommandBehaviour : CommandBehaviour {

        [SerializeField]
        private bool pause;

        [SerializeField]
        private List<SplineVehicleBehaviour> vehicleBehaviours;

        protected override void DoExecute() {
            for(int i = 0; i < vehicleBehaviours.Count; ++i) {
                vehicleBehaviours[i].Paused = pause;
            }
        }
    }
}
