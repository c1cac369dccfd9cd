/*
 * Reports a single whip attachment. The first tether point change sets a flag and unsubscribes,
 * and the first read of Passes after that returns true and clears the flag, so every later read is
 * false.
 */
using System;
using Dravotec.Common.RopeSwing;

namespace Dravotec.AV_Origin
{
	public class TutorialWhipAttachedCondition : ICondition
	{
		private bool _hasAttached;

		public TutorialWhipAttachedCondition(IRopeSwingController ropeSwingController)
		{
			if (ropeSwingController == null)
				throw new ArgumentNullException("ropeSwingController");

			ropeSwingController.OnTetherPointChanged += HandleTetherPointChangedEvent;
		}

		public bool Passes 
		{
			get
			{
				if(_hasAttached)
				{
					_hasAttached = false;
					return true;
				}
				return false;
			}
		}

		private void HandleTetherPointChangedEvent(IRopeSwingController ropeSwingController)
		{
			ropeSwingController.OnTetherPointChanged -= HandleTetherPointChangedEvent;
			_hasAttached = true;
		}
	}
}
