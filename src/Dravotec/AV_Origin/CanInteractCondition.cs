/*
 * Decides whether the character may interact with an item by reading several motion states taken
 * from one CharacterMotionSystemBehaviour. The constructor caches those states and builds the
 * grounded and not-crouched sub-conditions, and Passes combines them freshly on each read.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// A conditional setup to check that it is ok to interact with a item. 
	/// </summary>
	public class CanInteractCondition : ICondition
	{
		private readonly ICharacterMotionSystem _motionController;
		private readonly ICondition _groundedCondition;
		private readonly ICondition _crouchedCondition;
		private readonly BasedCharacterMotionState _basedCharacterState;
		private readonly MountedCharacterMotionState _mountedCharacterState;
		private readonly GrappleCharacterMotionState _grappleCharacterState;
		
		public CanInteractCondition (CharacterMotionSystemBehaviour motionController)
		{
			if (motionController == null) {
				throw new ArgumentNullException ("motionController");
			}
			
			_motionController = motionController.CharacterMotionSystem;
			_basedCharacterState = motionController.BasedMotionState;
			_mountedCharacterState = motionController.MountedMotionState;
			_grappleCharacterState = motionController.GrappleMotionState;
			
			_groundedCondition = new GroundedCondition(motionController.CharacterMotionSystem);
			_crouchedCondition = new NegativeCondition (new CrouchedCondition (motionController.CrouchMotionState));
		}
		
		public bool Passes
		{ 
			get {
				// Passes needs either the based state active while grounded, or the mounted state
				// active. In every case the character must also be not crouched, have no queued
				// action, have grapple inactive and not be throwing. For example, mounted but
				// crouched fails.
				return ((_basedCharacterState.IsActive && _groundedCondition.Passes) || _mountedCharacterState.IsActive) && 
						(_crouchedCondition.Passes && !_motionController.HasQueuedAction && !_grappleCharacterState.IsActive) &&
						!_grappleCharacterState.IsThrowing;
			}
		}
	}
}
