/*
 * Queues dialogs that arrive while the window is open and opens them one at a time, each after the
 * window reports the previous one closed. The base controller would instead close the open dialog
 * and replace it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Dravotec.AV_Origin;

namespace Dravotec.AV_Origin
{
    public class QueueDialogControllerBehaviour : DialogControllerBehaviour, IDialogController
    {
        private Queue<DialogInfo> _dialogQueue = new Queue<DialogInfo>();
        
        protected override void Awake()
        {
            base.Awake();
            // This is a private handler separate from the base's, so both run on close: the base
            // re-raises the closed event and this one opens the next dialog.
            dialogWindow.OnDialogWindowClosededEvent += HandleDialogWindowClosededEvent;
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            dialogWindow.OnDialogWindowClosededEvent -= HandleDialogWindowClosededEvent;
        }     
        
        //Override function
        public override void OpenDialog(DialogInfo dialogInfo)
        {
            if(dialogWindow.IsOpen)
            {
                _dialogQueue.Enqueue(dialogInfo);
            }
            else
            {
                base.OpenDialog(dialogInfo);
            }
        }
        private void OpenNextDialog()
        {
            if(!dialogWindow.IsOpen && _dialogQueue.Count > 0)
            {
                // Opens the window directly, so the controller's pre-open event is not raised for
                // queued dialogs.
                dialogWindow.Open(_dialogQueue.Dequeue());
            }
        }     
        private void HandleDialogWindowClosededEvent(DialogWindowBehaviour window)
        {
            OpenNextDialog();
        }
    }
}
