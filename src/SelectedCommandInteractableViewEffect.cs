/*
 * Runs one command when a view becomes selected and another when it is deselected, reacting only
 * to changes seen between calls.
 */
using System;

public class SelectedCommandInteractableViewEffect : IInteractableViewEffect
{
    private readonly ICommand onSelectedCommand;
    private readonly ICommand onDeselectedCommand;
    /// <summary>
    /// Starts false, so a view that is already selected on the first call fires the selected
    /// command, while an unselected one fires nothing.
    /// </summary>
    private bool previousSelected = false;

    public SelectedCommandInteractableViewEffect(ICommand onSelectedCommand, ICommand onDeselectedCommand)
    {
        if (onSelectedCommand == null)
        {
            throw new NullReferenceException("onSelectedCommand");
        }
        if (onDeselectedCommand == null)
        {
            throw new NullReferenceException("onDeselectedCommand");
        }
        this.onSelectedCommand = onSelectedCommand;
        this.onDeselectedCommand = onDeselectedCommand;
    }

    public void OnUpdate(IInteractableView view)
    {
        if (previousSelected != view.IsSelected)
        {
            if (view.IsSelected)
            {
                onSelectedCommand.Execute();
            }
            else
            {
                onDeselectedCommand.Execute();
            }
            previousSelected = view.IsSelected;
        }
    }
}
