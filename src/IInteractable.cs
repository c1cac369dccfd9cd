/// <summary>
/// Contract for objects that report whether interaction is possible and carry it out.
/// </summary>
public interface IInteractable
{
	void Interact();
	bool CanInteract();
}
