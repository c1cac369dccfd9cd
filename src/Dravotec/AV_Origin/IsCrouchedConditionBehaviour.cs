/*
 * Passes while the main character's crouch motion state is active. The state is fetched on
 * gameplay start, and until then Passes returns false.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Condition which passes if player is crouched.
	/// </summary>
	public class IsCrouchedConditionBehaviour : Condition
	{
		private CrouchCharacterMotionState _crouchMotionState;

		public override bool Passes { get { return _crouchMotionState != null && _crouchMotionState.IsActive; } }

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent((gameState) => {
			    _crouchMotionState = gameState.MainCharacterMotionSystem.CrouchMotionState;
			});
		}
	}
}
