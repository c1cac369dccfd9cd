using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	[RequireComponent(typeof(Collider))]
	public class MainCharacterColliderTriggerBehaviour : MonoBehaviour, ITrigger
	{
		[SerializeField]
		private List<Condition>	_conditions = null;			//conditions required for the trigger to fire

		private Collider[]		_triggers;					//collider(s) used to trigger. All colliders must have isTrigger be true.
		private Collider		_targetCollider;			//collider that will trigger this script (in this case we are using the main character as the trigger)
		private bool			_triggered;					//if we are in enter or exit state
		private int				_enterCount;				//count of enter calls

		[SerializeField]
		private bool			_triggerOnce = true;		//if the trigger can trigger more than once

		#region ITrigger Members

		public event EventHandler<EventArgs>	OnTriggerEnterEvent;
		public event EventHandler<EventArgs>	OnTriggerExitEvent;

		#endregion


		#region Monobehaviour functions
		/// <summary>
		/// Setup the necessary components here.
		/// </summary>
		protected virtual void Awake()
		{
			// Every Collider on this object is collected, so each must be set as a trigger; they
			// are enabled only once gameplay has started.
			_triggers = GetComponents<Collider>();
		}

		private void Start()
		{
			//subscribe to the gameplay started event
			GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState)
			                                            {
				//set our target collider
				_targetCollider = gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController;

				//enable the trigger collider
				for (int i=0; i < _triggers.Length; i++) 
				{
					_triggers[i].enabled = true;
				}
			});
		}

		/// <summary>
		/// Fires the enter event only for the main character's controller and only while every
		/// condition passes. With _triggerOnce set it fires at most once per lifetime.
		/// </summary>
		private void OnTriggerEnter(Collider other)
		{
			if (enabled == false)
				return;

			//if the character is the triggering object
			if (other == _targetCollider && ConditionsMet())
			{
				//dont't trigger if the trigger was already triggered
				if ((_triggerOnce == false) || (_triggered == false))
				{
					//raise the Trigger event
					EventHelper.RaiseEvent(this, OnTriggerEnterEvent, EventArgs.Empty);

					_triggered = true;
				}

				// The count rises even when the event is suppressed, so the exit logic still pairs
				// correctly with overlapping colliders.
				_enterCount++;
			}

		}

		/// <summary>
		/// The exit event fires only when the count is about to drop from 1 to 0, meaning the
		/// character has left the last overlapping collider. Example: two colliders give enter,
		/// enter (count 2), then exit (1, no event), then exit (0, event).
		/// </summary>
		private void OnTriggerExit(Collider other)
		{
			if (enabled == false)
				return;

			//if the character is the triggering object
			if (other == _targetCollider && _enterCount > 0)
			{
				// Conditions are not checked on exit, so every counted enter is paired with an
				// exit even if a condition fails while the character is inside.
				if (_enterCount == 1)
				{
					//raise the Trigger event
					EventHelper.RaiseEvent(this, OnTriggerExitEvent, EventArgs.Empty);
				}

				_enterCount--;
			}
		}
		#endregion

		/// <summary>
		/// Checks the list of all conditions
		/// </summary>
		/// <returns>true if all conditions passes, false otherwise</returns>
		private bool ConditionsMet()
		{
			// With an empty list this returns true; a null list throws.
			for (int i=0; i < _conditions.Count; i++) 
			{
				if (_conditions [i].Passes == false)
					return false;
			}

			return true;
		}
	}
}
