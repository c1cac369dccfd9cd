/*
 * Inventory that holds each item as its own entry rather than grouping by name. Adding rejects an
 * item already present and removing rejects one that is absent. Both raise the matching event,
 * with the item as context, after the list changes.
 */
using System;
using System.Collections.Generic;

public class Inventory : IInventory
{
    public event ContextEventHandler<IInventoryItem> OnItemAddedEvent;
    public event ContextEventHandler<IInventoryItem> OnItemRemovedEvent;

    private readonly List<IInventoryItem> _items;

    public Inventory()
    {
        _items = new List<IInventoryItem>();
    }

    public int TotalItemCount
    {
        get { return _items.Count; }
    }

    public IInventoryItem GetItem(int index)
    {
        return _items[index];
    }

    public bool HasItem(IInventoryItem item)
    {
        // List.Contains uses Equals, so an item equal to a stored one counts as present.
        return _items.Contains(item);
    }

    public bool HasItem(string itemName)
    {
        for (int i = 0; i < _items.Count; ++i)
            if (_items[i].ItemName.Equals(itemName))
                return true;

        return false;
    }

    /// <summary>
    /// AddItem rejects an item equal to one already stored, so this is normally 0 or 1.
    /// </summary>
    public int ItemCount(IInventoryItem item)
    {
        int existingItemCounts = 0;
        for (int i = 0; i < _items.Count; ++i)
            if (_items[i].Equals(item))
                existingItemCounts++;

        return existingItemCounts;
    }

    /// <summary>
    /// Several distinct items may share a name, so this can exceed 1.
    /// </summary>
    public int ItemCount(string itemName)
    {
        int existingItemCounts = 0;
        for (int i = 0; i < _items.Count; ++i)
            if (_items[i].ItemName.Equals(itemName))
                existingItemCounts++;

        return existingItemCounts;
    }

    public void AddItem(IInventoryItem item)
    {
        if (HasItem(item))
        {
            throw new InvalidOperationException("Cannot add item to inventory when it is already in the inventory.");
        }

        _items.Add(item);
        EventHelper.RaiseEvent(item, OnItemAddedEvent);
    }

    public void RemoveItem(IInventoryItem item)
    {
        if (!HasItem(item))
        {
            throw new InvalidOperationException("Cannot remove item from inventory when it is not in the inventory.");
        }

        _items.Remove(item);
        EventHelper.RaiseEvent(item, OnItemRemovedEvent);
    }

    public void RemoveItem(string itemName)
    {
        IInventoryItem item = null;
        // Takes the first item with that name; later ones stay.
        for (int i = 0; i < _items.Count; ++i)
        {
            if (_items[i].ItemName.Equals(itemName))
            {
                item = _items[i];
                break;
            }
        }

        if (item == null)
        {
            throw new InvalidOperationException("Cannot remove item from inventory when it is not in the inventory.");
        }

        _items.Remove(item);
        EventHelper.RaiseEvent(item, OnItemRemovedEvent);
    }

    public void ClearItems()
    {
        // Clears before raising events from a copy, so handlers see an empty inventory and may add
        // items without disturbing the loop.
        List<IInventoryItem> itemsClone = new List<IInventoryItem>(_items);
        _items.Clear();

        for (int i = 0; i < itemsClone.Count; ++i)
        {
            EventHelper.RaiseEvent(itemsClone[i], OnItemRemovedEvent);
        }
    }
}
