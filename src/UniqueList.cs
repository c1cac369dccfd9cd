using System.Collections.Generic;

/// <summary>
/// List that holds each item at most once.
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
}
