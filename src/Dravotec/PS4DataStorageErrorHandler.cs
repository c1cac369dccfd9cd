/*
 * Turns PS4 save-data errors into in-game dialogs that let the player retry or continue without
 * saving. Save, load and delete errors each map their error type to a localized message and append
 * the numeric code. The two dialog choices call the caller's callback with the matching retry or
 * failed value. Has-data errors show the corrupted-data dialog for one specific code. For any
 * other code, the system error message appears first, and this handler's own retry dialog follows
 * once that message reports a result. The dialog controller arrives through the game-initialized
 * event, so it is null for any error handled before then.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using com.ootii.Input;

using G = Dravotec.AV_Origin;
using Dravotec.AV_Origin;

namespace Dravotec
{
    public class PS4DataStorageErrorHandler : MonoBehaviour, IPS4DataStorageErrorHandler
    {
        /// <summary>
        /// Assigned from the game-initialized event in Awake; null until that event fires.
        /// </summary>
        DialogControllerBehaviour dialogController;

        /// <summary>
        /// Title and button labels shared by every dialog this handler opens.
        /// </summary>
        IString errorString = new LocalizedString("ERROR", "interface");
        IString retryString = new LocalizedString("RETRY", "interface");
        IString continueWithoutSavingString = new LocalizedString("BUTTON_CONTINUEWITHOUTSAVING", "interface");

        /// <summary>
        /// Holds the has-data callback while the system error message is open; only one pending
        /// callback is kept.
        /// </summary>
        private PS4OnHandleHasDataError currentHasDataCallback = null;

        private void Awake()
        {
            GameBehaviour.SubscribeGameBehaviourInitializedEvent((gameBehaviour) =>
            {

                this.dialogController = gameBehaviour.dialogController;
            });
        }

        private void Update()
        {

        }

        public void HandleSaveError(PS4SaveErrorTypes saveError, int errorCode, PS4OnHandleSaveError callback)
        {
            IString baseString;
            switch (saveError)
            {
                case PS4SaveErrorTypes.Canceled:
                    baseString = new LocalizedString("ERROR_DIALOG_SAVE_CANCELED", "interface");
                    break;
                case PS4SaveErrorTypes.Error:
                    baseString = new LocalizedString("ERROR_DIALOG_SAVE_FAILED", "interface");
                    break;
                case PS4SaveErrorTypes.NoSpace:
                    baseString = new LocalizedString("ERROR_DIALOG_SAVE_NOSPACE", "interface");
                    break;
                case PS4SaveErrorTypes.NotMounted:
                    baseString = new LocalizedString("ERROR_DIALOG_SAVE_NOTMOUNTED", "interface");
                    break;
                default:
                    // Any other save error type throws instead of showing a dialog.
                    throw new NotImplementedException("saveError");
            }

            // Message is the localized text followed by the code; with code 5 the second part
            // reads "Error code: 5".
            IString errorDescriptionString = CompositeString.Create("{0} Error code: {1}", baseString, new StaticString(errorCode.ToString()));
            Dictionary<IString, Action> choices = new Dictionary<IString, Action>();

            // Each choice calls the callback with its handling value once the player picks it in
            // the dialog.
            choices.Add(retryString, () =>
            {
                callback(PS4SaveErrorHandleTypes.Retry);
            });
            choices.Add(continueWithoutSavingString, () =>
            {
                callback(PS4SaveErrorHandleTypes.Failed);
            });

            dialogController.OpenDialog(new DialogInfo(errorString, errorDescriptionString, null, choices));
        }

        public void HandleLoadError(PS4LoadErrorTypes loadError, int errorCode, PS4OnHandleLoadError callback)
        {
            IString baseString;
            switch (loadError)
            {
                case PS4LoadErrorTypes.Canceled:
                    baseString = new LocalizedString("ERROR_DIALOG_LOAD_CANCELED", "interface");
                    break;
                case PS4LoadErrorTypes.Corruped:
                    baseString = new LocalizedString("ERROR_DIALOG_LOAD_CORRUPTED", "interface");
                    break;
                case PS4LoadErrorTypes.Error:
                    baseString = new LocalizedString("ERROR_DIALOG_LOAD_ERROR", "interface");
                    break;
                default:
                    throw new NotImplementedException("loadError");
            }

            IString errorDescriptionString = CompositeString.Create("{0} Error code: {1}", baseString, new StaticString(errorCode.ToString()));
            Dictionary<IString, Action> choices = new Dictionary<IString, Action>();

            choices.Add(retryString, () =>
            {
                callback(PS4LoadErrorHandleTypes.Retry);
            });
            choices.Add(continueWithoutSavingString, () =>
            {
                callback(PS4LoadErrorHandleTypes.Failed);
            });

            dialogController.OpenDialog(new DialogInfo(errorString, errorDescriptionString, null, choices));
        }

        public void HandleHasDataError(PS4HasDataErrorTypes hasDataError, uint errorCode, PS4OnHandleHasDataError callback)
        {
            // The code is logged in hexadecimal, the same form the case value below is written in.
            Debug.LogError("HasData Error: " + String.Format("{0:X}", errorCode));

            switch (errorCode)
            {
                // This code gets the in-game corrupted-data dialog directly, without the error
                // number.
                case 0x809F000F:
                    IString baseString = new LocalizedString("ERROR_DIALOG_LOAD_CORRUPTED", "interface");
                    IString errorDescriptionString = CompositeString.Create("{0}", baseString);
                    Dictionary<IString, Action> choices = new Dictionary<IString, Action>();

                    choices.Add(retryString, () =>
                    {
                        callback(PS4HasDataErrorHandleTypes.Retry);
                    });
                    choices.Add(continueWithoutSavingString, () =>
                    {
                        callback(PS4HasDataErrorHandleTypes.Failed);
                    });

                    dialogController.OpenDialog(new DialogInfo(errorString, errorDescriptionString, null, choices));
                    break;
                default:
                    // Other codes show the platform's own error message first; the callback waits
                    // here until that message reports a result.
                    currentHasDataCallback = callback;
                    Sony.PS4.Dialog.Common.OnGotDialogResult += HandleGotDialogResult;
                    Sony.PS4.Dialog.Common.ShowErrorMessage(errorCode);
                    break;
            }
        }

        private void HandleGotDialogResult(Sony.PS4.Dialog.Messages.PluginMessage msg)
        {
            // Unsubscribed on the first result so the handler runs once per shown message.
            Sony.PS4.Dialog.Common.OnGotDialogResult -= HandleGotDialogResult;

            if (currentHasDataCallback != null)
            {
                // Copied and cleared before the dialog opens, so a later result with nothing
                // pending does nothing.
                PS4OnHandleHasDataError callback = currentHasDataCallback;

                currentHasDataCallback = null;

                DisplayHasDataErrorDialog(callback);
            }
        }

        private void DisplayHasDataErrorDialog(PS4OnHandleHasDataError callback)
        {
            // The follow-up dialog uses a generic has-data message with no error code.
            IString errorDescriptionString = CompositeString.Create("{0}", new LocalizedString("ERROR_DIALOG_HASDATA_ERROR", "interface"));
            Dictionary<IString, Action> choices = new Dictionary<IString, Action>();

            choices.Add(retryString, () =>
            {
                callback(PS4HasDataErrorHandleTypes.Retry);
            });
            choices.Add(continueWithoutSavingString, () =>
            {
                callback(PS4HasDataErrorHandleTypes.Failed);
            });

            dialogController.OpenDialog(new DialogInfo(errorString, errorDescriptionString, null, choices));
        }

        public void HandleDeleteError(PS4DeleteErrorTypes deleteError, int errorCode, PS4OnHandleDeleteError callback)
        {
            IString baseString;
            switch (deleteError)
            {
                case PS4DeleteErrorTypes.FailedNoData:
                    // A delete that fails for missing data reuses the corrupted-load message.
                    baseString = new LocalizedString("ERROR_DIALOG_LOAD_CORRUPTED", "interface");
                    break;
                case PS4DeleteErrorTypes.Error:
                    baseString = new LocalizedString("ERROR_DIALOG_DELETE_ERROR", "interface");
                    break;
                default:
                    // Other delete error types throw instead of showing a dialog.
                    throw new NotImplementedException("loadError");
            }


            IString errorDescriptionString = CompositeString.Create("{0} Error code: {1}", baseString, new StaticString(errorCode.ToString()));
            Dictionary<IString, Action> choices = new Dictionary<IString, Action>();

            choices.Add(retryString, () =>
            {
                callback(PS4DeleteErrorHandleTypes.Retry);
            });
            choices.Add(continueWithoutSavingString, () =>
            {
                callback(PS4DeleteErrorHandleTypes.Failed);
            });

            dialogController.OpenDialog(new DialogInfo(errorString, errorDescriptionString, null, choices));
        }
    }
}
