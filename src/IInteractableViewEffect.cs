/// <summary>
/// Shows a view's state, e.g. its selection, and is updated with the view each frame.
/// </summary>
public interface IInteractableViewEffect
{
    void OnUpdate(IInteractableView view);
}
