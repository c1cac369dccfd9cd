/*
 * Acts as a trigger fired by stealth detection. When every condition passes, or the list is empty,
 * it raises enter and then exit at once, so listeners see a one-off pulse per detection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class StealthDetectedTriggerBehaviour : StealthDetectedBehaviour, ITrigger
	{
		public event EventHandler<EventArgs> OnTriggerEnterEvent;
		public event EventHandler<EventArgs> OnTriggerExitEvent;

		[SerializeField]
		private List<Condition> _conditions;

		protected override void OnStealthActorDetected(IStealthActor actor, IStealthVolume volume)
		{
			for (int i = 0; i < _conditions.Count; i++)
			{
				if (!_conditions[i].Passes)
				{
					return;
				}
			}

			EventHelper.RaiseEvent(this, OnTriggerEnterEvent);
			EventHelper.RaiseEvent(this, OnTriggerExitEvent);
		}
	}
}
