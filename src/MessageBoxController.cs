/*
 * Keeps a queue of message boxes and shows one at a time. The front of messageBoxes is the open
 * box; OnUpdate updates it and, once it should close, removes it and opens the next. Shown and
 * hidden events are raised through the OpenMessageBox setter and on close.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MessageBoxController : MonoBehaviour, IGUIElement
{
    public event EventHandler<EventArgs> messageBoxShownEvent;
    public event EventHandler<EventArgs> messageBoxHiddenEvent;

    private HUD hud;
    private MessageBox openMessageBox = null;
    private List<MessageBox> messageBoxes = new List<MessageBox>();

    public List<MessageBox> MessageBoxes { get { return messageBoxes; } }
    public MessageBox OpenMessageBox
    {
        get { return openMessageBox; }
        set
        {
            openMessageBox = value;
            if (openMessageBox != null)
            {
                // This is raised on any non-null assignment, including when AddMessageBox
                // reassigns the box that is already open.
                EventHelper.RaiseEvent(this, messageBoxShownEvent);
            }
        }
    }

    public MessageBox AddMessageBox(IMessageBoxView view, List<Condition> closeConditions)
    {
        MessageBox messageBox = new MessageBox(view, closeConditions);
        messageBoxes.Add(messageBox);
        OpenMessageBox = OpenMessageBox ?? messageBoxes[0];

        return messageBox;
    }

    public void OnUpdate()
    {
        if (OpenMessageBox != null)
        {
            OpenMessageBox.Update();

            if (OpenMessageBox.ShouldClose)
            {
                // Index 0 is removed because this class only ever opens messageBoxes[0]; the
                // hidden event fires before the next box is opened and raises its shown event.
                messageBoxes.RemoveAt(0);
                OpenMessageBox = null;
                EventHelper.RaiseEvent(this, messageBoxHiddenEvent);

                OpenMessageBox = (messageBoxes.Count > 0) ? messageBoxes[0] : null;
            }
        }
    }

    public void Draw()
    {
        if (OpenMessageBox != null)
        {
            OpenMessageBox.Draw();
        }
    }

    public bool IsOverView(float x, float y)
    {
        return OpenMessageBox != null && OpenMessageBox.IsOverView(x, y);
    }

    public bool HasMessageBox(MessageBox messageBox)
    {
        return messageBoxes.Contains(messageBox);
    }
}
