/*
 * When the watched spline's end is reached, moves the arriving vehicle onto another spline,
 * starting at _startFraction, which defaults to 0.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class NewSplineVehicleSplineCompletedAction : VehicleSplineCompletedAction
    {
        [SerializeField] private ISplineBehaviour _newSpline;
        [SerializeField] private float _startFraction = 0.0f;

        protected override void OnEndOfSplineReached(ISplineVehicleController vehicle)
        {
            vehicle.SetSpline(_newSpline.ISpline, _startFraction);
        }
    }
}
