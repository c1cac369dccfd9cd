using System;

/// <summary>
/// The view of a message box; it raises closeRequestedEvent when the player asks to close it.
/// </summary>
public interface IMessageBoxView : IGUIElement
{
    event EventHandler<EventArgs> closeRequestedEvent;
}
