/*
 * Inventory that groups items by ItemName, storing one entry per name with a count instead of one
 * entry per item. The first item added under a name becomes the group's representative, and later
 * items with that name only raise the count. Lookups by object compare against representatives,
 * lookups by name compare ItemName, and every add or remove raises the matching event with an item
 * as context.
 */
using System;
using System.Collections.Generic;

public class GroupedInventory : IInventory
{
    public event ContextEventHandler<IInventoryItem> OnItemAddedEvent;
    public event ContextEventHandler<IInventoryItem> OnItemRemovedEvent;

    private readonly List<GroupedInventoryItem> _items;

    public GroupedInventory()
    {
        _items = new List<GroupedInventoryItem>();
    }

    public int TotalItemCount
    {
        // Counts groups, not items: three items added under one name give 1.
        get { return _items.Count; }
    }

    public IInventoryItem GetItem(int index)
    {
        return _items[index].InventoryItem;
    }

    /// <summary>
    /// Compares references against each group's representative only, so an item that only
    /// incremented an existing group is not found here.
    /// </summary>
    public bool HasItem(IInventoryItem item)
    {
        for (int i = 0; i < _items.Count; ++i)
            if (_items[i].InventoryItem == item)
                return true;

        return false;
    }

    public bool HasItem(string itemName)
    {
        for (int i = 0; i < _items.Count; ++i)
            if (_items[i].InventoryItem.ItemName.Equals(itemName))
                return true;

        return false;
    }

    /// <summary>
    /// Returns the whole group's count when the item Equals that group's representative, and 0
    /// otherwise.
    /// </summary>
    public int ItemCount(IInventoryItem item)
    {
        for (int i = 0; i < _items.Count; ++i)
            if (_items[i].InventoryItem.Equals(item))
                return _items[i].ItemCount;

        return 0;
    }

    public int ItemCount(string itemName)
    {
        for (int i = 0; i < _items.Count; ++i)
            if (_items[i].InventoryItem.ItemName.Equals(itemName))
                return _items[i].ItemCount;

        return 0;
    }

    public void AddItem(IInventoryItem item)
    {
        if (HasItem(item))
        {
            throw new InvalidOperationException("Cannot add item to inventory when it is already in the inventory.");
        }

        // The same object was rejected above. A different object whose name is already in use only
        // increments that group and is not stored itself.
        GroupedInventoryItem groupedInventoryItem = GetItemGroup(item.ItemName);
        if (groupedInventoryItem != null)
        {
            groupedInventoryItem.AddItem();
        }
        else
        {
            groupedInventoryItem = new GroupedInventoryItem(item);
            _items.Add(groupedInventoryItem);
        }

        EventHelper.RaiseEvent(item, OnItemAddedEvent);
    }

    public void RemoveItem(IInventoryItem item)
    {
        if (!HasItem(item))
        {
            throw new InvalidOperationException("Cannot remove item from inventory when it is not in the inventory.");
        }

        // Removal decrements the group carrying the item's name. The entry and its representative
        // stay until the count reaches 0.
        GroupedInventoryItem groupedInventoryItem = GetItemGroup(item.ItemName);
        if (groupedInventoryItem != null)
        {
            groupedInventoryItem.RemoveItem();

            if (groupedInventoryItem.ItemCount == 0)
            {
                _items.Remove(groupedInventoryItem);
            }
        }

        EventHelper.RaiseEvent(item, OnItemRemovedEvent);
    }

    public void RemoveItem(string itemName)
    {
        if (!HasItem(itemName))
        {
            throw new InvalidOperationException("Cannot remove item from inventory when it is not in the inventory.");
        }

        GroupedInventoryItem groupedInventoryItem = GetItemGroup(itemName);
        if (groupedInventoryItem != null)
        {
            groupedInventoryItem.RemoveItem();

            if (groupedInventoryItem.ItemCount == 0)
            {
                _items.Remove(groupedInventoryItem);
            }
        }

        // The event carries the group's representative, which is still in hand here even if the
        // group was just removed from the list.
        EventHelper.RaiseEvent(groupedInventoryItem.InventoryItem, OnItemRemovedEvent);
    }

    public void ClearItems()
    {
        // Clears first and raises events from a copy, so handlers see an empty inventory. One
        // event is raised per group, whatever its count.
        List<GroupedInventoryItem> itemsClone = new List<GroupedInventoryItem>(_items);
        _items.Clear();

        for (int i = 0; i < itemsClone.Count; ++i)
        {
            EventHelper.RaiseEvent(itemsClone[i].InventoryItem, OnItemRemovedEvent);
        }
    }

    private GroupedInventoryItem GetItemGroup(string itemName)
    {
        for (int i = 0; i < _items.Count; ++i)
            if (_items[i].InventoryItem.ItemName.Equals(itemName))
                return _items[i];

        return null;
    }

    /// <summary>
    /// Pairs the first item added under a name with how many items share that name, starting at 1.
    /// </summary>
    private class GroupedInventoryItem
    {
        public GroupedInventoryItem(IInventoryItem inventoryItem)
        {
            InventoryItem = inventoryItem;
            ItemCount = 1;
        }

        public IInventoryItem InventoryItem { get; private set; }
        public int ItemCount { get; private set; }

        public void AddItem()
        {
            ItemCount += 1;
        }

        public void RemoveItem()
        {
            ItemCount -= 1;
        }
    }
}
