/*
 * Stores, loads, checks and deletes named game data through the PS4 saved-game plugin for callers
 * that pass an IStorableData and a result delegate. Save, Load and HasData check their arguments
 * and append a request to one of three queues. They start the next queued request only when
 * CanHandleRequest holds; Delete skips the queues and runs at once. Each started save or load
 * records itself in a current-request field and subscribes plugin events, which whichever
 * completion, cancel or error handler fires then unsubscribes. Failures go to the
 * PS4DataStorageErrorHandler given to SetErrorHandler, which must be called before any request,
 * and its answer decides whether the request is retried, failed or reported as succeeded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sony.PS4.SavedGame;
using Sony.PS4.SavedGame.Messages;

namespace Dravotec
{
	/// <summary>
	/// A Unity component: ps4SystemsManager must be non-null before IsReady or CanHandleRequest is
	/// read, because IsReady dereferences it without a check.
	/// </summary>
	public class PS4DataStorageStrategy : MonoBehaviour, IDataStorageStrategy
	{
		/// <summary>
		/// Raised from Awake right after IsSystemsInitialized becomes true; a handler added after
		/// Awake has run does not see it.
		/// </summary>
		public event System.EventHandler SystemsInitializedEvent;

		#region fields
		/// <summary>
		/// Slot size in KiB that SetupGameParams writes into every slot's params (10240 KiB);
		/// separate from the 64 KiB limit on the data blob itself.
		/// </summary>
		private const int maxSaveGameLengthParamKb = 10240;
		/// <summary>
		/// Limit on one save blob in KiB; maxSaveGameLength turns it into bytes, 64 * 1024 = 65536.
		/// </summary>
		private const int maxSaveGameLengthKb = 64;
		/// <summary>
		/// Appended to Application.streamingAssetsPath in SaveData to build the icon path given to
		/// the plugin.
		/// </summary>
		private const String iconStreamingAssetsPath = "/PS4/SaveIcon.png";
		private PS4DataStorageErrorHandler errorHandler;
		private readonly int maxSaveGameLength = (1024 * maxSaveGameLengthKb);
		/// <summary>
		/// Pending requests, each served first in, first out; HandleNextRequest empties
		/// hasDataRequests before it touches loadDataRequests, and both before saveDataRequests.
		/// </summary>
		private List<DataStorageUtility.HasDataRequest> hasDataRequests = new List<DataStorageUtility.HasDataRequest>();
		private List<DataStorageUtility.LoadRequest> loadDataRequests = new List<DataStorageUtility.LoadRequest>();
		private List<DataStorageUtility.SaveRequest> saveDataRequests = new List<DataStorageUtility.SaveRequest>();
		/// <summary>
		/// The save or load the plugin is working on, set just before the plugin call. The event
		/// handlers and error-handler callbacks have no other way to find their request and read it
		/// back from here. SaveData and LoadData throw if their field is still set.
		/// </summary>
		private DataStorageUtility.SaveRequest currentSaveRequest = null;
		private DataStorageUtility.LoadRequest currentLoadRequest = null;
		/// <summary>
		/// Set only when the slot exists and Delete is called on the plugin; OnGameDeleted takes
		/// and clears it.
		/// </summary>
		private DataStorageUtility.DeleteRequest currentDeleteRequest = null;
		public PS4SystemsManager ps4SystemsManager;
		#endregion

		#region IDataStorageStrategy implementation
		/// <summary>
		/// True while a save, load or HasData is running, until its completion handler or the error
		/// handler's answer clears it; CanHandleRequest refuses new work meanwhile.
		/// </summary>
		public bool IsProcessing { get; private set; }
		public bool IsReady { get { return ps4SystemsManager.HasBooted && IsSystemsInitialized; } }
		public bool IsSystemsInitialized { get; private set; }
		/// <summary>
		/// All four conditions must hold before a queued request starts: ready, nothing running
		/// here, and the plugin neither busy nor showing a dialog.
		/// </summary>
		public bool CanHandleRequest { get { return IsReady && !IsProcessing && !Sony.PS4.SavedGame.SaveLoad.IsBusy && !Sony.PS4.SavedGame.SaveLoad.IsDialogOpen; } }
		#endregion

		#region public methods
		/// <summary>
		/// Save, Load, HasData and Delete throw ArgumentNullException until this has been called;
		/// null is refused here.
		/// </summary>
		public void SetErrorHandler( PS4DataStorageErrorHandler errorHandler )
		{
			if( errorHandler == null )
			{
				throw new ArgumentNullException( "errorHandler" );
			}

			this.errorHandler = errorHandler;
		}

		/// <summary>
		/// Queues a save of data under dataName. resultCallback gets true when the plugin reports
		/// the save or the error handler answers Succes, and false when it is refused here or the
		/// handler answers Failed.
		/// </summary>
		public void Save( string dataName, string title, IStorableData data, DataStorageSaveResult resultCallback )
		{
			if( errorHandler == null )
				throw new ArgumentNullException( "errorHandler == null, call SetErrorHandler first" );

			if( string.IsNullOrEmpty( dataName ) )
			{
				throw new ArgumentNullException( "dataName" );
			}

			if( data == null )
			{
				throw new ArgumentNullException( "data" );
			}

			if( resultCallback == null )
			{
				throw new ArgumentNullException( "resultCallback" );
			}

			// Filter multiple calls to save data
			if( data.IsLoading || data.IsSaving )
			{
				// A data object already loading or saving is refused with false, not queued; Load
				// marks IsLoading when it queues, and SaveData marks IsSaving when it starts the
				// plugin call.
				resultCallback( false );
				return;
			}

			Debug.Log( "[PS4DataStorageStrategy] Save: " + dataName );

			byte[] fixedSizeBytes;
			// Example: a 70,000 byte blob exceeds 65,536, so the helper returns false and the
			// request is dropped with a false result; on true, fixedSizeBytes holds what gets
			// written.
			bool isCorrectLength = DataStorageUtility.ConvertBytesToFixedSizeArray( data.GetBytes(), maxSaveGameLength, out fixedSizeBytes );
			if( !isCorrectLength )
			{
				Debug.LogError( string.Format( "[PS4DataStorageStrategy] SaveData blobToUpdate is bigger than maxLength: Aborting. dataBytes.Length: {0} maxSaveGameLength: {1}", fixedSizeBytes.Length, maxSaveGameLength ) );
				resultCallback( false );
				return;
			}
				
			// Appended at the back; it starts now only if nothing is running, and otherwise waits
			// behind every pending HasData and Load request.
			saveDataRequests.Add( new DataStorageUtility.SaveRequest( dataName, title, fixedSizeBytes, data, resultCallback ) );
			if( CanHandleRequest )
			{
				HandleNextRequest();
			}
		}

		/// <summary>
		/// Queues a load into data. resultCallback(success, loaded) gets (true, true) when bytes
		/// were read into data and (true, false) when the slot has no data. It gets (false, false)
		/// when the call is refused or the error handler answers Failed.
		/// </summary>
		public void Load( string dataName, IStorableData data, DataStorageLoadResult resultCallback )
		{
			if( errorHandler == null )
				throw new ArgumentNullException( "errorHandler == null, call SetErrorHandler first" );

			if( string.IsNullOrEmpty( dataName ) )
			{
				throw new ArgumentNullException( "dataName" );
			}

			if( data == null )
			{
				throw new ArgumentNullException( "data" );
			}

			if( resultCallback == null )
			{
				throw new ArgumentNullException( "resultCallback" );
			}

			// Filter multiple calls to load data
			if( data.IsLoading || data.IsSaving )
			{
				resultCallback( false, false );
				return;
			}

			Debug.Log( "[PS4DataStorageStrategy] Load: " + dataName );

			// Marked before queueing, so a second Save or Load for the same object is refused
			// while this one waits in the queue.
			data.IsLoading = true;

			loadDataRequests.Add( new DataStorageUtility.LoadRequest( dataName, data, resultCallback ) );
			if( CanHandleRequest )
			{
				HandleNextRequest();
			}
		}

		/// <summary>
		/// Queues an existence check; resultCallback gets (true, exists) on a definite answer and
		/// (false, false) when the error handler answers Failed.
		/// </summary>
		public void HasData( string dataName, DataStorageHasDataResult resultCallback )
		{
			if( errorHandler == null )
				throw new ArgumentNullException( "errorHandler == null, call SetErrorHandler first" );

			if( string.IsNullOrEmpty( dataName ) )
			{
				throw new ArgumentNullException( "dataName" );
			}
			if( resultCallback == null )
			{
				throw new ArgumentNullException( "resultCallback" );
			}

			hasDataRequests.Add( new DataStorageUtility.HasDataRequest( dataName, resultCallback ) );

			if( CanHandleRequest )
			{
				HandleNextRequest();
			}

		}

		/// <summary>
		/// Runs at once, without queueing and without checking CanHandleRequest.
		/// </summary>
		public void Delete( string dataName, DataStorageDeleteResult resultCallback )
		{
			if( errorHandler == null )
				throw new ArgumentNullException( "errorHandler == null, call SetErrorHandler first" );

			if( string.IsNullOrEmpty( dataName ) )
			{
				throw new ArgumentNullException( "dataName" );
			}
			if( resultCallback == null )
			{
				throw new ArgumentNullException( "resultCallback" );
			}

			DeleteData( new DataStorageUtility.DeleteRequest( dataName, resultCallback ) );
		}
		#endregion

		#region private methods
		/// <summary>
		/// Nothing is set up asynchronously here, so the strategy counts as initialized as soon as
		/// Unity calls Awake; IsReady then depends only on ps4SystemsManager.HasBooted.
		/// </summary>
		private void Awake()
		{
			IsSystemsInitialized = true;
			EventHelper.RaiseEvent( this, SystemsInitializedEvent );
		}

		private void Update()
		{
		}

		private void OnDestroy()
		{
		}

		/// <summary>
		/// Starts at most one request, taking it from the first non-empty queue in the order
		/// HasData, Load, Save. The request is removed before it starts, so a Retry can append it
		/// again. It is called when a request is queued or re-queued and CanHandleRequest holds.
		/// </summary>
		private void HandleNextRequest()
		{
			if( hasDataRequests.Count != 0 )
			{
				DataStorageUtility.HasDataRequest hasDataRequest = hasDataRequests[ 0 ];
				hasDataRequests.RemoveAt( 0 );
				HasData( hasDataRequest );
			}
			else if( loadDataRequests.Count != 0 )
			{
				DataStorageUtility.LoadRequest loadRequest = loadDataRequests[ 0 ];
				loadDataRequests.RemoveAt( 0 );
				LoadData( loadRequest );
			}
			else if( saveDataRequests.Count != 0 )
			{
				DataStorageUtility.SaveRequest saveRequest = saveDataRequests[ 0 ];
				saveDataRequests.RemoveAt( 0 );
				SaveData( saveRequest );
			}
		}

		/// <summary>
		/// Builds the slot params, marks the request current and busy, subscribes the three save
		/// events and asks the plugin to write. The outcome arrives later in OnSavedGameSaved,
		/// OnSavedGameSaveCanceled or OnSaveError.
		/// </summary>
		private void SaveData( DataStorageUtility.SaveRequest saveRequest )
		{
			if( saveRequest == null )
			{
				throw new ArgumentNullException( "saveRequest" );
			}
			// Only one save may be in flight; the field is cleared only by the success handler or
			// the error handler's callback.
			if( currentSaveRequest != null )
			{
				throw new ArgumentException( "currentSaveRequest != null" );
			}
				
			string iconPath = Application.streamingAssetsPath + iconStreamingAssetsPath;
			Debug.Log( "[PS4DataStorageStrategy.SaveData] Saving Data: " + saveRequest.DataName + ". Iconpath: " + iconPath );

			// Prepare save game data structure
			Sony.PS4.SavedGame.SaveLoad.SavedGameSlotParams saveParams = new Sony.PS4.SavedGame.SaveLoad.SavedGameSlotParams();
			// SetupGameParams fills user, title, names and slot size; the fields set after it add
			// the title text, detail text and icon for this save.
			SetupGameParams( ref saveParams, saveRequest.DataName );

			saveParams.title = saveRequest.Title;
			saveParams.newTitle = string.Empty;
			saveParams.subTitle = saveRequest.Title;
			saveParams.detail = "Aautosave file for Adams Venture Origins";
			saveParams.iconPath = iconPath;

			// Setup dialogue parameters
			saveParams.noSpaceSysMsg = Sony.PS4.SavedGame.SaveLoad.DialogSysmsgType.GAME_DATA_SYSMSG_TYPE_CONFIRM_YES_NO;

			byte[] blobToUpdate = saveRequest.DataBytes;

			// Save game
			currentSaveRequest = saveRequest;
			// With the request made current above, these flags keep CanHandleRequest false and
			// make Save and Load refuse the same data until an outcome clears them.
			IsProcessing = true;
			saveRequest.Data.IsSaving = true;

			Debug.Log( "[PS4DataStorageStrategy.SaveData] Saving Data: " + currentSaveRequest.DataName );

			// Subscribed per operation and removed in every outcome handler, so a later load's
			// OnCanceled does not reach OnSavedGameSaveCanceled.
			Sony.PS4.SavedGame.SaveLoad.OnGameSaved += OnSavedGameSaved;
			Sony.PS4.SavedGame.SaveLoad.OnSaveError += OnSaveError;
			Sony.PS4.SavedGame.SaveLoad.OnCanceled += OnSavedGameSaveCanceled;

			// False means the plugin did not accept the save and no event will follow. So the
			// handlers are removed here and the failure goes to the error handler with code 1100,
			// with currentSaveRequest still set for it.
			bool isSavingStarted = Sony.PS4.SavedGame.SaveLoad.SaveGame( blobToUpdate, saveParams, false );
			if( !isSavingStarted )
			{
				Sony.PS4.SavedGame.SaveLoad.OnGameSaved -= OnSavedGameSaved;
				Sony.PS4.SavedGame.SaveLoad.OnSaveError -= OnSaveError;
				Sony.PS4.SavedGame.SaveLoad.OnCanceled -= OnSavedGameSaveCanceled;

				HandleSavegameError( PS4SaveErrorTypes.Error, 1100 );
			}
		}

		/// <summary>
		/// Success path: it unsubscribes, takes and clears currentSaveRequest and clears both busy
		/// flags before calling back. This lets the callback start a new request.
		/// </summary>
		private void OnSavedGameSaved( Sony.PS4.SavedGame.Messages.PluginMessage msg )
		{
			Debug.Log( "[PS4DataStorageStrategy.SaveData] OnSavedGameSaved. Message: " + msg.Text + ". message type: " + msg.type + ". data size: " + msg.dataSize  );
			Sony.PS4.SavedGame.SaveLoad.OnGameSaved -= OnSavedGameSaved;
			Sony.PS4.SavedGame.SaveLoad.OnSaveError -= OnSaveError;
			Sony.PS4.SavedGame.SaveLoad.OnCanceled -= OnSavedGameSaveCanceled;

			DataStorageUtility.SaveRequest saveRequest = currentSaveRequest;
			currentSaveRequest = null;

			Debug.Log( "[PS4DataStorageStrategy.SaveData] OnSavedGameSaved: " + saveRequest.DataName );

			saveRequest.Data.IsSaving = false;
			IsProcessing = false;

			saveRequest.ResultCallback( true );
		}

		/// <summary>
		/// Leaves currentSaveRequest in place, because HandleSavegameError's callback takes it from
		/// there; reported with code 1101.
		/// </summary>
		private void OnSavedGameSaveCanceled( Sony.PS4.SavedGame.Messages.PluginMessage msg )
		{
			Debug.Log( "[PS4DataStorageStrategy.SaveData] OnSavedGameCanceled. Message: " + msg.Text + ". message type: " + msg.type );
			Sony.PS4.SavedGame.SaveLoad.OnGameSaved -= OnSavedGameSaved;
			Sony.PS4.SavedGame.SaveLoad.OnSaveError -= OnSaveError;
			Sony.PS4.SavedGame.SaveLoad.OnCanceled -= OnSavedGameSaveCanceled;

			HandleSavegameError( PS4SaveErrorTypes.Canceled, 1101 );
		}

		private void OnSaveError( Sony.PS4.SavedGame.Messages.PluginMessage msg )
		{
			Debug.Log( "[PS4DataStorageStrategy.SaveData] Failed to save. Message: " + msg.Text + ". message type: " + msg.type );
			Sony.PS4.SavedGame.SaveLoad.OnGameSaved -= OnSavedGameSaved;
			Sony.PS4.SavedGame.SaveLoad.OnSaveError -= OnSaveError;
			Sony.PS4.SavedGame.SaveLoad.OnCanceled -= OnSavedGameSaveCanceled;

			PS4SaveErrorTypes errorType;
			int errorCode = -1;
			// Maps the plugin message type to an error type and code: Canceled 1101, SaveError
			// 1102, NoSpace 1103, NotMounted 1104, anything else Error 1105.
			switch( msg.type )
			{
				case MessageType.Canceled:
					errorType = PS4SaveErrorTypes.Canceled;
					errorCode = 1101;
					break;
				case MessageType.SaveError:
					errorType = PS4SaveErrorTypes.Error;
					errorCode = 1102;
					break;
				case MessageType.NoSpace:
					errorType = PS4SaveErrorTypes.NoSpace;
					errorCode = 1103;
					break;
				case MessageType.NotMounted:
					errorType = PS4SaveErrorTypes.NotMounted;
					errorCode = 1104;
					break;
				default:
					errorType = PS4SaveErrorTypes.Error;
					errorCode = 1105;
					break;
			}

			HandleSavegameError( errorType, errorCode );
		}

		/// <summary>
		/// Hands the failure to errorHandler and finishes the request only inside the delegate it
		/// passes. The request therefore stays current and IsProcessing stays true until the
		/// handler answers.
		/// </summary>
		void HandleSavegameError( PS4SaveErrorTypes errorType, int errorCode )
		{
			errorHandler.HandleSaveError( errorType, errorCode, delegate(PS4SaveErrorHandleTypes handleType) {

				// Relies on currentSaveRequest still being set; the start-failure, cancel and
				// error paths all leave it set.
				DataStorageUtility.SaveRequest saveRequest = currentSaveRequest;
				currentSaveRequest = null;

				Debug.Log( "[PS4DataStorageStrategy.SaveData] HandleSavegameError: " + saveRequest.DataName );

				saveRequest.Data.IsSaving = false;
				IsProcessing = false;

				switch( handleType )
				{
					// Retry appends to the back of the save queue, so pending HasData and Load
					// requests run before it.
					case PS4SaveErrorHandleTypes.Retry:
						// retry storing this request
						saveDataRequests.Add( saveRequest );
						if( CanHandleRequest )
						{
							HandleNextRequest();
						}
						break;
					case PS4SaveErrorHandleTypes.Failed:
						saveRequest.ResultCallback( false );
						break;
					// Succes reports the save as done although the plugin did not confirm it; the
					// error handler makes that call.
					case PS4SaveErrorHandleTypes.Succes:
						saveRequest.ResultCallback( true );
						break;
					default:
						throw new NotImplementedException( "PS4DataStorageErrorHandler.SaveErrorTypes errorType" );
				}
			} );

		}

		/// <summary>
		/// Same flow as SaveData, with four events. A missing slot arrives in OnLoadNoData and is
		/// kept apart from failures, which arrive in OnLoadError or OnSavedGameLoadCanceled.
		/// </summary>
		private void LoadData( DataStorageUtility.LoadRequest loadRequest )
		{
			if( loadRequest == null )
			{
				throw new ArgumentNullException( "loadRequest" );
			}
			if( currentLoadRequest != null )
			{
				throw new ArgumentException( "currentLoadRequest != null" );
			}
			Debug.Log( "[PS4DataStorageStrategy.LoadData] Loading Data: " + loadRequest.DataName );

			// Prepare load game data structure
			Sony.PS4.SavedGame.SaveLoad.SavedGameSlotParams loadParams = new Sony.PS4.SavedGame.SaveLoad.SavedGameSlotParams();
			SetupGameParams( ref loadParams, loadRequest.DataName );

			// Keep the reference to the loadRequest for access after loading.
			currentLoadRequest = loadRequest;
			Debug.Log( "currentLoadRequest set to: " + currentLoadRequest.DataName );
			// Load already set this, but a request re-queued by Retry had it cleared in the error
			// callback, so it is set again here.
			loadRequest.Data.IsLoading = true;
			IsProcessing = true;

			Sony.PS4.SavedGame.SaveLoad.OnGameLoaded += OnSavedGameLoaded;
			Sony.PS4.SavedGame.SaveLoad.OnLoadError += OnLoadError;
			Sony.PS4.SavedGame.SaveLoad.OnCanceled += OnSavedGameLoadCanceled;
			Sony.PS4.SavedGame.SaveLoad.OnLoadNoData += OnLoadNoData;

			// False means the plugin did not accept the load; handlers are removed and code 1200
			// goes to the error handler, with currentLoadRequest still set.
			bool isLoading = Sony.PS4.SavedGame.SaveLoad.LoadGame( loadParams, false );
			if( !isLoading )
			{
				Sony.PS4.SavedGame.SaveLoad.OnGameLoaded -= OnSavedGameLoaded;
				Sony.PS4.SavedGame.SaveLoad.OnLoadError -= OnLoadError;
				Sony.PS4.SavedGame.SaveLoad.OnCanceled -= OnSavedGameLoadCanceled;
				Sony.PS4.SavedGame.SaveLoad.OnLoadNoData -= OnLoadNoData;
				HandleLoadGameError( PS4LoadErrorTypes.Error, 1200 );
			}
		}

		/// <summary>
		/// Leaves currentLoadRequest set for HandleLoadGameError; reported with code 1201.
		/// </summary>
		private void OnSavedGameLoadCanceled( Sony.PS4.SavedGame.Messages.PluginMessage msg ) 
		{
			Debug.Log( "[PS4DataStorageStrategy.LoadData] Failed to load. Message: " + msg.Text + ". message type: " + msg.type );
			Sony.PS4.SavedGame.SaveLoad.OnGameLoaded -= OnSavedGameLoaded;
			Sony.PS4.SavedGame.SaveLoad.OnLoadError -= OnLoadError;
			Sony.PS4.SavedGame.SaveLoad.OnCanceled -= OnSavedGameLoadCanceled;
			Sony.PS4.SavedGame.SaveLoad.OnLoadNoData -= OnLoadNoData;
			HandleLoadGameError( PS4LoadErrorTypes.Canceled, 1201 );
		}

		private void OnLoadError( Sony.PS4.SavedGame.Messages.PluginMessage msg )
		{
			Debug.Log( "[PS4DataStorageStrategy.LoadData] Failed to load. Message: " + msg.Text + ". message type: " + msg.type );
			Sony.PS4.SavedGame.SaveLoad.OnGameLoaded -= OnSavedGameLoaded;
			Sony.PS4.SavedGame.SaveLoad.OnLoadError -= OnLoadError;
			Sony.PS4.SavedGame.SaveLoad.OnCanceled -= OnSavedGameLoadCanceled;
			Sony.PS4.SavedGame.SaveLoad.OnLoadNoData -= OnLoadNoData;

			PS4LoadErrorTypes errorType;
			int errorCode = -1;
			// Canceled maps to 1201, LoadVerifyFailed to Corruped with 1202, anything else to
			// Error with 1203.
			switch( msg.type )
			{
				case MessageType.Canceled:
					errorType = PS4LoadErrorTypes.Canceled;
					errorCode = 1201;
					break;
				case MessageType.LoadVerifyFailed:
					errorType = PS4LoadErrorTypes.Corruped;
					errorCode = 1202;
					break;
				default:
					errorType = PS4LoadErrorTypes.Error;
					errorCode = 1203;
					break;
			}

			HandleLoadGameError( errorType, errorCode );
		}

		/// <summary>
		/// A missing slot counts as success without data. The request is cleared and reported
		/// (true, false) without going to the error handler.
		/// </summary>
		private void OnLoadNoData( Sony.PS4.SavedGame.Messages.PluginMessage msg )
		{
			DataStorageUtility.LoadRequest loadRequest = currentLoadRequest;
			currentLoadRequest = null;

			Debug.Log( "OnLoadNoData: " + loadRequest.DataName );
			Debug.Log( "[PS4DataStorageStrategy.LoadData] No file found for dataname: " + loadRequest.DataName + ". Message: " + msg.Text + ". message type: " + msg.type );
				
			Sony.PS4.SavedGame.SaveLoad.OnGameLoaded -= OnSavedGameLoaded;
			Sony.PS4.SavedGame.SaveLoad.OnLoadError -= OnLoadError;
			Sony.PS4.SavedGame.SaveLoad.OnCanceled -= OnSavedGameLoadCanceled;
			Sony.PS4.SavedGame.SaveLoad.OnLoadNoData -= OnLoadNoData;

			loadRequest.Data.IsLoading = false;
			IsProcessing = false;

			// Load succeeded, but UpdateState was false
			loadRequest.ResultCallback( true, false );
		}

		/// <summary>
		/// Fetches the read bytes from the plugin and passes only non-null bytes to data.SetBytes.
		/// IsLoading is cleared after SetBytes, so the object is still marked loading while it
		/// takes the bytes.
		/// </summary>
		private void OnSavedGameLoaded( Sony.PS4.SavedGame.Messages.PluginMessage msg )
		{
			Sony.PS4.SavedGame.SaveLoad.OnGameLoaded -= OnSavedGameLoaded;
			Sony.PS4.SavedGame.SaveLoad.OnLoadError -= OnLoadError;
			Sony.PS4.SavedGame.SaveLoad.OnCanceled -= OnSavedGameLoadCanceled;
			Sony.PS4.SavedGame.SaveLoad.OnLoadNoData -= OnLoadNoData;

			byte[] readbytes = Sony.PS4.SavedGame.SaveLoad.GetLoadedGame();
			if( readbytes != null )
			{
				Debug.Log( "[PS4DataStorageStrategy.LoadData] Loading successfull. data size: " + readbytes.Length + ". Message: " + msg.Text + ". message type: " + msg.type );

				// Load successful, assign the new data to the request's data
				DataStorageUtility.LoadRequest loadRequest = currentLoadRequest;
				currentLoadRequest = null;
				Debug.Log( "OnSavedGameLoaded: " + loadRequest.DataName );

				loadRequest.Data.SetBytes( readbytes );
				loadRequest.Data.IsLoading = false;
				IsProcessing = false;

				loadRequest.ResultCallback( true, true );
			}
			else
			{
				// Null bytes after a load event count as failure code 1204; currentLoadRequest is
				// still set here, which HandleLoadGameError needs.
				Debug.Log( "[PS4DataStorageStrategy.LoadData] Loading failed because bytes data is null! Message: " + msg.Text + ". message type: " + msg.type );
				HandleLoadGameError( PS4LoadErrorTypes.Error, 1204 );
			}

		}

		/// <summary>
		/// Same pattern as HandleSavegameError: the request finishes only inside the handler's
		/// delegate, which needs currentLoadRequest still set. Retry re-appends to the back of the
		/// load queue and Failed reports (false, false). Succes reports (true, true) though no
		/// bytes were set into data.
		/// </summary>
		void HandleLoadGameError( PS4LoadErrorTypes errorType, int errorCode )
		{
			errorHandler.HandleLoadError( errorType, errorCode, delegate(PS4LoadErrorHandleTypes handleType) {

				DataStorageUtility.LoadRequest loadRequest = currentLoadRequest;
				currentLoadRequest = null;
				Debug.Log( "HandleLoadGameError: " + loadRequest.DataName );

				loadRequest.Data.IsLoading = false;
				IsProcessing = false;

				switch( handleType )
				{
					case PS4LoadErrorHandleTypes.Retry:
						loadDataRequests.Add( loadRequest );
						if( CanHandleRequest )
						{
							HandleNextRequest();
						}
						break;
					case PS4LoadErrorHandleTypes.Failed:
						loadRequest.ResultCallback( false, false );
						break;
					case PS4LoadErrorHandleTypes.Succes:
						loadRequest.ResultCallback( true, true );
						break;
					default:
						throw new NotImplementedException( "PS4DataStorageErrorHandler.SaveErrorTypes errorType" );
				}
			} );

		}

		/// <summary>
		/// Synchronous check: Exists returns a status at once, so no events are subscribed and no
		/// current-request field is used. On failure the request is passed to HandleHasDataError
		/// directly.
		/// </summary>
		private void HasData( DataStorageUtility.HasDataRequest hasDataRequest )
		{
			if( hasDataRequest == null )
			{
				throw new ArgumentNullException( "hasDataRequest" );
			}

			Debug.Log( "[PS4DataStorageStrategy.HasData] Has Data: " + hasDataRequest.DataName );

			// On a definite answer this is cleared again before the method returns; on the error
			// path it stays set until the handler answers.
			IsProcessing = true;

			// Define some settings for the save game
			Sony.PS4.SavedGame.SaveLoad.SavedGameSlotParams saveParams = new Sony.PS4.SavedGame.SaveLoad.SavedGameSlotParams();
			SetupGameParams( ref saveParams, hasDataRequest.DataName );

			uint configResult = Sony.PS4.SavedGame.SaveLoad.Exists( saveParams );
			// 0 means the slot exists, and 0x809F0008 is the only other status taken as a definite
			// answer (no data). Any other status is passed on unchanged as the error code.
			if( configResult == 0 ) // savegame does exist
			{
				Debug.Log( "[PS4DataStorageStrategy::HasData] saveData DOES exist" );
				IsProcessing = false;
				hasDataRequest.ResultCallback( true, true );
			}
			else if( configResult == 0x809F0008 ) // savegame does NOT exist
			{
				Debug.Log( "[PS4DataStorageStrategy::HasData] saveData DOES NOT exist" );
				IsProcessing = false;
				hasDataRequest.ResultCallback( true, false );
			}
			else
			{
				Debug.LogError( "[PS4DataStorageStrategy::HasData] Failed to check if savedata exists: " + configResult );
				HandleHasDataError( hasDataRequest, PS4HasDataErrorTypes.Error, configResult );
			}
		}

		/// <summary>
		/// The request is passed in because no field holds it. Retry re-appends it to the back of
		/// the HasData queue, which HandleNextRequest serves before loads and saves.
		/// </summary>
		void HandleHasDataError( DataStorageUtility.HasDataRequest hasDataRequest, PS4HasDataErrorTypes errorType, uint ps4ErrorCode )
		{
			errorHandler.HandleHasDataError( errorType, ps4ErrorCode, delegate(PS4HasDataErrorHandleTypes handleType) {

				Debug.Log( "HandleHasSaveGameError: " + hasDataRequest.DataName );
				IsProcessing = false;

				switch( handleType )
				{
					case PS4HasDataErrorHandleTypes.Retry:
						// retry storing this request
						hasDataRequests.Add( hasDataRequest );
						if( CanHandleRequest )
						{
							HandleNextRequest();
						}
						break;
					case PS4HasDataErrorHandleTypes.Failed:
						hasDataRequest.ResultCallback( false, false );
						break;
					case PS4HasDataErrorHandleTypes.SuccesNoData:
						hasDataRequest.ResultCallback( true, false );
						break;
					case PS4HasDataErrorHandleTypes.SuccesWithData:
						hasDataRequest.ResultCallback( true, true );
						break;
					default:
						throw new NotImplementedException( "PS4DataStorageErrorHandler.HasDataErrorHandleTypes errorType" );
				}
			} );
		}

		/// <summary>
		/// Checks existence first, so a missing slot goes to the error handler with FailedNoData
		/// and code 1401 instead of reaching the plugin's Delete.
		/// </summary>
		private void DeleteData( DataStorageUtility.DeleteRequest deleteRequest )
		{
			if( deleteRequest == null )
			{
				throw new ArgumentNullException( "deleteRequest" );
			}

			// Load standard save game parameters for this game
			Sony.PS4.SavedGame.SaveLoad.SavedGameSlotParams deleteParams = new Sony.PS4.SavedGame.SaveLoad.SavedGameSlotParams();
			SetupGameParams( ref deleteParams, deleteRequest.DataName );

			// Subscribed before the check and removed again on the missing-slot path.
			Sony.PS4.SavedGame.SaveLoad.OnGameDeleted += OnGameDeleted;

			uint getSaveDataInfoOpResult = Sony.PS4.SavedGame.SaveLoad.Exists( deleteParams );
			if( getSaveDataInfoOpResult == 0 )
			{
				// Set only on this path; OnGameDeleted reads it back.
				currentDeleteRequest = deleteRequest;
				Sony.PS4.SavedGame.SaveLoad.Delete( deleteParams, false );
			}
			else
			{
				Sony.PS4.SavedGame.SaveLoad.OnGameDeleted -= OnGameDeleted;
				Debug.LogWarning( "[PS4DataStorageStrategy.OnSavedGameDeleted] Failed Savegame Delete. No save-data was found" );
				errorHandler.HandleDeleteError( PS4DeleteErrorTypes.FailedNoData, 1401, delegate(PS4DeleteErrorHandleTypes handleType) {

					IsProcessing = false;

					switch( handleType )
					{
						case PS4DeleteErrorHandleTypes.Retry:
							// Retry repeats the existence check at once, not through a queue.
							DeleteData( deleteRequest );
							break;
						case PS4DeleteErrorHandleTypes.Failed:
							deleteRequest.ResultCallback( false );
							break;
						case PS4DeleteErrorHandleTypes.Succes:
							deleteRequest.ResultCallback( true );
							break;
						default:
							throw new NotImplementedException( "PS4DataStorageErrorHandler.DeleteErrorHandleTypes errorType" );
					}
				} );
			}
		}

		/// <summary>
		/// Reports true whenever the plugin raises its deleted event; no delete error event is
		/// subscribed.
		/// </summary>
		private void OnGameDeleted( Sony.PS4.SavedGame.Messages.PluginMessage msg )
		{
			DataStorageUtility.DeleteRequest deleteRequest = currentDeleteRequest;
			currentDeleteRequest = null;

			Debug.Log( "[PS4DataStorageStrategy.OnSavedGameDeleted] Savegame Deleted: " + msg.Text );

			Sony.PS4.SavedGame.SaveLoad.OnGameDeleted -= OnGameDeleted;

			deleteRequest.ResultCallback( true );
		}

		/// <summary>
		/// Shared by save, load, existence check and delete, so all four address the same slot for
		/// a given dataName: user 0, the running title, a directory name derived from dataName and
		/// a file named by dataName.
		/// </summary>
		private void SetupGameParams( ref Sony.PS4.SavedGame.SaveLoad.SavedGameSlotParams saveParams, string dataName )
		{
			saveParams.userId = 0;
			saveParams.titleId = null; // the current titleId is used
			saveParams.newTitle = string.Empty;

			// The directory name passes through the StripPunctuation extension and then trims
			// spaces at both ends, while fileName keeps dataName unchanged.
			string trimmedDataName = dataName.StripPunctuation().Trim( ' ' );
			saveParams.dirName = trimmedDataName;
			saveParams.fileName = dataName;
			// Set the savegame size maximum
			saveParams.sizeKiB = maxSaveGameLengthParamKb;
		}

		private void OnLog( Sony.PS4.SavedGame.Messages.PluginMessage msg )
		{
			Debug.Log( "[PS4DataStorageStrategy.OnLog] Message: " + msg.Text );
		}

		private void OnLogWarning( Sony.PS4.SavedGame.Messages.PluginMessage msg )
		{
			Debug.LogWarning( "[PS4DataStorageStrategy.OnLogWarning] Message: " + msg.Text );
		}

		private void OnLogError( Sony.PS4.SavedGame.Messages.PluginMessage msg )
		{
			Debug.LogError( "[PS4DataStorageStrategy.OnLogError] Message: " + msg.Text );
		}
	#endregion
	}
}
