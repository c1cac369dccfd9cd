/*
 * Latent command that starts a legacy Animation and reports completion immediately, without
 * waiting for playback to end.
 */
using System;

using UnityEngine;

public class CommandAnimationStart : ILatentCommand
{
    public readonly Animation animation;

    public event ContextEventHandler<ILatentCommand> doneEvent;

    public bool IsExecuting { get; private set; }

    public CommandAnimationStart(Animation animation)
    {
        if (animation == null)
            throw new ArgumentNullException("animator");

        this.animation = animation;
    }

    public void Execute()
    {
        animation.Play();
        // Done is raised right after Play, so listeners continue at once; IsExecuting is never
        // set, and Update and Stop do nothing.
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
