/*
 * Passes while the main character's collider is inside this object's trigger collider. Enter and
 * exit callbacks track this by comparing against a collider fetched once gameplay starts.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    [RequireComponent(typeof(Collider))]
	public class InTriggerVolumeCondition : Condition
	{
		private bool _isInTrigger;
		private Collider _targetCollider;

		public override bool Passes { get { return _isInTrigger; } }

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent((gameState) => {
				_targetCollider = gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController;
			});
		}
		
		private void OnTriggerEnter(Collider other)
		{
			// Before gameplay starts _targetCollider is null, so no entering collider matches.
			if (other == _targetCollider) {
				_isInTrigger = true;
			}
		}
		
		private void OnTriggerExit(Collider other)
		{
			if (other == _targetCollider) {
				_isInTrigger = false;
			}
		}
	}
}
