/*
 * Tracks one interactable's interaction state: the conditions that must all pass before it starts,
 * the latent commands run while it lasts, and the input names that trigger it. Interact raises the
 * start event and then ends at once when no commands are registered. When StopsAutomatically is
 * true, it instead executes every command and stays interacting until each one reports done.
 * Update must be called each frame to drive running commands, and StopInteracting ends an
 * interaction early; both endings raise the end event through OnInteractionStopped.
 */
using System;
using System.Collections.Generic;

public class InteractableModel
{
    private readonly List<ICondition> interactionConditions = new List<ICondition>();
    private readonly List<ILatentCommand> interactionCommands = new List<ILatentCommand>();
    /// <summary>
    /// Commands started by the current interaction that have not yet raised doneEvent; empty while
    /// idle.
    /// </summary>
    private readonly List<ILatentCommand> busyInteractionCommands = new List<ILatentCommand>();
    private readonly List<string> interactionNames = new List<string>();

    public event EventHandler<EventArgs> interactionEvent;
    public event EventHandler<EventArgs> interactionEndEvent;

    public InteractableModel()
    {
        // Commands run and end the interaction on their own by default. When this is false,
        // Interact executes no commands and, unless none are registered, the interaction lasts
        // until StopInteracting is called.
        StopsAutomatically = true;
    }

    public bool CanInteract
    {
        get
        {
            // Every condition must pass; an empty condition list always allows interaction.
            return IsInteracting == false && interactionConditions.Find(c => !c.Passes) == null;
        }
    }

    public bool StopsAutomatically { get; set; }

    public bool IsInteracting { get; private set; }

    public List<string> InteractionNames
    {
        get
        {
            return this.interactionNames;
        }
    }

    public void AddInteractionName(string interactionName)
    {
        InteractionNames.Add(interactionName);
    }

    public void Interact()
    {
        if (IsInteracting)
        {
            throw new InvalidOperationException("Cannot Interact() when IsInteracting");
        }
        if (!CanInteract)
        {
            throw new InvalidOperationException("Cannot Interact() when !CanInteract");
        }

        IsInteracting = true;
        EventHelper.RaiseEvent(this, interactionEvent);

        if (interactionCommands.Count == 0)
        {
            // With no commands, the end event follows the start event within this call, so
            // IsInteracting is false again on return.
            OnInteractionStopped();
        }
        if (StopsAutomatically)
        {
            busyInteractionCommands.AddRange(interactionCommands);
            busyInteractionCommands.ForEach(c => c.doneEvent += HandleDoneExecutingEvent);
            // A command that completes inside Execute raises doneEvent at once, which edits
            // busyInteractionCommands, so the loop walks a copy. If every command finishes
            // synchronously, the interaction ends before Interact returns.
            var busyInteractionCommandsCopy = new List<ILatentCommand>(busyInteractionCommands);
            busyInteractionCommandsCopy.ForEach(c => c.Execute());
        }
    }

    public void Update()
    {
        // Only commands still running are updated; the list is empty when idle. A command that
        // finishes during its update removes itself from the busy list, so the loop walks a copy.
        new List<ILatentCommand>(busyInteractionCommands).ForEach(c => c.Update());
    }

    void HandleDoneExecutingEvent(ILatentCommand command)
    {
        command.doneEvent -= HandleDoneExecutingEvent;
        if (busyInteractionCommands.Contains(command))
        {
            busyInteractionCommands.Remove(command);
        }
        // Only the last command to finish ends the interaction. With two commands, the first to
        // finish just leaves one in the list.
        if (busyInteractionCommands.Count == 0)
        {
            OnInteractionStopped();
        }
    }

    public void StopInteracting()
    {
        if (!IsInteracting)
        {
            throw new InvalidOperationException("Cannot StopInteraction() when !IsInteracting");
        }
        OnInteractionStopped();
    }

    public void AddInteractionCommand(ILatentCommand command)
    {
        // Duplicates are not rejected.
        interactionCommands.Add(command);
    }

    public void RemoveInteractionCommand(ILatentCommand command)
    {
        if (!ContainsInteractionCommand(command))
        {
            throw new InvalidOperationException("Cannot RemoveInteractionConditions() when ContainsInteractionConditions() == false");
        }
        interactionCommands.Remove(command);
    }

    public bool ContainsInteractionCommand(ILatentCommand command)
    {
        return interactionCommands.Contains(command);
    }

    public void AddInteractionConditions(ICondition condition)
    {
        interactionConditions.Add(condition);
    }

    public void RemoveInteractionConditions(ICondition condition)
    {
        if (!ContainsInteractionConditions(condition))
        {
            throw new InvalidOperationException("Cannot RemoveInteractionConditions() when ContainsInteractionConditions() == false");
        }
        interactionConditions.Remove(condition);
    }

    public bool ContainsInteractionConditions(ICondition condition)
    {
        return interactionConditions.Contains(condition);
    }

    private void OnInteractionStopped()
    {
        // Handlers on commands still busy are detached, so a command that finishes later does not
        // end another interaction.
        busyInteractionCommands.ForEach(c => c.doneEvent -= HandleDoneExecutingEvent);
        busyInteractionCommands.Clear();
        IsInteracting = false;
        EventHelper.RaiseEvent(this, interactionEndEvent);
    }
}
