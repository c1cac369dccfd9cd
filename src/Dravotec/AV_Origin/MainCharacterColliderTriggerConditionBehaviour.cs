/*
 * Tracks whether the main character is inside the sibling collider trigger and offers that as a
 * condition. Awake gets the required MainCharacterColliderTriggerBehaviour on the same GameObject
 * and listens to its enter and exit events. Passes is true from an enter event until the next exit
 * event, and false before any enter.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	[RequireComponent(typeof(MainCharacterColliderTriggerBehaviour))]
	public class MainCharacterColliderTriggerConditionBehaviour : Condition
	{
		private MainCharacterColliderTriggerBehaviour		_mainCharacterColliderTrigger;
		private bool										_inTrigger;

		#region Properties

		public override bool Passes
		{
			get { return _inTrigger; }
		}
		#endregion

		#region Monobehaviour functions

		private void Awake()
		{
			_mainCharacterColliderTrigger = this.GetComponent<MainCharacterColliderTriggerBehaviour>();

			_mainCharacterColliderTrigger.OnTriggerEnterEvent += HandleOnTriggerEnterEvent;
			_mainCharacterColliderTrigger.OnTriggerExitEvent += HandleOnTriggerExitEvent;
		}

		/// <summary>
		/// Unsubscribes from the component found in Awake, so the trigger keeps no handlers for a
		/// destroyed object.
		/// </summary>
		private void OnDestroy()
		{
			_mainCharacterColliderTrigger.OnTriggerEnterEvent -= HandleOnTriggerEnterEvent;
			_mainCharacterColliderTrigger.OnTriggerExitEvent -= HandleOnTriggerExitEvent;
		}
		#endregion

		#region Handlers

		private void HandleOnTriggerEnterEvent (object sender, EventArgs e)
		{
			_inTrigger = true;
		}

		private void HandleOnTriggerExitEvent (object sender, EventArgs e)
		{
			_inTrigger = false;
		}
		#endregion
	}
}
