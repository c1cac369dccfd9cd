using System;

/// <summary>
/// Called on each update of a countdown; returning false stops it.
/// </summary>
public delegate bool TimerUpdatedDelegate(TimeSpan timeLeft, TimeSpan previousTimeLeft, TimeSpan totalTime);
