/*
 * Wraps a plain ICommand as a latent command that finishes in the same call it starts.
 */
using System;

using UnityEngine;

public class CommandLatentAdapter : ILatentCommand
{
    private ICommand command;

    public event ContextEventHandler<ILatentCommand> doneEvent;

    public bool IsExecuting { get; private set; }

    public CommandLatentAdapter(ICommand command)
    {
        if (command == null)
            throw new ArgumentNullException("command");

        this.command = command;
    }

    public void Execute()
    {
        command.Execute();
        // Done is raised right after the wrapped command returns, regardless of anything it
        // started asynchronously.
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
