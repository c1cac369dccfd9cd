/*
 * Event data holding one float progress value, fixed at construction.
 */
using System;

namespace Dravotec.AV_Origin
{
	public class ProgressEventArgs : EventArgs
	{
		public float Progress { get; private set; }

		public ProgressEventArgs(float progress)
		{
			Progress = progress;
		}
	}
}
