using System;

/// <summary>
/// Something that completes once its condition passes.
/// </summary>
public interface ICompletable
{
    event EventHandler<EventArgs> completedEvent;

    bool IsCompleted { get; }

    bool CanComplete();

    void Complete();
}
