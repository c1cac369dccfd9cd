using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec
{
	/// <summary>
	/// A wrapper around Xbox One's connected storage. Save data is stored per user in a container
	/// named after saveGameDirName.
	/// </summary>
	public class XboxOneConnectedStorageStrategy : MonoBehaviour, IDataStorageStrategy
	{
		/// <summary>
		/// The maximum length of a save file in kB.
		/// </summary>
		private const int maxSaveGameLengthKb = 64;

		/// <summary>
		/// The user facing name of the app-defined saved game folder.
		/// </summary>
		public string saveGameDirName;

		/// <summary>
		/// Save, Load, HasData and Delete all throw while this is null, so SetErrorHandler must be
		/// called before any request.
		/// </summary>
		private IXboxOneDataStorageErrorHandler errorHandler;

		private Storage.CreateConnectedStorageOp currentConnectedStorageOp;
		private Storage.ConnectedStorage currentConnectedStorage;
		/// <summary>
		/// Requests wait in these four lists until storage is ready and nothing else is running.
		/// HandleNextRequest takes deletes first, then existence checks, then loads, then saves.
		/// </summary>
		private List<DataStorageUtility.HasDataRequest> hasDataRequests = new List<DataStorageUtility.HasDataRequest>();
		private List<DataStorageUtility.DeleteRequest> deleteDataRequests = new List<DataStorageUtility.DeleteRequest>();
		private List<DataStorageUtility.LoadRequest> loadDataRequests = new List<DataStorageUtility.LoadRequest>();
		private List<DataStorageUtility.SaveRequest> saveDataRequests = new List<DataStorageUtility.SaveRequest>();

		/// <summary>
		/// -1 means no user; IsInitialized depends on this value being negative.
		/// </summary>
		private int currentUserId = -1;

		/// <summary>
		/// 64 kB is 65536 bytes; save data is converted to an array of this fixed length before it
		/// is queued.
		/// </summary>
		private readonly int maxSaveGameLength = maxSaveGameLengthKb * 1024;

		public bool IsProcessing { get; private set; }

		public bool IsInitialized => currentUserId >= 0;

		public bool IsReady => IsInitialized && HasConnectedStorage;

		public bool IsCreatingConnectedStorage => currentConnectedStorageOp != null;

		public bool HasConnectedStorage => currentConnectedStorage != null;

		/// <summary>
		/// Only one storage operation runs at a time; IsProcessing is set while an async call is
		/// running and cleared in its callback or in the error handler's callback.
		/// </summary>
		public bool CanHandleRequest => IsReady && !IsProcessing;

		private void Awake()
		{
			// Fails at startup so a missing container name never reaches CreateAsync or
			// OpenOrCreateContainer.
			if (string.IsNullOrEmpty(saveGameDirName))
			{
				throw new ArgumentNullException(nameof(saveGameDirName));
			}
		}

        // Update is called once per frame
        void Update()
        {
        }

		/// <summary>
		/// The XboxOneDataStorageStrategy cannot handle requests before an errorHandler is given <br />
		/// Use this method to give the XboxOneDataStorageStrategy an error handler before InitializeSaving is called
		/// </summary>
		/// <param name="errorHandler">A custom error handler that implements the IXboxOneDataStorageErrorHandler interface</param>
		public void SetErrorHandler(IXboxOneDataStorageErrorHandler errorHandler)
        {
			if (errorHandler == null)
			{
				throw new ArgumentNullException(nameof(errorHandler));
			}

			this.errorHandler = errorHandler;
        }

		/// <summary>
		/// Before any data can be loaded or saved this method must be called
		/// so the XboxOneDataStorageStrategy knows to which user id the data is stored.
		/// When a connected storage is already being created the callback is invoked with FailedAlreadyConnecting;
		/// an existing connected storage is invalidated first.
		/// </summary>
		public void InitializeSaving(int currentUserId, DataStorageCreateCallback callback)
		{
			if (currentUserId < 0)
			{
				throw new ArgumentException("currentUserId cannot be smaller than 0");
			}

			if (callback == null)
			{
				throw new ArgumentNullException(nameof(callback));
			}

			// A second creation while one is running would overwrite currentConnectedStorageOp, so
			// the call is refused and the callback gets FailedAlreadyConnecting.
			if (IsCreatingConnectedStorage)
			{
				Debug.LogError("Cannot InitializeSaving when already creating a connected storage");
				callback.Invoke(DataStorageCreateResult.FailedAlreadyConnecting, 1);
				return;
			}

            Debug.Log("InitializeSaving: currentUserId = " + currentUserId);
            if (HasConnectedStorage)
            {
                // Switching users first cancels every queued request, so no request queued for the
                // old user runs against the new user's storage.
                InvalidateConnectedStorage();
            }

            this.currentUserId = currentUserId;
			CreateCurrentUserConnectedStorage(currentUserId, callback); 
		}

		/// <summary>
		/// This method will clear the active user and will end the logic of this strategy until
		/// InitializeSaving is called again
		/// </summary>
		public void TerminateSaving()
		{
            Debug.Log("TerminateSaving");
            // Cleared before invalidating, so IsReady is false even if a callback from a cancelled
            // request queues new work.
            currentUserId = -1;
			if(HasConnectedStorage)
				InvalidateConnectedStorage();
		}

        /// <summary>
        /// Invalidate the currently signed in user. User should be logged in again before
        /// This script can continue using any connected storage functions
        /// </summary>
        private void InvalidateConnectedStorage()
        {
            // Every queued request gets a failure callback before the storage reference is
            // dropped, so no caller is left waiting.
            CancelAllRequests();

            if (HasConnectedStorage)
            {
                currentConnectedStorage.OnUserSignedOut -= HandleUserSignedOut;
                currentConnectedStorage = null;
            }
        }

        /// <summary>
        /// Invalidate the connected storage when its user signs out
        /// </summary>
        private void HandleUserSignedOut(uint userId, Storage.ConnectedStorage self)
        {
            Debug.Log("[XboxOneDataStorageStrategy] HandleUserSignedOut");
            // Unsubscribes on the instance that raised the event, which may no longer be
            // currentConnectedStorage.
            self.OnUserSignedOut -= HandleUserSignedOut;
            InvalidateConnectedStorage();
        }

        private void CreateCurrentUserConnectedStorage(int userId, DataStorageCreateCallback callback)
        {
			if (userId < 0)
			{
				throw new ArgumentException("userId must be 0 or bigger");
			}

			if (callback == null)
			{
				throw new ArgumentNullException(nameof(callback));
			}

			if (IsCreatingConnectedStorage)
			{
				Debug.LogWarning("Cannot create Connected storage, creation is already in progress");
				callback(DataStorageCreateResult.FailedAlreadyConnecting, 2);
				return;
			}

			Debug.Log("[XboxOneDataStorageStrategy] CreateConnectedStorage");

			// Clears the old storage so IsReady stays false until the new storage exists.
			currentConnectedStorage = null;
			currentConnectedStorageOp = Storage.ConnectedStorage.CreateAsync(userId, saveGameDirName, (storage, op) =>
			{
				if (op.Success)
				{
					Debug.Log("[XboxOneDataStorageStrategy] ConnectedStorage Created!");
					currentConnectedStorage = storage;
					// Subscribed only on success, so a sign-out invalidates this storage and
					// cancels all queued requests.
					currentConnectedStorage.OnUserSignedOut += HandleUserSignedOut;
					// Cleared on both paths so a later InitializeSaving is not refused as already
					// connecting.
					currentConnectedStorageOp = null;

					callback(DataStorageCreateResult.Success, op.Result);
					// Requests queued while the storage was being created start now.
					if (CanHandleRequest)
						HandleNextRequest();
				}
				else
				{
					Debug.LogError("[XboxOneDataStorageStrategy] failed to create connected storage: " + op.Result);
					currentConnectedStorageOp = null;
					callback(DataStorageCreateResult.FailedError, op.Result);
				}
			});
		}

		/// <summary>
		/// Save the data using the provided dataName
		/// Because this strategy will cache potential incomming requests the ResultCallback might be called after this
		/// method is already finished.
		/// If the data is currently loading/saving nothing will be done and
		/// the resultCallback will be invoked with false
		/// </summary>
		public void Save(string dataName, string title, IStorableData data, DataStorageSaveResult resultCallback)
		{
			if (errorHandler == null)
			{
				throw new ArgumentNullException("errorHandler == null, call SetErrorHandler first");
			}

			if (string.IsNullOrEmpty(dataName))
			{
				throw new ArgumentNullException(nameof(dataName));
			}

			if (data == null)
			{
				throw new ArgumentNullException(nameof(data));
			}

			if (resultCallback == null)
			{
				throw new ArgumentNullException(nameof(resultCallback));
			}

			// Refused while the same data object has a save or load queued or running, so one
			// object never has two operations at once.
			if (data.IsLoading || data.IsSaving)
			{
				resultCallback.Invoke(false);
				return;
			}

			Debug.Log($"[XboxOneDataStorageStrategy] Save: {dataName}");

            // Fails when the data is larger than maxSaveGameLength; the error handler then chooses
            // retry, success or failure.
            if (DataStorageUtility.ConvertBytesToFixedSizeArray(data.GetBytes(), maxSaveGameLength, out byte[] dataBytes))
            {
                // Set before queueing and cleared only when the save finishes, is cancelled or the
                // error handler answers.
                data.IsSaving = true;
                saveDataRequests.Add(new DataStorageUtility.SaveRequest(dataName, title, dataBytes, data, resultCallback));
                // When storage is not ready or busy, the request stays queued until another
                // request finishes.
                if (CanHandleRequest)
                    HandleNextRequest();
            }
            else
            {
                Debug.LogError($"[XboxOneDataStorageStrategy] SaveData blobToUpdate is bigger than maxLength: Aborting. dataBytes.Length: {dataBytes.Length} maxSaveGameLength: {maxSaveGameLength}");
                errorHandler.HandleSaveError(XboxOneSaveErrorTypes.FailedConvertBinary, 1101, null, (errorHandleType) =>
                {
                    switch (errorHandleType)
                    {
                        case XboxOneSaveErrorHandleTypes.Retry:
                            // A retry calls Save again with the same data, so an object that stays
                            // too large keeps returning to the error handler.
                            Save(dataName, title, data, resultCallback);
                            break;
                        case XboxOneSaveErrorHandleTypes.Succes:
                            resultCallback.Invoke(true);
                            break;
                        case XboxOneSaveErrorHandleTypes.Failed:
                            resultCallback.Invoke(false);
                            break;
                        default:
                            throw new NotImplementedException("XboxOneConnectedStorageErrorHandler.SaveErrorHandleTypes");
                    }
                });
            }
		}

		/// <summary>
		/// Load the IStorableData instance with the provided dataName
		/// Because this strategy will cache potential incomming requests the ResultCallback might be called after this
		/// method is already finished.
		/// If the data is currently loading/saving nothing will be done and
		/// the resultCallback will be invoked with false
		/// </summary>
		public void Load(string dataName, IStorableData data, DataStorageLoadResult resultCallback)
		{
			if (errorHandler == null)
			{
				throw new ArgumentNullException("errorHandler == null, call SetErrorHandler first");
			}

			if (string.IsNullOrEmpty(dataName))
			{
				throw new ArgumentNullException(nameof(dataName));
			}


			if (data == null)
			{
				throw new ArgumentNullException(nameof(data));
			}

			if (resultCallback == null)
			{
				throw new ArgumentNullException(nameof(resultCallback));
			}

			// Refused like Save; the callback gets (false, false) and the data is left as it is.
			if (data.IsLoading || data.IsSaving)
			{
				Debug.Log("[XboxOneConnectedStorageStrategy] Data was already loading/saving; continue allowed");
				resultCallback.Invoke(false, false);
				return;
			}

			Debug.Log($"[XboxOneDataStorageStrategy] Load: {dataName}");

			// Set before queueing so a second Load or Save of the same object is refused while
			// this one waits.
			data.IsLoading = true;
			loadDataRequests.Add(new DataStorageUtility.LoadRequest(dataName, data, resultCallback));
			if (CanHandleRequest)
				HandleNextRequest();
		}

		/// <summary>
		/// This method will check if the provided dataName exists in connected storage
		/// Because this strategy will cache potential incomming requests the ResultCallback might be called after this
		/// method is already finished.
		/// </summary>
		/// <param name="dataName"></param>
		/// <param name="resultCallback"></param>
		public void HasData(string dataName, DataStorageHasDataResult resultCallback)
		{
			if (errorHandler == null)
			{
				throw new ArgumentNullException("errorHandler == null, call SetErrorHandler first");
			}

			if (string.IsNullOrEmpty(dataName))
			{
				throw new ArgumentNullException(nameof(dataName));
			}

			if (resultCallback == null)
			{
				throw new ArgumentNullException(nameof(resultCallback));
			}

			Debug.Log($"[XboxOneDataStorageStrategy] HasData: {dataName}");

			hasDataRequests.Add(new DataStorageUtility.HasDataRequest(dataName, resultCallback));
			if (CanHandleRequest)
				HandleNextRequest();
		}

		/// <summary>
		/// This method will delete IStorableData from connected storage
		/// Because this strategy will cache potential incomming requests the ResultCallback might be called after this
		/// method is already finished.
		/// </summary>
		public void Delete(string dataName, DataStorageDeleteResult resultCallback)
		{
			if (errorHandler == null)
			{
				throw new ArgumentNullException("errorHandler == null, call SetErrorHandler first");
			}

			if (string.IsNullOrEmpty(dataName))
			{
				throw new ArgumentNullException(nameof(dataName));
			}

			if (resultCallback == null)
			{
				throw new ArgumentNullException(nameof(resultCallback));
			}

			Debug.Log($"[XboxOneDataStorageStrategy] Delete: {dataName}");

			deleteDataRequests.Add(new DataStorageUtility.DeleteRequest(dataName, resultCallback));
			if (CanHandleRequest)
				HandleNextRequest();
		}

		/// <summary>
		/// Cancels all next requests in the line in error state
		/// This will be used when the UserId is invalidated
		/// </summary>
		private void CancelAllRequests()
		{
			Debug.LogWarning("[XboxOneDataStorageStrategy.CancelAllRequests] Canceling all requests");
			// All callbacks run before the lists are cleared; a callback that queues a new request
			// may see it cleared right away.
			foreach (var deleteRequest in deleteDataRequests)
			{
				deleteRequest.ResultCallback.Invoke(false);
			}

			foreach (var hasDataRequest in hasDataRequests)
			{
				hasDataRequest.ResultCallback.Invoke(false, false);
			}

			foreach (var loadDataRequest in loadDataRequests)
			{
				loadDataRequest.Data.IsLoading = false;
				loadDataRequest.ResultCallback.Invoke(false, false);
			}

			foreach (var saveDataRequest in saveDataRequests)
			{
				saveDataRequest.Data.IsSaving = false;
				saveDataRequest.ResultCallback.Invoke(false);
			}

			deleteDataRequests.Clear();
			hasDataRequests.Clear();
			loadDataRequests.Clear();
			saveDataRequests.Clear();
		}

		/// <summary>
		/// Connected storage is handled one request at a time.
		/// To resolve this the requests are queued and the next one is taken from the queue
		/// </summary>
		private void HandleNextRequest()
		{
			// Only one request is taken per call; later ones run only when something calls this
			// again.
			if(deleteDataRequests.Count > 0)
			{
				DataStorageUtility.DeleteRequest deleteRequest = deleteDataRequests[0];
				deleteDataRequests.RemoveAt(0);
				DeleteData(currentConnectedStorage, deleteRequest);
			}
			else if(hasDataRequests.Count > 0)
			{
				//Process next we want to have data request
				DataStorageUtility.HasDataRequest hasDataRequest = hasDataRequests[0];
				hasDataRequests.RemoveAt(0);
				HasData(currentConnectedStorage, hasDataRequest);
			} 
			else if(loadDataRequests.Count > 0)
			{
				//Process next incoming load data request
				DataStorageUtility.LoadRequest loadRequest = loadDataRequests[0];
				loadDataRequests.RemoveAt(0);
				LoadData(currentConnectedStorage, loadRequest);
			}
			else if(saveDataRequests.Count > 0)
			{
				//Process next incoming save data request
				DataStorageUtility.SaveRequest saveRequest = saveDataRequests[0];
				saveDataRequests.RemoveAt(0);
				SaveData(currentConnectedStorage, saveRequest);
			}
		}

		private void LoadData(Storage.ConnectedStorage connectedStorage, DataStorageUtility.LoadRequest loadRequest)
        {
			if (connectedStorage == null)
				throw new ArgumentNullException(nameof(connectedStorage));

			// Guards the one-at-a-time rule; HandleNextRequest must only be called when no
			// operation is running.
			if (IsProcessing)
				throw new ArgumentNullException(nameof(IsProcessing));

			Debug.Log($"[XboxOneDataStorageStrategy] LoadData: {loadRequest.DataName}");
			IsProcessing = true;
			var dataStorageLocation = connectedStorage.OpenOrCreateContainer(saveGameDirName);
			dataStorageLocation.GetAsync(new string[] { loadRequest.DataName }, (storage, op, view) =>
			{
				if (op.Success)
				{
					// A successful GetAsync can still return no buffer for the name, so a missing
					// blob also goes to the error handler.
					byte[] blob = view.GetBuffer(loadRequest.DataName);
					if (blob != null)
					{
						Debug.Log("[XboxOneDataStorageStrategy] GetAsync success: " + blob.Length);
						// The bytes are given to the data before IsLoading is cleared, so the
						// object never shows not-loading while its bytes are still old.
						loadRequest.Data.SetBytes(blob);
						loadRequest.Data.IsLoading = false;
						IsProcessing = false;

						loadRequest.ResultCallback.Invoke(true, true);
						if (CanHandleRequest)
							HandleNextRequest();
					}
					else
					{
						Debug.Log("[XboxOneDataStorageStrategy] GetAsync failed: blob == null");
						HandleLoadgameError(loadRequest, XboxOneLoadErrorTypes.Error, 1201);
					}
				}
				else
				{
					Debug.LogError($"[XboxOneDataStorageStrategy.LoadData] Call to GetAsync Failed: {op.Result}");
					HandleLoadgameError(loadRequest, XboxOneLoadErrorTypes.Error, 1202);
				}
			});
		}

		private void HandleLoadgameError(DataStorageUtility.LoadRequest loadRequest, XboxOneLoadErrorTypes loadErrorType, int errorCode)
        {
			errorHandler.HandleLoadError(loadErrorType, errorCode, (handleType) =>
			{
				// Flags are cleared before the handler's choice runs, so a retry can be processed
				// again at once.
				loadRequest.Data.IsLoading = false;
				IsProcessing = false;

				switch (handleType)
				{
					case XboxOneLoadErrorHandleTypes.Retry:
						// A retried request goes to the back of its list, behind loads queued
						// meanwhile.
						loadDataRequests.Add(loadRequest);
						// Checks IsReady rather than CanHandleRequest, since IsProcessing was just
						// cleared above.
						if (IsReady)
							HandleNextRequest();
						break;
					case XboxOneLoadErrorHandleTypes.Failed:
						loadRequest.ResultCallback.Invoke(false, false);
						break;
					case XboxOneLoadErrorHandleTypes.Succes:
						loadRequest.ResultCallback.Invoke(true, true);
						break;
					default:
						throw new NotImplementedException("XboxOneConnectedStorageErrorHandler.handleType errorType");
				}
			});
        }

		private void SaveData(Storage.ConnectedStorage connectedStorage, DataStorageUtility.SaveRequest saveRequest)
        {
			if (connectedStorage == null)
				throw new ArgumentNullException(nameof(connectedStorage));

			if (IsProcessing)
				throw new ArgumentNullException(nameof(IsProcessing));
			
            Debug.Log($"[XboxOneDataStorageStrategy] SaveData: {saveRequest.DataName}");
			var dataStorageLocation = connectedStorage.OpenOrCreateContainer(saveGameDirName);

			IsProcessing = true;
			Storage.DataMap dataMap = Storage.DataMap.Create();
			dataMap.AddOrReplaceBuffer(saveRequest.DataName, saveRequest.DataBytes);
			// The empty array deletes no blobs; only the one buffer in dataMap is added or
			// replaced.
			dataStorageLocation.SubmitUpdatesAsync(dataMap, new string[] { }, (storage, op) =>
			{
				// Success is judged by Status here, while the callback receives op.Success.
				if(op.Status == Storage.ConnectedStorageStatus.RequestSucceeded)
				{
					//Success
					Debug.Log("[XboxOneDataStorageStrategy] SubmitUpdatesAsync success");
					saveRequest.Data.IsSaving = false;
					IsProcessing = false;
					saveRequest.ResultCallback.Invoke(op.Success);
					if (CanHandleRequest)
						HandleNextRequest();
				}
				else
				{
					Debug.LogError($"[XboxOneDataStorageStrategy.SaveData] Call to SubmitUpdatesAsync Failed: {op.Result}");
					HandleSavegameError(saveRequest, XboxOneSaveErrorTypes.Error, 1102, op.Status);
				}
			});
        }

		private void HandleSavegameError(DataStorageUtility.SaveRequest saveRequest, XboxOneSaveErrorTypes saveErrorType, int errorCode, Storage.ConnectedStorageStatus status)
		{
			errorHandler.HandleSaveError(saveErrorType, errorCode, status, (handleType) =>
			{
				saveRequest.Data.IsSaving = false;
				IsProcessing = false;

				switch (handleType)
				{
					case XboxOneSaveErrorHandleTypes.Retry:
						saveDataRequests.Add(saveRequest);
						if (IsReady)
							HandleNextRequest();
						break;
					case XboxOneSaveErrorHandleTypes.Failed:
						saveRequest.ResultCallback.Invoke(false);
						break;
					case XboxOneSaveErrorHandleTypes.Succes:
						saveRequest.ResultCallback.Invoke(true);
						break;
					default:
						throw new NotImplementedException("XboxOneConnectedStorageErrorHandler.SaveErrorHandleTypes errorType");
				}
			});
		}

		private void HasData(Storage.ConnectedStorage connectedStorage, DataStorageUtility.HasDataRequest request)
        {
			if (connectedStorage == null)
				throw new ArgumentNullException(nameof(connectedStorage));

			if (IsProcessing)
				throw new ArgumentNullException(nameof(IsProcessing));

			Debug.Log($"[XboxOneDataStorageStrategy] HasData: {request.DataName}");
			IsProcessing = true;

			var dataStorageLocation = connectedStorage.OpenOrCreateContainer(saveGameDirName);
			dataStorageLocation.QueryBlobInfoAsync(request.DataName, (storage, op) =>
			{
				if (op.Success)
				{
					Debug.Log("[XboxOneDataStorageStrategy.HasData] QueryBlobInfoAsync succes, TotalResults: " + op.TotalResults);
					// Any nonzero count is taken as existing data, since the query is made by
					// name.
					bool dataExists = op.TotalResults != 0;
					IsProcessing = false;

					request.ResultCallback.Invoke(true, dataExists);
					if (CanHandleRequest)
						HandleNextRequest();
				}
				else
				{
					Debug.LogError($"[XboxOneDataStorageStrategy.HasData] Call to QueryBlobInfoAsync Failed: {op.Result}");
					errorHandler.HandleHasDataError(XboxOneHasDataErrorTypes.Error, 1301, (handleType) =>
					{
						IsProcessing = false;
						switch (handleType)
						{
							case XboxOneHasDataErrorHandleTypes.Retry:
								hasDataRequests.Add(request);
								if (IsReady)
									HandleNextRequest();
								break;
							case XboxOneHasDataErrorHandleTypes.Failed:
								request.ResultCallback.Invoke(false, false);
								break;
							case XboxOneHasDataErrorHandleTypes.SuccesNoData:
								request.ResultCallback.Invoke(true, false);
								break;
							case XboxOneHasDataErrorHandleTypes.SuccesWithData:
								request.ResultCallback.Invoke(true, true);
								break;
							default:
								throw new NotImplementedException("XboxOneConnectedStorageErrorHandler.HasDataErrorHandleTypes errorType");
						}
					});
				}
			});
		}

		private void DeleteData(Storage.ConnectedStorage connectedStorage, DataStorageUtility.DeleteRequest request)
        {
			Debug.Log($"[XboxOneDataStorageStrategy] DeleteData: {request.DataName}");
			IsProcessing = true;
			var dataStorageLocation = connectedStorage.OpenOrCreateContainer(saveGameDirName);
			dataStorageLocation.DeleteAsync(new string[] { request.DataName }, (storage, op) =>
			{
				// Both the status and the result must report success; anything else goes to the
				// error handler.
				if (op.Status == Storage.ConnectedStorageStatus.RequestSucceeded && op.Success)
				{
					//Request succeeded AND result must be true
					Debug.Log("[XboxOneDataStorageStrategy.DeleteData] DeleteAsync succes");
					IsProcessing = false;
					request.ResultCallback.Invoke(true);
					if (CanHandleRequest)
						HandleNextRequest();
				}
				else
				{
					Debug.LogError($"[XboxOneDataStorageStrategy.DeleteData] Call to DeleteAsync Failed. Result: {op.Result}, Status: {op.Status}");
					errorHandler.HandleDeleteError(XboxOneDeleteErrorTypes.Error, 1401, op.Status, (handleType) =>
					{
						IsProcessing = false;
						switch (handleType)
						{
							case XboxOneDeleteErrorHandleTypes.Retry:
								deleteDataRequests.Add(request);
								if (IsReady)
									HandleNextRequest();
								break;
							case XboxOneDeleteErrorHandleTypes.Failed:
								request.ResultCallback.Invoke(false);
								break;
							case XboxOneDeleteErrorHandleTypes.Succes:
								request.ResultCallback.Invoke(true);
								break;
							default:
								throw new NotImplementedException("XboxOneConnectedStorageErrorHandler.DeleteErrorHandleTypes errorType");
						}
					});
				}
			});
		}

		/// <summary>
		/// errorCode carries op.Result from creation, or a small fixed code when creation is
		/// refused as already connecting.
		/// </summary>
		public delegate void DataStorageCreateCallback(DataStorageCreateResult result, uint errorCode);

		public enum DataStorageCreateResult
		{
			Success,
			FailedConnect,
			FailedAlreadyConnecting,
			FailedError,
		}
	}

 }
