/// <summary>
/// Items held by name; the events are raised with the item added or removed.
/// </summary>
public interface IInventory
{
    event ContextEventHandler<IInventoryItem> OnItemAddedEvent;
    event ContextEventHandler<IInventoryItem> OnItemRemovedEvent;

    int TotalItemCount { get; }

    IInventoryItem GetItem(int index);

    int ItemCount(string itemName);

    void AddItem(IInventoryItem item);

    void RemoveItem(string itemName);
}
