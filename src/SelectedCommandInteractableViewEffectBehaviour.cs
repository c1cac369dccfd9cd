/*
 * Component wrapper that builds the selection effect from its two inspector-assigned commands and
 * forwards each update to it.
 */
using UnityEngine;

public class SelectedCommandInteractableViewEffectBehaviour : InteractableViewEffectBehaviour
{
    private SelectedCommandInteractableViewEffect effect;
    public CommandBehaviour onSelectedCommand;
    public CommandBehaviour onDeselectedCommand;

    public override void OnUpdate(IInteractableView view)
    {
        // Created on the first update only; reassigning the command fields later has no effect.
        effect = effect ?? new SelectedCommandInteractableViewEffect(onSelectedCommand, onDeselectedCommand);
        effect.OnUpdate(view);
    }
}
