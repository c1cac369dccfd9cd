using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Event args for when a message has been added to console
/// </summary>
public class MessageAddedEventArgs : EventArgs
{
    private ConsoleMessage message;

    public MessageAddedEventArgs(ConsoleMessage message)
    {
        this.message = message;
    }

    public ConsoleMessage Message { get { return message; } }
}

/// <summary>
/// Model class for console functionalities
/// </summary>
public class ConsoleModel
{
    /// <summary>
    /// Raised when a new message has been added to the console
    /// </summary>
    public event EventHandler<MessageAddedEventArgs> raiseMessageAddedEvent;

    /// <summary>
    /// Raised when all the messages have been cleared from the console.
    /// </summary>
    public event EventHandler<EventArgs> raiseMessagesClearedEvent;

    protected List<ConsoleMessage> messageList = new List<ConsoleMessage>();

    /// <summary>
    /// The read only list of the messages in the console
    /// </summary>
    public ReadOnlyCollection<ConsoleMessage> MessageList { get { return messageList.AsReadOnly(); } }

    public ConsoleMessage GetMessage(Predicate<ConsoleMessage> match)
    {
        return messageList.Find(match);
    }

    public bool HasMessage(Predicate<ConsoleMessage> match)
    {
        return GetMessage(match) != null;
    }

    /// <summary>
    /// Adds a message to the console
    /// </summary>
    public void AddMessage(ConsoleMessage message)
    {
        // Newest first: index 0 is always the latest message.
        messageList.Insert(0, message);
        EventHelper.RaiseEvent(this, raiseMessageAddedEvent, new MessageAddedEventArgs(message));
    }

    public bool RemoveMessage(ConsoleMessage message)
    {
        return messageList.Remove(message);
    }

    /// <summary>
    /// Remove and add the message at the top
    /// </summary>
    public bool RenewMessage(ConsoleMessage message)
    {
        // Removes and re-inserts at index 0 so the message becomes the newest; AddMessage raises
        // the added event again, before TimeLastModified is updated.
        if (messageList.Contains(message))
        {
            RemoveMessage(message);
            AddMessage(message);
            message.TimeLastModified = DateTime.Now;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Clears the messages from the console
    /// </summary>
    public void ClearMessages()
    {
        messageList.Clear();
        EventHelper.RaiseEvent(this, raiseMessagesClearedEvent, new EventArgs());
    }

    /// <summary>
    /// Removes matches, then trims from the end to keep at most maxMessageAmount newest; 0 or less
    /// means no cap. E.g. 7 left with a cap of 5 drops the 2 oldest. No cleared event is raised.
    /// </summary>
    public void ClearMessages(Predicate<ConsoleMessage> match, int maxMessageAmount = 0)
    {
        if (messageList.Count > 0)
        {
            messageList.RemoveAll(match);

            if (maxMessageAmount > 0 && messageList.Count > maxMessageAmount)
            {
                messageList.RemoveRange(maxMessageAmount, messageList.Count - maxMessageAmount);
            }
        }
    }
}
