/*
 * Drives one dialog window through the dialog-controller interface. It re-raises the window's
 * opened and closed events with the controller as sender, and raises its own pre-open event before
 * each open. Awake subscribes to the window and OnDestroy unsubscribes, so overrides need the base
 * call to keep the two paired.
 */
using UnityEngine;
using Dravotec.AV_Origin;

public class DialogControllerBehaviour : MonoBehaviour, IDialogController
{
    [SerializeField]
    protected DialogWindowBehaviour dialogWindow;

    public event ContextEventHandler<DialogControllerBehaviour> OnPreDialogWindowOpenedEvent;
    public event ContextEventHandler<DialogControllerBehaviour> OnDialogWindowOpenedEvent;
    public event ContextEventHandler<DialogControllerBehaviour> OnDialogWindowClosededEvent;

    public bool IsOpen { get {return dialogWindow.IsOpen;} }

    protected virtual void Awake()
    {
        dialogWindow.OnDialogWindowClosededEvent += HandleDialogWindowClosededEvent;
        dialogWindow.OnDialogWindowOpenedEvent += HandleDialogWindowOpenedEvent;
    }

    protected virtual void OnDestroy()
    {
        dialogWindow.OnDialogWindowClosededEvent -= HandleDialogWindowClosededEvent;
        dialogWindow.OnDialogWindowOpenedEvent -= HandleDialogWindowOpenedEvent;
    }

    private void HandleDialogWindowOpenedEvent(DialogWindowBehaviour sender)
    {
        EventHelper.RaiseEvent(this, OnDialogWindowOpenedEvent);
    }

    private void HandleDialogWindowClosededEvent(DialogWindowBehaviour sender)
    {
        EventHelper.RaiseEvent(this, OnDialogWindowClosededEvent);
    }

    public virtual void OpenDialog(DialogInfo dialogInfo)
    {
        // The window's Open throws while it is already open, so any current dialog is closed
        // first. That close runs the dialog's close callback and the closed event before the
        // pre-open event fires.
        CloseDialog();
        EventHelper.RaiseEvent(this, OnPreDialogWindowOpenedEvent);
        dialogWindow.Open(dialogInfo);
    }

    public virtual void CloseDialog()
    {
        if (dialogWindow.IsOpen)
        {
            dialogWindow.Close();
        }
    }
}
