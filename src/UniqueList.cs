using System.Collections.Generic;

/// <summary>
/// List that holds each item at most once: adding an item it already holds does nothing.
/// </summary>
public class UniqueList<T>
{
    private readonly List<T> items = new List<T>();

    public int Count
    {
        get { return items.Count; }
    }

    public T this[int index]
    {
        get { return items[index]; }
    }

    public bool Add(T item)
    {
        if (items.Contains(item))
        {
            return false;
        }

        items.Add(item);
        return true;
    }

    public bool Remove(T item)
    {
        return items.Remove(item);
    }

    public bool Contains(T item)
    {
        return items.Contains(item);
    }
}
