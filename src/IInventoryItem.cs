/// <summary>
/// An item held in an inventory, known by its name.
/// </summary>
public interface IInventoryItem
{
    string ItemName { get; }
}
