using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Handles the associated trigger behaviour. On game trigger functions will be called only if all conditions pass on the ITrigger component.
	/// </summary>
	public abstract class TriggeredBehaviour : MonoBehaviour
	{
		private ITrigger[]	_triggers;			//all about triggering...
		private bool		_isInTrigger;		//if the character is in the trigger or not

		#region Abstract protected functions
		protected abstract void OnGameTriggerEnter();
		protected abstract void OnGameTriggerExit();
		#endregion

		#region Monobehaviour
		/// <summary>
		/// Setup the necessary components here.
		/// </summary>
		protected virtual void Awake()
		{
			// _triggers is filled in Awake here, so subclasses overriding Awake must call
			// base.Awake or no events will arrive.
			if (_triggers == null)
			{
				//get all ITriggers on this gameobject
				_triggers = this.GetComponents<ITrigger>();
			}

			if (_triggers != null)
			{
				//for each trigger
				for (int i=0; i < _triggers.Length; i++)
				{
					//subscribe to the on trigger enter/exit events
					_triggers[i].OnTriggerEnterEvent += HandleTriggerEnterEvent;
					_triggers[i].OnTriggerExitEvent += HandleTriggerExitEvent;
				}
			}
		}

		protected virtual void OnDestroy()
		{
			if (_triggers != null)
			{
				//for each trigger
				for (int i=0; i < _triggers.Length; i++)
				{
					//unsubscribe from the on trigger enter/exit events
					_triggers[i].OnTriggerEnterEvent -= HandleTriggerEnterEvent;
					_triggers[i].OnTriggerExitEvent -= HandleTriggerExitEvent;
				}
			}
		}
		#endregion

		#region Handlers
		/// <summary>
		/// Handles the on trigger enter event.
		/// </summary>
		private void HandleTriggerEnterEvent(object sender, EventArgs e)
		{
			// Collapses repeated enter events from several triggers into one OnGameTriggerEnter
			// until an exit comes.
			if (_isInTrigger == false)
			{
				OnGameTriggerEnter();

				// The flag is set after the call, so an enter raised again from inside
				// OnGameTriggerEnter would run it a second time.
				_isInTrigger = true;
			}
		}

		/// <summary>
		/// Handles the on trigger exit event.
		/// </summary>
		private void HandleTriggerExitEvent(object sender, EventArgs e)
		{
			// An exit with no matching enter is ignored, so OnGameTriggerExit never runs twice in
			// a row.
			if (_isInTrigger == true)
			{
				OnGameTriggerExit();

				_isInTrigger = false;
			}

		}
		#endregion
	}
}
