/*
 * Straightens the main character's facing when it leaves a vehicle. Once gameplay starts, it takes
 * the VehicleSystem from the game state and subscribes to its enter and exit events. On exit, it
 * flattens the CharacterController's forward vector onto the horizontal plane and turns the
 * character to face that way. Entering a vehicle changes nothing. OnDestroy unsubscribes only when
 * the gameplay-started callback has stored the system.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class AVVehicleBehaviour : MonoBehaviour
    {
        [SerializeField] private CharacterMotionSystemBehaviour _motionSystem;

        private VehicleSystem _vehicleSystem;

        private void Awake()
        {
        }

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent(OnGameStateStarted);

            void OnGameStateStarted(GameState gameState)
            {
                _vehicleSystem = gameState.VehicleSystem;

                _vehicleSystem.OnEnteredVehicleEvent += HandleEnteredVehicleEvent;
                _vehicleSystem.OnExitedVehicleEvent += HandleExitedVehicleEvent;
            }
        }

        private void OnDestroy()
        {
            if (_vehicleSystem != null)
            {
                _vehicleSystem.OnEnteredVehicleEvent -= HandleEnteredVehicleEvent;
                _vehicleSystem.OnExitedVehicleEvent -= HandleExitedVehicleEvent;
            }
        }

        private void OnEnter()
        {
        }

        private void OnExit()
        {
            var v = _motionSystem.CharacterMotionSystem.CharacterController.transform.forward;
            // Zeroing y keeps only the heading: forward (0, 0.6, 0.8) becomes (0, 0, 0.8), and
            // LookRotation with Vector3.up then gives an upright rotation facing +z.
            v.y = 0;
            _motionSystem.CharacterMotionSystem.CharacterController.transform.rotation = Quaternion.LookRotation(v, Vector3.up);
        }

        private bool InVehicleInputBlocked()
        {
            return true;
        }

        private void HandleEnteredVehicleEvent(object sender, System.EventArgs e)
        {
            OnEnter();
        }

        private void HandleExitedVehicleEvent(object sender, System.EventArgs e)
        {
            OnExit();
        }
    }
}
