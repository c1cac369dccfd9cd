using System;
using System.Collections.Generic;

namespace Dravotec
{
	public class XboxOneConnectedStorageErrorHandler : IXboxOneDataStorageErrorHandler
	{
		DialogControllerBehaviour dialogController;

		IString errorString = new LocalizedString("ERROR", "interface");
		IString retryString = new LocalizedString("RETRY", "interface");
		IString continueWithoutSavingString = new LocalizedString("BUTTON_CONTINUEWITHOUTSAVING", "interface");

		public XboxOneConnectedStorageErrorHandler(DialogControllerBehaviour dialogController)
		{
			if (dialogController == null)
				throw new ArgumentNullException("dialogController");

			this.dialogController = dialogController;
		}

		public void HandleSaveError (XboxOneSaveErrorTypes saveError, int errorCode, Storage.ConnectedStorageStatus? status, XboxOneOnHandleSaveError callback)
		{
			IString message;

			switch (saveError)
			{
				case XboxOneSaveErrorTypes.FailedConvertBinary:
					message = new LocalizedString("ERROR_DIALOG_SAVE_FAILED", "interface");
					break;
				case XboxOneSaveErrorTypes.Error:
#if(UNITY_XBOXONE || UNITY_GAMECORE)
					if (status.HasValue)
						GetErrorMessage(status.Value, out errorCode, out message);
					else
						message = new LocalizedString("ERROR_DIALOG_SAVE_FAILED", "interface");
#else
					message = null;
#endif
					break;
				default:
					throw new NotImplementedException("saveError");
			}

			IString savingerrorMessage = CompositeString.Create("{0} Error code: {1}", message, new StaticString(errorCode.ToString()));

			var dialogButtonsDictionary = new Dictionary<IString, Action>();
			dialogButtonsDictionary.Add(retryString, delegate { callback(XboxOneSaveErrorHandleTypes.Retry); });
			dialogButtonsDictionary.Add(continueWithoutSavingString, delegate { callback(XboxOneSaveErrorHandleTypes.Failed); });

			dialogController.OpenDialog(
				new DialogInfo(
				errorString,
				savingerrorMessage,
				null,
				dialogButtonsDictionary));
		}

		public void HandleLoadError (XboxOneLoadErrorTypes loadError, int errorCode, XboxOneOnHandleLoadError callback)
		{
			IString message;

			switch (loadError)
			{
				case XboxOneLoadErrorTypes.Error:
					message = new LocalizedString("ERROR_DIALOG_LOAD_ERROR", "interface");
					break;
				default:
					throw new NotImplementedException("loadError");
			}

			IString errorMessage = CompositeString.Create("{0} Error code: {1}", message, new StaticString(errorCode.ToString()));

			var dialogButtonsDictionary = new Dictionary<IString, Action>();
			dialogButtonsDictionary.Add(retryString, delegate { callback(XboxOneLoadErrorHandleTypes.Retry); });
			dialogButtonsDictionary.Add(continueWithoutSavingString, delegate { callback(XboxOneLoadErrorHandleTypes.Failed); });

			dialogController.OpenDialog(
				new DialogInfo(
				errorString,
				errorMessage,
				null,
				dialogButtonsDictionary));
		}

		public void HandleHasDataError (XboxOneHasDataErrorTypes hasDataError, int errorCode, XboxOneOnHandleHasDataError callback)
		{
			IString message = new LocalizedString("ERROR_DIALOG_HASDATA_ERROR", "interface");
			IString errorMessage = CompositeString.Create("{0} Error code: {1}", message, new StaticString(errorCode.ToString()));

			var dialogButtonsDictionary = new Dictionary<IString, Action>();
			dialogButtonsDictionary.Add(retryString, delegate { callback(XboxOneHasDataErrorHandleTypes.Retry); });
			dialogButtonsDictionary.Add(continueWithoutSavingString, delegate { callback(XboxOneHasDataErrorHandleTypes.Failed); });

			dialogController.OpenDialog(
				new DialogInfo(
				errorString,
				errorMessage,
				null,
				dialogButtonsDictionary));
		}

		public void HandleDeleteError (XboxOneDeleteErrorTypes deleteError, int errorCode, Storage.ConnectedStorageStatus status, XboxOneOnHandleDeleteError callback)
		{
			IString message = new LocalizedString("ERROR_DIALOG_DELETE_ERROR", "interface");
			IString errorMessage = CompositeString.Create("{0} Error code: {1}", message, new StaticString(errorCode.ToString()));

			var dialogButtonsDictionary = new Dictionary<IString, Action>();
			dialogButtonsDictionary.Add(retryString, delegate { callback(XboxOneDeleteErrorHandleTypes.Retry); });
			dialogButtonsDictionary.Add(continueWithoutSavingString, delegate { callback(XboxOneDeleteErrorHandleTypes.Failed); });

			dialogController.OpenDialog(
				new DialogInfo(
				errorString,
				errorMessage,
				null,
				dialogButtonsDictionary));
		}

		void GetErrorMessage (Storage.ConnectedStorageStatus status, out int errorCode, out IString message) {

#if(UNITY_XBOXONE || UNITY_GAMECORE)
			switch (status)
			{
				case Storage.ConnectedStorageStatus.ERROR_FILE_NOT_FOUND:
					errorCode = 1110;
					message = new LocalizedString("ERROR_DIALOG_SAVE_FILENOTFOUND", "interface");
					break;
				case Storage.ConnectedStorageStatus.ERROR_INSUFFICIENT_DISC_SPACE:
					errorCode = 1111;
					message = new LocalizedString("ERROR_DIALOG_SAVE_NOSPACE", "interface");
					break;
				case Storage.ConnectedStorageStatus.ERROR_INVALID_ARGUMENT:
					errorCode = 1112;
					message = new LocalizedString("ERROR_DIALOG_SAVE_FILENOTFOUND", "interface");
					break;
				case Storage.ConnectedStorageStatus.ERROR_INVALID_SANDBOXID:
					errorCode = 1113;
					message = new LocalizedString("ERROR_DIALOG_SAVE_NO_ACCESS", "interface");
					break;
				case Storage.ConnectedStorageStatus.ERROR_INVALID_XBOX_USER:
					errorCode = 1114;
					message = new LocalizedString("ERROR_DIALOG_SAVE_NO_USER", "interface");
					break;
				case Storage.ConnectedStorageStatus.ERROR_INVALID_OPERATION:
					errorCode = 1115;
					message = new LocalizedString("ERROR_DIALOG_SAVE_BUSY", "interface");
					break;
				case Storage.ConnectedStorageStatus.ERROR_NOT_FOUND:
					errorCode = 1116;
					message = new LocalizedString("ERROR_DIALOG_SAVE_FAILED", "interface");
					break;
				case Storage.ConnectedStorageStatus.ERROR_NOT_ENOUGH_MEMORY:
					errorCode = 1117;
					message = new LocalizedString("ERROR_DIALOG_SAVE_NOSPACE", "interface");
					break;
				case Storage.ConnectedStorageStatus.ERROR_OPERATION_CANCELLED:
					errorCode = 1118;
					message = new LocalizedString("ERROR_DIALOG_SAVE_CANCELED", "interface");
					break;
				case Storage.ConnectedStorageStatus.ERROR_INVALID_HANDLE:
					errorCode = 1119;
					message = new LocalizedString("ERROR_DIALOG_SAVE_FAILED", "interface");
					break;
				case Storage.ConnectedStorageStatus.ERROR_QUOTA_EXCEEDED:
					errorCode = 1120;
					message = new LocalizedString("ERROR_DIALOG_SAVE_QUOTA_EXCEEDED", "interface");
					break;
				case Storage.ConnectedStorageStatus.ERROR_FILE_ACCESS_DENIED:
					errorCode = 1121;
					message = new LocalizedString("ERROR_DIALOG_SAVE_FAILED", "interface");
					break;
				case Storage.ConnectedStorageStatus.ERROR_UI_CANCELLED:
					errorCode = 1122;
					message = new LocalizedString("ERROR_DIALOG_SAVE_CANCELED", "interface");
					break;
				default:
					errorCode = 1123;
					message = new LocalizedString("ERROR_DIALOG_SAVE_FAILED", "interface");
					break;
			}
#else
			errorCode = 0;
			message = null;
#endif
 
		}
	}
}
