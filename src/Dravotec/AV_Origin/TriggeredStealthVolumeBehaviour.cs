/*
 * A stealth volume whose inside-state comes from the trigger components on the same object. It
 * counts as occupied from an enter event until an exit event, for any actor, since the actor
 * itself is not checked.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class TriggeredStealthVolumeBehaviour : StealthVolumeBehaviour, IStealthVolume
	{
		private ITrigger[] _triggers;
		private bool _isInTrigger;

		public Vector3 Position
		{
			get { return transform.position; }
		}

		public override IStealthVolume StealthVolume
		{
			get { return this; }
		}

		public bool IsInVolume(IStealthActor actor)
		{
			return _isInTrigger;
		}

		protected virtual void Awake()
		{
			if (_triggers == null)
			{
				// Triggers are gathered from this object and subscribed here, and OnDestroy
				// unsubscribes the same set.
				_triggers = GetComponents<ITrigger>();
			}
			if (_triggers != null)
			{
				for (int i = 0; i < _triggers.Length; i++)
				{
					_triggers[i].OnTriggerEnterEvent += HandleTriggerEnterEvent;
					_triggers[i].OnTriggerExitEvent += HandleTriggerExitEvent;
				}
			}
		}

		protected virtual void OnDestroy()
		{
			if (_triggers != null)
			{
				for (int i = 0; i < _triggers.Length; i++)
				{
					_triggers[i].OnTriggerEnterEvent -= HandleTriggerEnterEvent;
					_triggers[i].OnTriggerExitEvent -= HandleTriggerExitEvent;
				}
			}
		}

		private void HandleTriggerEnterEvent(object sender, EventArgs e)
		{
			// Enter and exit only set and clear one flag, so with several triggers an exit from
			// any one of them clears it.
			if (!_isInTrigger)
			{
				_isInTrigger = true;
			}
		}

		private void HandleTriggerExitEvent(object sender, EventArgs e)
		{
			if (_isInTrigger)
			{
				_isInTrigger = false;
			}
		}
	}
}
