/*
 * Event data carrying an animation event's name and one string parameter, both fixed at
 * construction.
 */
using System;

namespace Dravotec.AV_Origin
{
	public class AnimationEventArgs : EventArgs
	{
		public string EventName { get; private set; }
		public string Parameter { get; private set; }

		public AnimationEventArgs(string eventName, string parameterValue)
		{
			EventName = eventName;
			Parameter = parameterValue;
		}
	}
}
