using System;

/// <summary>
/// One button of a dialog window: its text, the action it runs, and whether it is shown and
/// selected.
/// </summary>
public interface IDialogWindowButton
{
    bool IsSelected { get; }

    void Select();

    void SetText(IString text);

    void SetAction(Action buttonAction);

    void SetEnabled(bool enabled);
}
