/*
 * Counts a TimeSpan down once per frame in Update by Time.deltaTime while active and not paused,
 * raising updatedEvent with the before and after values each frame. On reaching zero it raises
 * completedEvent and then stops, which raises stoppedEvent and zeroes both times. StartTimer first
 * stops any running countdown, so a restart raises stopped before started. Destroying the
 * component stops it.
 */
using System;
using UnityEngine;
using Dravotec;

public class TimerBehaviour : MonoBehaviour, IPausable, IStoppable, ITimer {
    public event ContextEventHandler<ITimer> startedEvent;
    public event ContextEventHandler<ITimer> completedEvent;
    public event ContextEventHandler<IStoppable> stoppedEvent;
    public event ContextEventHandler<IPausable> pausedEvent;
    public event ContextEventHandler<IPausable> unpausedEvent;
    public event EventHandler<UpdatedEventArgs> updatedEvent;

    public bool IsActive { get; private set; }
    public bool IsPaused { get; private set; }
    public TimeSpan TotalTime { get; private set; }
    public TimeSpan TimeLeft { get; private set; }

    void OnDestroy() {
        Stop();
    }

    public void StartTimer(TimeSpan time) {
        if (time.Ticks < 0) {
            throw new ArgumentException("timeSeconds");
        }

        // Stop any current timers
        Stop();

        IsActive = true;
        TotalTime = time;
        TimeLeft = TimeSpan.FromTicks(TotalTime.Ticks);

        EventHelper.RaiseEvent(this, startedEvent);

        // If counting 0 time, just stop it
        if (time.Ticks == 0) {
            EventHelper.RaiseEvent(this, completedEvent);
            Stop();
        }
    }

    public void ResetTimer(TimeSpan time) {
        // Unlike StartTimer, it raises no started event, does not stop first and keeps IsPaused. A
        // zero time still completes and stops at once.
        IsActive = true;
        TotalTime = time;
        TimeLeft = TimeSpan.FromTicks(TotalTime.Ticks);

        // If counting 0 time, just stop it
        if (time.Ticks == 0) {
            EventHelper.RaiseEvent(this, completedEvent);
            Stop();
        }
    }

    public void Stop() {
        // Does nothing on an inactive timer, so stoppedEvent fires once per run.
        if (IsActive) {
            IsActive = false;
            IsPaused = false;
            TotalTime = new TimeSpan();
            TimeLeft = new TimeSpan();

            EventHelper.RaiseEvent(this, stoppedEvent);
        }
    }

    public void Pause() {
        if (IsActive && !IsPaused) {
            IsPaused = true;
            EventHelper.RaiseEvent(this, pausedEvent);
        }
    }

    public void Unpause() {
        if (IsActive && IsPaused) {
            IsPaused = false;
            EventHelper.RaiseEvent(this, unpausedEvent);
        }
    }

    void Update() {
        if (IsActive && !IsPaused) {
            var previousTimeLeft = TimeLeft;

            // Count down
            TimeLeft = TimeSpan.FromSeconds(Math.Max(TimeLeft.TotalSeconds - Time.deltaTime, 0d));

            EventHelper.RaiseEvent(this, updatedEvent, new UpdatedEventArgs(this, previousTimeLeft, TimeLeft));

            // Check for completion
            if (TimeLeft.Ticks <= 0) {
                // Raised before Stop, so completed handlers still see IsActive true and TotalTime
                // set.
                EventHelper.RaiseEvent(this, completedEvent);
                Stop();
            }
        }
    }

    public class UpdatedEventArgs : EventArgs {
        public UpdatedEventArgs(ITimer timer, TimeSpan previousTimeLeft, TimeSpan timeLeft) {
            Timer = timer;
            PreviousTimeLeft = previousTimeLeft;
            TimeLeft = timeLeft;
        }

        public ITimer Timer { get; private set; }
        public TimeSpan PreviousTimeLeft { get; private set; }
        public TimeSpan TimeLeft { get; private set; }
    }
}
