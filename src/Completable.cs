/*
 * Tracks whether something is completed, with a condition for when it may complete and a command
 * to run on completion. Callers ask CanComplete, then call Complete, which marks it done, runs the
 * consequence and raises completedEvent.
 */
using System;

using UnityEngine;

public class Completable : ICompletable
{
    private bool isCompleted = false;
    private ICondition completeCondition;
    private ICommand completedConcequence;

    public event EventHandler<EventArgs> completedEvent;

    /// <summary>
    /// Passing isCompleted true restores an already completed state, making CanComplete false from
    /// the start.
    /// </summary>
    public Completable(ICondition completeCondition, ICommand completedConcequence, bool isCompleted = false)
    {
        if (completeCondition == null)
            throw new ArgumentNullException("completeCondition");
        if (completedConcequence == null)
            throw new ArgumentNullException("completedConcequence");

        this.completeCondition = completeCondition;
        this.completedConcequence = completedConcequence;
        this.isCompleted = isCompleted;
    }

    public bool IsCompleted
    {
        get
        {
            return isCompleted;
        }
    }

    public bool CanComplete()
    {
        // The completion flag is checked first, so the condition is not evaluated once completed.
        return !IsCompleted && completeCondition.Passes;
    }

    /// <summary>
    /// Complete does not consult CanComplete; each call runs the consequence and raises the event
    /// again.
    /// </summary>
    public void Complete()
    {
        // The flag is set before the consequence runs, so code reacting to it already sees
        // IsCompleted as true.
        isCompleted = true;
        completedConcequence.Execute();
        EventHelper.RaiseEvent(this, this.completedEvent);
    }
}
