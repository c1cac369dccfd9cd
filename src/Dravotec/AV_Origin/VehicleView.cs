/*
 * Base for components that react to a spline vehicle being entered and exited. Start defers setup
 * to a gameplay-started callback at lateInteractablesPriority, which caches the controller,
 * vehicle, mount and vehicle system, subscribes to the mount's enter and exit events and then
 * calls the subclass's Initialize.
 */
namespace Dravotec.AV_Origin
{
    using UnityEngine;

    public abstract class VehicleView : MonoBehaviour
    {
        [SerializeField]
        SplineVehicleBehaviour _vehicleBehaviour = null;

        protected IVehicle _vehicle = null;
        protected ISplineVehicleController _vehicleController = null;
        protected IVehicleMount _mount = null;
        protected VehicleSystem _vehicleSystem = null;

        public bool IsInVehicle { get; private set; }

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
                {
                    _vehicleController = _vehicleBehaviour.VehicleController;
                    _vehicle = _vehicleController.Vehicle;
                    _mount = _vehicleBehaviour.VehicleController.Mount;
                    _vehicleSystem = gameState.VehicleSystem;

                    _mount.OnVehicleEnteredEvent += HandleVehicleEnteredEvent;
                    _mount.OnVehicleExitedEvent += HandleVehicleExitEvent;

                    // Called last so subclasses can read _vehicle and the other cached fields.
                    Initialize(gameState);
                },
                GameStartPriorities.lateInteractablesPriority);
        }

        protected virtual void OnDestroy()
        {
            // _vehicleSystem is non-null only after the callback has subscribed, so this guard
            // skips unsubscribing from a mount that was never cached.
            if (_vehicleSystem != null)
            {
                _mount.OnVehicleEnteredEvent -= HandleVehicleEnteredEvent;
                _mount.OnVehicleExitedEvent -= HandleVehicleExitEvent;
            }
        }

        protected abstract void Initialize(GameState gameState);

        protected abstract void OnEnter();

        protected abstract void OnExit();

        private void HandleVehicleEnteredEvent(IVehicleMount mount)
        {
            // Runs OnEnter only when the active controller's vehicle is this view's; IsInVehicle
            // is still false while OnEnter runs.
            if (_vehicleSystem.CurrentVehicleController != null && _vehicleSystem.CurrentVehicleController.Vehicle == this._vehicle)
            {
                OnEnter();
                IsInVehicle = true;
            }
        }

        private void HandleVehicleExitEvent(IVehicleMount mount)
        {
            OnExit();
            IsInVehicle = false;
        }
    }
}
