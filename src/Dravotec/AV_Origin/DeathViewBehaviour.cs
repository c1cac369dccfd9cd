/*
 * Turns the player's death and revival into camera and game-state changes. It subscribes to the
 * serialized DeathBehaviour in Awake and unsubscribes in OnDestroy, while the camera and game
 * state arrive later through the gameplay-started callback. Each event handler forwards to OnDeath
 * or OnRevive, which skip any step whose reference has not arrived yet.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Updates view after Death
    /// </summary>
    public class DeathViewBehaviour : MonoBehaviour
    {
        [SerializeField, Header("Components")]
        private DeathBehaviour _deathBehaviour;

        private GameState _gameState;

        private ThirdPersonCameraBehaviour _thirdPersonCamera;

        private void Awake()
        {
            // Needs _deathBehaviour assigned in the Inspector; subscribing in Awake means deaths
            // raised before Start are still heard.
            _deathBehaviour.OnPlayerDiedEvent += HandlePlayerDiedEvent;
            _deathBehaviour.OnPlayerRevivedEvent += HandlePlayerRevivedEvent;
        }

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
            {
                _gameState = gameState;
                _thirdPersonCamera = gameState.ThirdPersonCamera;
            });
        }

        private void OnDestroy()
        {
            _deathBehaviour.OnPlayerDiedEvent -= HandlePlayerDiedEvent;
            _deathBehaviour.OnPlayerRevivedEvent -= HandlePlayerRevivedEvent;
        }

        private void OnDeath()
        {
            // Stop the third person camera looking around etc.
            if (_thirdPersonCamera != null)
            {
                // Look-at stays on while follow is switched off, so the camera keeps facing the
                // character without moving with it.
                _thirdPersonCamera.ThirdPersonCamera.CameraFollowLookAtEnabled = true;
                _thirdPersonCamera.ThirdPersonCamera.CameraFollowEnabled = false;
            }
            // Set the game state to death
            if (_gameState != null)
            {
                // Switches the in-game sub-state machine to the death menu state.
                _gameState.SubStateMachine.SetState((int)EInGameState.DeathMenu);
            }
        }

        private void OnRevive()
        {
            // Return the main camera control
            if (_thirdPersonCamera != null)
            {
                // Restores both look-at and follow.
                _thirdPersonCamera.ThirdPersonCamera.CameraFollowLookAtEnabled = true;
                _thirdPersonCamera.ThirdPersonCamera.CameraFollowEnabled = true;
            }
        }

        private void HandlePlayerDiedEvent(object sender, EventArgs e)
        {
            OnDeath();
        }

        private void HandlePlayerRevivedEvent(object sender, EventArgs e)
        {
            OnRevive();
        }
    }
}
