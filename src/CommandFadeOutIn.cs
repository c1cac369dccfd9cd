/*
 * Latent command that asks a Fader to fade out and back in and reports done when the fader signals
 * completion. Execute subscribes to the fader's done event and starts the fade; the handler
 * unsubscribes and raises this command's doneEvent. Stop cancels an ongoing fade and raises
 * doneEvent itself.
 */
using System;

using UnityEngine;

public class CommandFadeOutIn : ILatentCommand
{
    private readonly Fader fader;
    private readonly float fadeTime;
    private readonly float blackTime;
    private readonly float delay;

    public event ContextEventHandler<ILatentCommand> doneEvent;

    public bool IsExecuting { get; private set; }

    /// <summary>
    /// blackTime and delay default to 0, giving a fade out followed directly by a fade in.
    /// </summary>
    public CommandFadeOutIn(Fader fader, float fadeTime, float blackTime = 0, float delay = 0)
    {
        if (fader == null)
            throw new ArgumentNullException("fader");

        this.fader = fader;
        this.fadeTime = fadeTime;
        this.blackTime = blackTime;
        this.delay = delay;
    }

    public void Execute()
    {
        IsExecuting = true;
        // Subscribing before starting the fade ensures a completion the fader reports is not
        // missed.
        fader.doneFadingEvent += HandleDoneFadingEvent;
        fader.FadeOutIn(fadeTime, blackTime, delay);
    }

    private void HandleDoneFadingEvent(object sender, EventArgs e)
    {
        // Unsubscribing here keeps a later fade on the same fader from raising this command's done
        // again.
        fader.doneFadingEvent -= HandleDoneFadingEvent;
        IsExecuting = false;
        EventHelper.RaiseEvent(this, doneEvent);
    }

    public void Update()
    {
        // Not being used
    }

    public void Stop()
    {
        // Stopping a command that is not running is an error rather than a no-op.
        if (!IsExecuting)
            throw new InvalidOperationException("Cannot Stop() if !IsExecuting");

        // The handler is detached before stopping the fader so any completion it reports during
        // Stop cannot raise doneEvent a second time.
        fader.doneFadingEvent -= HandleDoneFadingEvent;
        fader.Stop();
        IsExecuting = false;
        EventHelper.RaiseEvent(this, doneEvent);
    }
}
