/*
 * Starts countdowns by adding one TimerBehaviour component per request to this game object. Each
 * timer gets a bridge that forwards its updates and completion to the caller's delegates. The
 * bridge stops its timer in three cases: the update delegate returns false, the timer completes,
 * or it is stopped from outside. The bridge then raises timerStopped. The owner answers by
 * removing the bridge from activeTimers and destroying the component, and OnDestroy stops every
 * bridge still registered.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Starts countdown timers as components on this game object and removes them once they end.
/// </summary>
public class CountdownStarterBehaviour : MonoBehaviour, ICountdownStarter
{
    /// <summary>
    /// Holds one timer together with the caller's delegates, and reports through timerStopped when
    /// that timer has been stopped.
    /// </summary>
    private class TimerCallbackBridge
    {
        public TimerCallbackBridge(TimerBehaviour timer, TimerUpdatedDelegate onTimerUpdated, TimerCompletedDelegate onTimerCompleted)
        {
            if(timer == null)
                throw new ArgumentNullException("timer");

            Timer = timer;
            Timer.updatedEvent += HandleTimerUpdatedEvent;
            Timer.completedEvent += HandleTimerCompletedEvent;
            Timer.stoppedEvent += HandleTimerStoppedEvent;
            OnTimerUpdated = onTimerUpdated;
            OnTimerCompleted = onTimerCompleted;

        }

        public TimerBehaviour Timer { get; private set; }

        public TimerUpdatedDelegate OnTimerUpdated { get; private set; }

        public TimerCompletedDelegate OnTimerCompleted { get; private set; }

        public event ContextEventHandler<TimerBehaviour> timerCompleted;

        public event ContextEventHandler<TimerBehaviour> timerStopped;

		public void StopTimer()
		{
            // Removing these handlers before stopping means later update or completion events from
            // this timer no longer reach the caller's delegates.
            Timer.updatedEvent -= HandleTimerUpdatedEvent;
            Timer.completedEvent -= HandleTimerCompletedEvent;
            Timer.Stop();
            EventHelper.RaiseEvent(Timer, timerStopped);
		}

        private void HandleTimerUpdatedEvent(object sender, TimerBehaviour.UpdatedEventArgs e)
		{
			TimerUpdatedDelegate tempEvent = OnTimerUpdated;
			if(tempEvent != null)
			{
				// The delegate receives the current time left, the previous time left and the
				// total time; returning false cancels the countdown.
				if (tempEvent(Timer.TimeLeft, e.PreviousTimeLeft, Timer.TotalTime) == false)
				{
					StopTimer();
				}
			}
		}

        private void HandleTimerCompletedEvent(ITimer timer)
		{
			TimerCompletedDelegate tempEvent = OnTimerCompleted;
			if(tempEvent != null)
				tempEvent();

            StopTimer();
		}

        private void HandleTimerStoppedEvent(IStoppable timer)
		{
            StopTimer();
		}
    }

    private Dictionary<TimerBehaviour, TimerCallbackBridge> activeTimers = new Dictionary<TimerBehaviour, TimerCallbackBridge>();

	private void OnDestroy()
	{
        // ToList copies the bridges first, because each StopTimer leads to HandleTimerEnded, which
        // removes entries from activeTimers during the loop.
        activeTimers.Values.ToList().ForEach(timer => {
			timer.StopTimer();
        });
		
		activeTimers.Clear();
	}

	public ITimer StartCountdown(TimeSpan time, TimerCompletedDelegate onTimerCompleted, TimerUpdatedDelegate onTimerUpdated = null)
	{
		// A zero span is accepted and only negative spans are rejected.
		if (time.Ticks < 0)
			throw new ArgumentException("timeSeconds");

		if (onTimerCompleted == null)
			throw new ArgumentNullException("onTimerCompleted");

		TimerBehaviour timer = gameObject.AddComponent<TimerBehaviour>();
		TimerCallbackBridge cb = new TimerCallbackBridge(timer, onTimerUpdated, onTimerCompleted);
        cb.timerCompleted += HandleTimerEnded;
        cb.timerStopped += HandleTimerEnded;
		// The bridge is registered before the timer starts, so HandleTimerEnded can find and
		// remove it whenever the timer ends.
		activeTimers.Add(timer, cb);
		timer.StartTimer(time);
		return timer;
	}

    private void HandleTimerEnded(TimerBehaviour timer)
	{
		if(timer != null)
		{
            // A timer missing from the dictionary is still destroyed below.
            if (activeTimers.ContainsKey(timer))
            {
                activeTimers[timer].timerCompleted -= HandleTimerEnded;
                activeTimers[timer].timerStopped -= HandleTimerEnded;
                activeTimers.Remove(timer);
            }

            // Destroy removes only the timer component, not this game object.
            Destroy(timer);
		}
	}
}
