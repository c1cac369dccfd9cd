/*
 * Adds Time.deltaTime to ElapsedTimeSeconds each frame while active. StartStopWatch and Stop
 * toggle that flag, Reset zeroes the total, and each of them raises its event. Reset leaves
 * IsActive unchanged, so a running watch keeps counting from zero.
 */
using System;
using UnityEngine;

/// <summary>
/// Stop watch that counts time in seconds.
/// </summary>
public class StopWatchBehaviour : MonoBehaviour, IResettable, IStoppable, IStopWatch
{
    public bool IsActive { get; private set; }

    public float ElapsedTimeSeconds { get; private set; }

    public event ContextEventHandler<IStoppable> stoppedEvent;

    public event EventHandler<EventArgs> startedEvent;

    public event EventHandler<EventArgs> resettedEvent;

    public void StartStopWatch()
    {
        IsActive = true;
        EventHelper.RaiseEvent(this, startedEvent, new EventArgs());
    }

    public void Stop()
    {
        IsActive = false;
        EventHelper.RaiseEvent(this, stoppedEvent);
    }

    public void Reset()
    {
        ElapsedTimeSeconds = 0f;
        EventHelper.RaiseEvent(this, resettedEvent, new EventArgs());
    }

    void Update()
    {
        if (IsActive)
        {
            // Stop keeps the elapsed time, so starting again resumes from it.
            ElapsedTimeSeconds += Time.deltaTime;
        }
    }
}
