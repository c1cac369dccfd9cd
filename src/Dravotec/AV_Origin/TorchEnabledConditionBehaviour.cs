/*
 * Passes when the game mechanics settings report the torch enabled. The settings are captured when
 * gameplay starts, and until then Passes is false.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class TorchEnabledConditionBehaviour : Condition
	{
		private GameMechanicsSettings _gameMechanicsSettings;

		public override bool Passes { get { return _gameMechanicsSettings == null ? false : _gameMechanicsSettings.TorchEnabled; } }

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent((gameState) => {
				_gameMechanicsSettings = gameState.GameplayBehaviour.gameMechanicsSettings;
			});
		}
	}
}
