using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A command behaviour that changes the spline a SetVehicleSplineCommandBehaviour will apply.
    /// </summary>
    public class ChangeVehicleSplineCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private SetVehicleSplineCommandBehaviour _setVehicleSplineCommandBehaviour = null;
        [SerializeField] private ISplineBehaviour _spline = null;

        /// <summary>
        /// Only changes what the target will apply on its own next execution; no vehicle moves
        /// here.
        /// </summary>
        protected override void DoExecute()
        {
            _setVehicleSplineCommandBehaviour.SetSpline(_spline);
        }
    }

}
