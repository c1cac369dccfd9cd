/*
 * Moves the assigned vehicle's controller onto _spline at _splineFraction when executed; a null
 * spline makes execution do nothing. ChangeVehicleSplineCommandBehaviour calls SetSpline to swap
 * the spline used by later executions.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A command behaviour that can change a vehicle's spline back in design.
    /// </summary>
    public class SetVehicleSplineCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private SplineVehicleBehaviour _vehicle = null;
        [SerializeField] private ISplineBehaviour _spline = null;
        [SerializeField] private float _splineFraction = 0f;

        private void Awake()
        {
        }

        protected override void DoExecute()
        {
            if (_spline != null)
            {
                _vehicle.VehicleController.SetSpline(_spline.ISpline, _splineFraction);
            }
        }

        public void SetSpline(ISplineBehaviour spline)
        {
            _spline = spline;
        }
    }
}
