using System;

/// <summary>
/// Raises events on behalf of their owners; a null handler (no subscribers) is ignored.
/// </summary>
public static class EventHelper
{
    public static void RaiseEvent<T>(T context, ContextEventHandler<T> handler)
    {
        if (handler != null)
            handler(context);
    }

    public static void RaiseEvent<TArgs>(object sender, EventHandler<TArgs> handler, TArgs e)
    {
        if (handler != null)
            handler(sender, e);
    }

    public static void RaiseEvent<TSender, TArgs>(TSender sender, EventHandler<TSender, TArgs> handler, TArgs e)
    {
        if (handler != null)
            handler(sender, e);
    }

    public static void RaiseEvent(object sender, EventHandler<EventArgs> handler)
    {
        RaiseEvent(sender, handler, EventArgs.Empty);
    }

    public static void RaiseEvent(object sender, EventHandler handler)
    {
        if (handler != null)
            handler(sender, EventArgs.Empty);
    }

    public static void RaiseEvent(object sender, EventHandler<object, EventArgs> handler)
    {
        RaiseEvent(sender, handler, EventArgs.Empty);
    }
}
