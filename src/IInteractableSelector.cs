using System.Collections.Generic;

/// <summary>
/// Picks the one view to select among the registered ones, or null for none.
/// </summary>
public interface IInteractableSelector
{
    IInteractableView GetSelectionInteractableView(IList<IInteractableView> interactableViews);
}
