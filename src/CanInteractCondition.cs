/// <summary>
/// Reports whether the wrapped interactable model currently allows interaction, reading CanInteract
/// afresh on each Passes call.
/// </summary>
public class CanInteractCondition : ICondition
{
    private InteractableModel interactableModel;

    public CanInteractCondition(InteractableModel interactableModel)
    {
        this.interactableModel = interactableModel;
    }

    public bool Passes
    {
        get { return interactableModel.CanInteract; }
    }
}
