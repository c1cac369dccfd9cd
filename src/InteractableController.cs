/*
 * Keeps the registered interactable views, picks which one is selected and turns button presses
 * into interactions. Each Update first asks the selector for one view, which is skipped while any
 * model is interacting so that all views are deselected. It then updates every view and model and
 * starts interactions from per-interactable shortcut buttons when nothing is interacting, and
 * finally from the selected view's interaction names. While any blocker returns true SelectedView
 * is null, so only shortcuts can start an interaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class InteractableController
{
    const float minSelectionDegrees = 20f;

    /// <summary>
    /// Callback polled through IsInteractionBlocked; returning true hides the selected view.
    /// </summary>
    public delegate bool isBlockingInteraction();

    IInteractableSelector interactableSelector;
    readonly List<Interactable> interactables = new List<Interactable>();
    readonly IList<IInteractableView> interactableViews = new List<IInteractableView>();
    readonly List<isBlockingInteraction> _interactionBlockers = new List<isBlockingInteraction>();

    public InteractableController(IInteractableSelector interactableSelector)
    {
        SetInteractableSelector(interactableSelector);
    }

    public bool IsInteractionBlocked
    {
        get
        {
            // Calls blockers in the order they were added and stops at the first that returns
            // true. With no blockers, interaction is never blocked.
            return _interactionBlockers.Find((blocker) => blocker()) != null;
        }
    }

    public IInteractableView SelectedView
    {
        get
        {
            if (IsInteractionBlocked)
                return null;

            // UpdateSelectionFractions marks at most one view as selected, so the first match is
            // the selection.
            Interactable selectedInteractable = interactables.Find(i => i.View.IsSelected);
            return selectedInteractable != null ? selectedInteractable.View : null;
        }
    }

    public IInteractableView InteractingView
    {
        get
        {
            Interactable interactingInteractable = interactables.Find(i => i.View.InteractableModel.IsInteracting);
            return interactingInteractable != null ? interactingInteractable.View : null;
        }
    }

    public void AddInteractionBlocker(isBlockingInteraction blocker)
    {
        // Delegates compare by method and target, so adding the same method on the same target
        // twice keeps one entry.
        if (!_interactionBlockers.Contains(blocker))
            _interactionBlockers.Add(blocker);
    }

    public void RemoveInteractionBlocker(isBlockingInteraction blocker)
    {
        if (_interactionBlockers.Contains(blocker))
            _interactionBlockers.Remove(blocker);
    }

    public void SetInteractableSelector(IInteractableSelector interactableSelector)
    {
        if (interactableSelector == null)
        {
            throw new ArgumentNullException("interactableSelector");
        }

        this.interactableSelector = interactableSelector;
    }

    public void StopInteracting()
    {
        // Stops every interacting model, not just one; each call raises that model's end event.
        List<IInteractableView> interactingViews = interactables.ConvertAll(i => i.View).FindAll(v => v.InteractableModel.IsInteracting);
        interactingViews.ForEach(v => v.InteractableModel.StopInteracting());
    }

    public void AddInteractable(IInteractableView view)
    {
        if (view == null)
        {
            throw new ArgumentNullException("view");
        }
        if (ContainsView(view))
        {
            throw new InvalidOperationException("Cannot AddView(view) when ContainsView(view) == true");
        }
        // Gets an empty shortcut list, so this interactable can only be triggered while selected.
        interactables.Add(new Interactable(view, new List<string>()));
    }

    public void AddInteractable(IInteractableView view, List<string> shortcuts)
    {
        if (view == null)
        {
            throw new ArgumentNullException("view");
        }
        if (shortcuts == null)
        {
            throw new ArgumentNullException("shortcuts");
        }
        if (ContainsView(view))
        {
            throw new InvalidOperationException("Cannot AddView(view) when ContainsView(view) == true");
        }
        // The list is stored as given, so later changes by the caller change the shortcuts checked
        // in Update.
        interactables.Add(new Interactable(view, shortcuts));
    }

    public void RemoveInteractable(IInteractableView view)
    {
        if (!ContainsView(view))
        {
            throw new InvalidOperationException("Cannot RemoveView(view) when ContainsView(view) == false");
        }
        interactables.RemoveAll(i => i.View == view);
    }

    public bool ContainsView(IInteractableView view)
    {
        return interactables.Find(i => i.View == view) != null;
    }

    public void Update()
    {
        UpdateSelectionFractions();
        interactables.ForEach(i =>
        {
            i.View.Update();
            i.View.InteractableModel.Update();
        });

        // Shortcuts only start interactions while no model is interacting.
        if (InteractingView == null)
        {
            for (int i = 0; i < interactables.Count; ++i)
            {
                Interactable interactable = interactables[i];

                for (int j = 0; j < interactable.Shortcuts.Count; ++j)
                {
                    string shortcut = interactable.Shortcuts[j];

                    // CanInteract is checked per shortcut, so a second shortcut of the same
                    // interactable in the same frame does nothing if the first left it
                    // interacting.
                    if (interactable.View.InteractableModel.CanInteract && InputCacher.GetButtonDown(shortcut, true))
                    {
                        interactable.View.InteractableModel.Interact();
                    }
                }
            }
        }

        // Uses the selection made at the start of this Update, even if a shortcut has started an
        // interaction since then.
        IInteractableView selectedView = SelectedView;
        if (selectedView != null && selectedView.InteractableModel.CanInteract)
        {
            for (int i = 0; i < selectedView.InteractableModel.InteractionNames.Count; ++i)
            {
                string interactionName = selectedView.InteractableModel.InteractionNames[i];

                // CanInteract is checked again per name because an earlier Interact in this loop
                // may have started an interaction, which would make a second Interact throw.
                if (selectedView.InteractableModel.CanInteract && InputCacher.GetButtonDown(interactionName, true))
                {
                    selectedView.InteractableModel.Interact();
                }
            }
        }
    }

    public void UpdateSelectionFractions()
    {
        IInteractableView selectedView = null;
        if (InteractingView == null)
        {
            // The same list is cleared and refilled on every call instead of allocating a new one.
            interactableViews.Clear();
            for (int i = 0; i < interactables.Count; ++i)
            {
                interactableViews.Add(interactables[i].View);
            }
            selectedView = interactableSelector.GetSelectionInteractableView(interactableViews);
        }

        for (int i = 0; i < interactables.Count; ++i)
        {
            var interactableView = interactables[i].View;
            // Clears every other view, so at most one view is selected. If the selector returned
            // null, or if something is interacting, all views end deselected.
            interactableView.IsSelected = interactableView == selectedView;
        }
    }

    private class Interactable
    {
        public Interactable(IInteractableView view, List<string> shortcuts)
        {
            View = view;
            Shortcuts = shortcuts;
        }

        public IInteractableView View { get; private set; }

        public List<string> Shortcuts { get; private set; }
    }
}
