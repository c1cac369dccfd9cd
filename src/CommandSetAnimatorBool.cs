/*
 * Latent command that sets an Animator bool parameter and reports itself done in the same call.
 */
using System;

using UnityEngine;

public class CommandSetAnimatorBool : ILatentCommand
{
    public readonly string paramName;

    public readonly Animator animator;

    public readonly bool value;

    public event ContextEventHandler<ILatentCommand> doneEvent;

    public bool IsExecuting { get; private set; }

    public CommandSetAnimatorBool(Animator animator, string paramName, bool value)
    {
        // The parameter name is validated before the animator; an empty name counts as missing.
        if (String.IsNullOrEmpty(paramName))
            throw new ArgumentNullException("paramName");
        if (animator == null)
            throw new ArgumentNullException("animator");

        this.animator = animator;
        this.paramName = paramName;
        this.value = value;
    }

    public void Execute()
    {
        animator.SetBool(paramName, value);
        // Done follows immediately after the parameter is set; IsExecuting is never set and Update
        // and Stop do nothing.
        EventHelper.RaiseEvent(this, doneEvent);
    }

    public void Update()
    {
        // Not being used.
    }

    public void Stop()
    {
        // Not being used
    }
}
