/*
 * Base for components that react when a vehicle reaches the end of one particular spline. After
 * gameplay starts, it subscribes to the shared VehicleSystem's end-of-spline event. It passes on
 * only events whose spline matches _spline, and only while the component is active and enabled.
 * Subclasses implement OnEndOfSplineReached and may use the protected _vehicleSystem.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public abstract class VehicleSplineCompletedAction : MonoBehaviour
    {
        [SerializeField] private ISplineBehaviour _spline;

        protected VehicleSystem _vehicleSystem;

        private void Awake()
        {
        }

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent(OnGameStateStarted);

            void OnGameStateStarted(GameState gameState)
            {
                _vehicleSystem = gameState.VehicleSystem;
                _vehicleSystem.OnEndOfSplineReachedEvent += HandleEndOfSplineReachedEvent;
            }
        }

        private void OnDestroy()
        {
            if (_vehicleSystem != null)
            {
                _vehicleSystem.OnEndOfSplineReachedEvent -= HandleEndOfSplineReachedEvent;
            }
        }

        protected abstract void OnEndOfSplineReached(ISplineVehicleController vehicle);

        private void HandleEndOfSplineReachedEvent(object sender, VehicleSplineEventArgs e)
        {
            // The spline is matched by comparing the event's ISpline with this component's, so
            // vehicles finishing other splines are ignored.
            if (isActiveAndEnabled == true && e.Spline == _spline.ISpline)
                OnEndOfSplineReached(e.Vehicle);
        }
    }
}
