/*
 * Latent command that fires an Animator trigger and reports itself done in the same call.
 */
using System;

using UnityEngine;

public class CommandAnimationTrigger : ILatentCommand
{
    public readonly string triggerName;

    public readonly Animator animator;

    public event ContextEventHandler<ILatentCommand> doneEvent;

    public bool IsExecuting { get; private set; }

    public CommandAnimationTrigger(Animator animator, string triggerName)
    {
        // The name is checked before the animator, so with both missing the name error is the one
        // thrown; an empty name is also rejected.
        if (String.IsNullOrEmpty(triggerName))
            throw new ArgumentNullException("triggerName");
        if (animator == null)
            throw new ArgumentNullException("animator");

        this.animator = animator;
        this.triggerName = triggerName;
    }

    public void Execute()
    {
        animator.SetTrigger(triggerName);
        // Completion is raised immediately after the trigger is set, not when any resulting
        // transition finishes.
        EventHelper.RaiseEvent(this, doneEvent);
    }

    public void Update()
    {
        // Not being used
    }

    public void Stop()
    {
        // Not being used
    }
}
