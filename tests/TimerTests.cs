/*
 * Places a countdown starter and a stopwatch and steps frames. The assertions assume 30 frames a
 * second, so 15 steps are half a second and 30 steps are one. The countdown's time-left callback
 * is recorded to check that it ends at zero.
 */
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>§19 timers: a started countdown reports its time left and completes; a stopwatch counts while it runs.</summary>
public class TimerTests : TestScene
{
    [Fact]
    public void StartedCountdownCompletesAndItsTimerGoes()
    {
        CountdownStarterBehaviour starter = Place<CountdownStarterBehaviour>("Countdowns");
        int completions = 0;
        var timeLeft = new List<double>();
        ITimer timer = starter.StartCountdown(TimeSpan.FromSeconds(1), () => completions++, (left, previous, total) => { timeLeft.Add(left.TotalSeconds); return true; });

        Host.Step(15);
        Assert.Equal(0, completions);
        // Halfway through the one-second countdown, about 0.5 s is left.
        Assert.InRange(timer.TimeLeft.TotalSeconds, 0.4, 0.6);

        Host.Step(20);
        // After 35 frames in all, the countdown has completed exactly once, its timer is inactive
        // and its TimerBehaviour is gone from the starter.
        Assert.Equal(1, completions);
        Assert.Equal(0d, timeLeft[timeLeft.Count - 1]);
        Assert.False(timer.IsActive);
        Assert.Null(starter.GetComponent<TimerBehaviour>());
        Assert.Empty(errors);
    }

    [Fact]
    public void StopWatchCountsOnlyWhileRunning()
    {
        StopWatchBehaviour watch = Place<StopWatchBehaviour>("Watch");
        Host.Step(5);
        Assert.Equal(0f, watch.ElapsedTimeSeconds);

        watch.StartStopWatch();
        Host.Step(30);
        watch.Stop();
        Host.Step(30);
        // The 30 frames after Stop add nothing, so elapsed time stays at the one second the watch
        // ran.
        Assert.Equal(1f, watch.ElapsedTimeSeconds, 3);
    }
}
