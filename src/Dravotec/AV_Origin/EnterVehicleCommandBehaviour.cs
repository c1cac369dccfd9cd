using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Triggers the player to enter a vehicle
    /// </summary>
    public class EnterVehicleCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private SplineVehicleBehaviour _vehicle = null;
        [SerializeField] private bool _instant = false;

        private EnterVehicleCommand _command;

        private void Awake()
        {
        }

        protected override void Start()
        {
            base.Start();

            // Built late so the vehicle's controller exists; executing before then does nothing
            // because _command is still null.
            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _command = new EnterVehicleCommand(gameState.VehicleSystem, _vehicle.VehicleController, _instant);
            }, GameStartPriorities.lateInteractablesPriority);
            // Late because the vehicle might not have a controller ready at start
        }

        protected override void DoExecute()
        {
            if (_command != null)
            {
                _command.Execute();
            }
        }
    }
}
