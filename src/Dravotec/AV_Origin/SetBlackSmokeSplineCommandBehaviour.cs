/*
 * Moves the black smoke vehicle onto another spline at _splineFraction, optionally changing its
 * speed first. Its controller is captured in a late-priority gameplay-started callback, and
 * executing before that does nothing.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class SetBlackSmokeSplineCommandBehaviour : CommandBehaviour
    {
        [SerializeField] float _speed = 5.0f;
        [SerializeField] ISplineBehaviour _spline;
        [SerializeField] float _splineFraction;
        [SerializeField] bool _useCustomSpeed;

        private ISplineVehicleController _blackSmoke;

        private void Awake()
        {
        }

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _blackSmoke = gameState.BlackSmokeBehaviour.VehicleBehaviour.VehicleController;
            }, GameStartPriorities.lateInteractablesPriority);
        }

        protected override void DoExecute()
        {
            if (_blackSmoke != null)
            {
                if (_useCustomSpeed)
                {
                    // Requests the difference to the target speed: from a current speed of 3 with
                    // _speed 5, a change of 2 is added.
                    _blackSmoke.Vehicle.AddSpeedChange(_speed - _blackSmoke.Vehicle.Speed);
                }
                _blackSmoke.SetSpline(_spline.ISpline, _splineFraction);
            }
        }
    }
}
