/// <summary>
/// Called when a countdown has run out.
/// </summary>
public delegate void TimerCompletedDelegate();
