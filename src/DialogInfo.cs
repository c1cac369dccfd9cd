/*
 * Holds a dialog's title, message, close callback and a map from button label to action; a null
 * action gives a button that only closes the dialog.
 */
using System;
using System.Collections.Generic;

public class DialogInfo
{
    public DialogInfo(IString title, IString message, Action onDialogClosed, bool addOkButton = true)
    {
        Title = title;
        Message = message;
        OnDialogClosed = onDialogClosed;
        Buttons = new Dictionary<IString, Action>();
        if (addOkButton)
        {
            // OkString creates a new localized string on each access.
            Buttons.Add(OkString, null);
        }
    }

    public DialogInfo(IString title, IString message, Action onDialogClosed, Dictionary<IString, Action> buttons)
    {
        Title = title;
        Message = message;
        OnDialogClosed = onDialogClosed;
        // The map is copied, so later edits to the caller's dictionary leave this dialog
        // unchanged.
        Buttons = new Dictionary<IString, Action>(buttons);
    }

    public IString Title { get; private set; }
    public IString Message { get; private set; }
    public Action OnDialogClosed { get; private set; }
    public Dictionary<IString, Action> Buttons { get; set; }
    public static IString OkString { get { return new LocalizedString("OK", "interface"); } }
}
