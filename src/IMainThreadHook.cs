using System;

/// <summary>
/// Raises raiseUpdateEvent on the main thread, so work begun on another thread can finish there.
/// </summary>
public interface IMainThreadHook
{
	event EventHandler<EventArgs> raiseUpdateEvent;
}
