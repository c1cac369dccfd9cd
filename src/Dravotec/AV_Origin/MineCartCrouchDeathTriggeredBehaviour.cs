/*
 * Kills the player when they ride through this volume in a mine cart without crouching. Enter and
 * exit from the TriggeredBehaviour base set _isInVolume, and each LateUpdate checks the vehicle
 * system. Die(false) is called only while the current vehicle is an uncrouched MineCartVehicle and
 * the player is not already dead.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class MineCartCrouchDeathTriggeredBehaviour : TriggeredBehaviour
	{
		private bool			_isInVolume;
		private VehicleSystem	_vehicleSystem;
		private DeathBehaviour	_deathBehaviour;

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState)
			                                            {
				_vehicleSystem = gameState.VehicleSystem;
				_deathBehaviour = gameState.GameplayBehaviour.deathBehaviour;
			});
		}

		protected override void OnGameTriggerEnter()
		{
			_isInVolume = true;
		}

		protected override void OnGameTriggerExit()
		{
			_isInVolume = false;
		}

		private void LateUpdate()
		{
			if (_isInVolume == true && _vehicleSystem.IsInVehicle == true)
			{
				// The as cast gives null for any other vehicle type, so those vehicles are never
				// checked.
				MineCartVehicle vehicle = _vehicleSystem.CurrentVehicleController.Vehicle as MineCartVehicle;

				if (vehicle != null)
				{
					if (vehicle.IsCrouched == false)
					{
						if (_deathBehaviour.IsDead == false)
						{
							_deathBehaviour.Die(false);
						}
					}
				}
			}
		}
	}
}
