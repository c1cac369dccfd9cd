/*
 * A pullable that can always be pulled, never completes and always reports zero progress; its
 * methods only turn calls into events. Pull raises the pull event and then calls Stop, so every
 * pull is a single step followed by a stop event. Nothing here raises the progress event, and
 * Reset and OnUpdate do nothing.
 */
using System;

namespace Dravotec.AV_Origin
{
	public class PoolLogPullable : IPullable
	{
		public event EventHandler<EventArgs>         OnStartPullingEvent;
		public event EventHandler<EventArgs>         OnPullEvent;
		public event EventHandler<ProgressEventArgs> OnPullProgressChangedEvent;
		public event EventHandler<EventArgs>         OnPullCompletedEvent;
		public event EventHandler<EventArgs>         OnStopPullingEvent;

		public bool CanPull      { get { return true; } }
		public bool IsCompleted  { get { return false; } }
		public float PullProgress{ get { return 0.0f; } }

		public void Start()
		{
			EventHelper.RaiseEvent(this, OnStartPullingEvent, EventArgs.Empty);
		}

		public void Stop()
		{
			EventHelper.RaiseEvent(this, OnStopPullingEvent, EventArgs.Empty);
		}

		public void Pull()
		{
			EventHelper.RaiseEvent(this, OnPullEvent, EventArgs.Empty);
			
			Stop();
		}

		public void SetCompleted()
		{
			EventHelper.RaiseEvent(this, OnPullCompletedEvent, EventArgs.Empty);
		}

		public void Reset()
		{
		}

		public void OnUpdate()
		{
		}
	}
}
