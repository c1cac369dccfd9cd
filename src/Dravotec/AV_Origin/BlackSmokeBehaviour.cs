using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Marks the black smoke, a vehicle driven along splines by commands, and makes it known to the
    /// GameState once gameplay starts.
    /// </summary>
    public class BlackSmokeBehaviour : MonoBehaviour
    {
        [SerializeField] private SplineVehicleBehaviour _vehicleBehaviour;

        private GameState _gameState;

        public SplineVehicleBehaviour VehicleBehaviour { get { return _vehicleBehaviour; } }

        private void Start()
        {
            // Registered at the default priority, before the commands that read it at the late
            // interactables priority.
            GameBehaviour.SubscribeGameplayStartedEvent(OnGameStateStarted);

            void OnGameStateStarted(GameState gameState)
            {
                _gameState = gameState;
                _gameState.BlackSmokeBehaviour = this;
            }
        }

        private void OnDestroy()
        {
            if (_gameState != null && _gameState.BlackSmokeBehaviour == this)
            {
                _gameState.BlackSmokeBehaviour = null;
            }
        }
    }
}
