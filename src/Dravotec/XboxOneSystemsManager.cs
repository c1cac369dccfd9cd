/*
 * Runs console start-up and user sign-in as small state machines stepped from Update. Boot arms a
 * four-frame boot sequence that creates the platform managers and subscribes to pairing and
 * sign-out callbacks. LoginUser then waits for a button press, binds that controller in Rewired,
 * and finds its user or opens the account picker. It then creates connected storage and raises
 * UserLoginCompletedEvent, with dialogs offering retry or continuing without saving on failure.
 * Afterwards it tracks loss and recovery of the active controller, and suspension, which stops all
 * stepping until it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataPlatform;
using Rewired;
using Rewired.Platforms.XboxOne;
using Storage;
using TextSystems;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Users;

namespace Dravotec
{
	public class XboxOneSystemsManager : MonoBehaviour, IUserProvider
	{
		public event EventHandler BootCompletedEvent;
		public event EventHandler<UserLoginCompletedEventArgs> UserLoginCompletedEvent;
		public event EventHandler RequestsUserLoginEvent;
		public event EventHandler ActiveUserChangedEvent;
		public event EventHandler HasLostControllerChangedEvent;
		public event EventHandler RequestsPauseGameEvent;

		public string rewiredDefaultPlayerName;
		public XboxOneConnectedStorageStrategy connectedDataStorageStrategy;
		public DialogControllerBehaviour dialogControllerBehaviour;

		public enum BootState
		{
			Idle,
			Initialize,
			Wait,
			EventHandling,
			Done
		}

		public enum SuspensionState
		{
			NotSuspended,
			Suspending,
			Suspended
		}

		public enum UserLoginState
		{
			NoUser,
			RequestingUserInput,
			WaitingForAccountPicker,
			CreatingStorage,
			HasUser
		}

		private BootState bootState;
		private UserLoginState loginState;
		private SuspensionState suspensionState;
		/// <summary>
		/// -1 means no active user, and HasActiveUser tests for a value of 0 or more.
		/// </summary>
		private int activeUserID = -1;
		/// <summary>
		/// Pairing callbacks compare against this id to spot the active controller losing its user;
		/// logout resets it to 0.
		/// </summary>
		private ulong activeControllerID;
		private float suspendedTimer;
		private bool hasLostController = false;
		/// <summary>
		/// OnSuspensionBegin picks this longer countdown when the storage strategy reports it is
		/// processing, and the shorter one otherwise.
		/// </summary>
		private const float suspendedTimeoutProcessing = 0.5f; // 500ms
		private const float suspendedTimeout = 0.1f; // 100ms
		/// <summary>
		/// Passed to EventManager.Create during the plugin step of boot.
		/// </summary>
		private const string manifestPath = "G:\\Data\\StreamingAssets\\XboxOne\\Events-SDCO.1-YOUR_TITLE_ID.man";

		public IDataStorageStrategy DataStorageStrategy { get; private set; }

		public bool IsBooting { get; private set; }
		public bool IsLoggingInUser { get; private set; }
		public bool IsRequestingInput { get { return loginState == UserLoginState.RequestingUserInput; } }
		/// <summary>
		/// True while the account picker or storage creation is pending; those stages advance
		/// through callbacks, not Update.
		/// </summary>
		public bool IsProcessing { get { return loginState == UserLoginState.WaitingForAccountPicker || loginState == UserLoginState.CreatingStorage; } }
		public bool HasLostController {
			get { return hasLostController; }
			private set {
				// Only a real change logs and raises HasLostControllerChangedEvent, so setting the
				// same value twice is silent.
				if (hasLostController != value) {
					Debug.Log("hasLostController set to: " + value);
					hasLostController = value;
					EventHelper.RaiseEvent (this, HasLostControllerChangedEvent);
				}
			}
		}
		public bool ActiveControllerPaired { get; private set; }
		public bool HasUser { get { return HasActiveUser; } }
		public string UserName { get { return ActiveUserName; } }
		public bool HasBooted { get; private set; }
		public bool SupportsSwitchUser { get { return true; } }
		public bool IsReasteblishingActiveUser { get; private set; }
		public bool Initialized { get { return bootState == BootState.Done; } }

		/// <summary>
		/// Gives the Id of the first entry in UsersManager.Users when anyone is signed in,
		/// otherwise -1.
		/// </summary>
		public int FirstUserID { get {
				if(!IsSomeoneSignedIn)
					return -1;

				return UsersManager.Users [0].Id;
			} }

		/// <summary>
		/// Searches the signed-in users for ActiveUserID; null when nobody is signed in, the list
		/// is null, or no entry matches.
		/// </summary>
		public string ActiveUserUID { get {
				if (!IsSomeoneSignedIn)
					return null;

				if (UsersManager.Users != null) {
					foreach (var user in UsersManager.Users) {
						if (user.Id == ActiveUserID) {
							return user.UID;
						}
					}
				}

				return null;
			} }

		public bool HasActiveUser { get { return ActiveUserID >= 0; } }

		public int ActiveUserID {
			get { return activeUserID; }
			private set {
				// ActiveUserChangedEvent fires only when the id actually changes, so logging out
				// with no user raises nothing.
				if (activeUserID != value) {
					activeUserID = value;
					EventHelper.RaiseEvent (this, ActiveUserChangedEvent);
				}
			}
		}

		public User ActiveUser {
			get {
				if (!IsSomeoneSignedIn)
					return null;

				foreach (var user in UsersManager.Users) {
					if (user.Id == ActiveUserID)
						return user;
				}

				return null;
			}
		}

		public string ActiveUserName {
			get {
				User user = ActiveUser;
				if (user != null)
					return user.GameDisplayName;
				// Fallback text when no signed-in user matches ActiveUserID.
				return "<Unknown player>";
			}	
		}

		/// <summary>
		/// Gives the position of the active user inside UsersManager.Users, or -1 if nobody is
		/// signed in or the id is absent.
		/// </summary>
		public int ActiveUserIdx {
			get {
				if (!IsSomeoneSignedIn)
					return -1;

				for (int userIdx = 0; userIdx < UsersManager.Users.Count; userIdx++) {
					if (UsersManager.Users [userIdx].Id == ActiveUserID) {
						return userIdx;
					}
				}

				return -1;
			}
		}

		public bool IsSomeoneSignedIn { get { return UsersManager.IsSomeoneSignedIn; } }

		private void Awake ()
		{
			// The three inspector references are checked as the component loads, so a missing one
			// throws at once.
			if (connectedDataStorageStrategy == null)
				throw new ArgumentNullException ("connectedDataStorageStrategy");

			if (dialogControllerBehaviour == null)
				throw new ArgumentNullException ("dialogControllerBehaviour");

			if (string.IsNullOrEmpty (rewiredDefaultPlayerName))
				throw new ArgumentNullException ("rewiredDefaultPlayerName");
		}

		/// <summary>
		/// Only arms the state machine; Update does the work over the following frames, and a
		/// second call throws whether boot is running or done.
		/// </summary>
		public void Boot ()
		{
			if (IsBooting)
				throw new System.InvalidOperationException ("Cannot call Boot while IsBooting");

			if (HasBooted)
				throw new System.InvalidOperationException ("Cannot call Boot while HasBooted");

			IsBooting = true;
			
			bootState = BootState.Initialize;
		}

		public void Terminate ()
		{
		}

		/// <summary>
		/// Requires a completed boot and no login in progress; calling it while a user is already
		/// active throws NotImplementedException.
		/// </summary>
		public void LoginUser ()
		{
			if (!HasBooted)
				throw new System.InvalidOperationException ("Cannot call RequestUser while !HasBooted");

			if (IsLoggingInUser)
				throw new System.InvalidOperationException ("Cannot call LoginUser while IsLoggingInUser");

			if (HasUser)
				throw new NotImplementedException ("RequestUser HasUser");

			Debug.Log ("LoginUser");
			
			IsLoggingInUser = true;
			loginState = UserLoginState.RequestingUserInput;
		}

		public void LogoutActiveUser ()
		{
			Debug.Log ("LogoutActiveUser");

			// Clearing the id raises ActiveUserChanged if a user was set, and the controller and
			// lost flag are reset before RequestsUserLoginEvent asks for a new login.
			ActiveUserID = -1;
			activeControllerID = 0ul;
			loginState = UserLoginState.NoUser;
			SetActiveControllerLost (false);
			EventHelper.RaiseEvent (this, RequestsUserLoginEvent);
		}

		/// <summary>
		/// Both branches raise RequestsUserLoginEvent, since LogoutActiveUser raises it too. The
		/// account picker then opens directly, skipping the wait for a button press.
		/// </summary>
		public void SwitchUser ()
		{
			if (HasActiveUser)
				LogoutActiveUser ();
			else {
				EventHelper.RaiseEvent (this, RequestsUserLoginEvent);
			}

			StartAccountPicker ();
		}

		private void Update ()
		{
			// While suspending or suspended, boot, login and controller recovery all pause; only
			// the suspension countdown runs.
			if (suspensionState == SuspensionState.NotSuspended) {
				if (IsBooting) {
					switch (bootState) {
					case BootState.Initialize:
						InitializeManagers ();
						// Steps rely on the enum order Initialize, Wait, EventHandling, Done:
						// after Boot, one Update creates managers, the next only advances, the
						// third initializes plugins, and the fourth raises BootCompletedEvent.
						bootState += 1;
						break;
					case BootState.Wait:
						bootState += 1;
						break;
					case BootState.EventHandling:
						InitializePlugins ();
						bootState += 1;
						break;
					case BootState.Done:
						// Clearing IsBooting stops this switch from running again, so
						// BootCompletedEvent is raised once.
						IsBooting = false;
						HasBooted = true;
						EventHelper.RaiseEvent (this, BootCompletedEvent);
						break;
					}
				}

				if (IsLoggingInUser) {
					// Only the button-wait stage polls here; the later login states advance in
					// sign-in and storage callbacks.
					switch (loginState) {
					case UserLoginState.RequestingUserInput:
						UpdateRequestInputUser ();
						break;
					}
				}

				// While the controller is lost, each frame polls for a press to adopt a new one.
				if(HasLostController)
					UpdateRegainControllerInput ();
			} else if (suspensionState == SuspensionState.Suspending) {
				UpdateSuspending ();
			}
		}

		private void InitializeManagers ()
		{
			Debug.Log ("InitializeManagers");

			StorageManager.Create ();
			UsersManager.Create (0);
			ConsoleUtils.ConsoleUtilsManager.Create (0);
			TextSystemsManager.Create (0);
		}

		private void OnMenuLoadedEvent (object sender, EventArgs args)
		{
			SetRichPresenceMenu ();
		}

		private void OnLevelLoadedEvent (State state)
		{
		}

		public void SetRichPresenceMenu ()
		{
			SetRichPresenceKey ("menu");
		}

		public void SetRichPresenceLevel (int levelID)
		{
			// For example, levelID 3 gives the key "playing_level_3".
			SetRichPresenceKey (string.Format ("playing_level_{0}", levelID));
		}

		private void SetRichPresenceKey (string key)
		{
			// Needs an active user; an empty key or a false result from SetPresence logs an error.
			if (HasActiveUser) {
				if (!string.IsNullOrEmpty (key) && TextSystemsManager.SetPresence (ActiveUserID, key)) {
					Debug.Log ("[XboxOneSystemManager] Rich Presence was succesfully set to " + key);
				} else {
					Debug.LogError ("[XboxOneSystemManager] Failed to set Rich Presence to " + key + ", make sure that the key exists and does not contain any typo's");
				}
			} else {
				Debug.LogWarning ("[XboxOneSystemManager] Rich Presence - Unable to set presence string because there was no valid user available");
			}
		}

		private void InitializePlugins ()
		{
			Debug.Log ("InitializePlugins");

			EventManager.Create (manifestPath);
			// Boot completes only once per instance, so these handlers are added once;
			// OnUserSignOut is later detached and reattached around suspension.
			UsersManager.OnControllerPairingChanged += UsersManager_OnControllerPairingChanged;
			UsersManager.OnUserSignOut += UserDisconnected;
		}

		private void UsersManagerOnSignInComplete (int resultType, int userId)
		{
			Debug.Log ("UsersManagerOnSignInComplete.resultType = " + resultType + ", userId: " + userId);

			// Unsubscribing first makes this a one-shot handler; each StartAccountPicker adds it
			// again.
			UsersManager.OnSignInComplete -= UsersManagerOnSignInComplete;

			// Success needs resultType 1 and a non-negative userId; resultType 1 with a negative
			// id falls into the failure dialog.
			if (resultType == 1 && userId >= 0) {
				ActiveUserID = userId;
				CreateStorages (userId);
			} else {
				Debug.LogWarning ("Failed to sign in user. userId = " + userId + ", resultType = " + resultType);

				IString errorStr = null;
				switch (resultType) {
				case 1:
					errorStr = new LocalizedString ("ERROR_OCCURED", "interface");
					break;
				case 2:
					// Only resultType 2 gets its own message; every other result shows the generic
					// error text.
					errorStr = new LocalizedString ("ERROR_USER_SELECTION_CANCELED", "interface");
					break;
				case 3:
					errorStr = new LocalizedString ("ERROR_OCCURED", "interface");
					break;
				default:
					errorStr = new LocalizedString ("ERROR_OCCURED", "interface");
					break;
				}

				var msg = CompositeString.Create ("{0}: {1}", new LocalizedString ("ERROR_DIALOG_SIGNINFAILED", "interface"), errorStr);

				var buttons = new Dictionary<IString, Action> {
					{ new LocalizedString ("RETRY", "interface"), () => {
							StartAccountPicker();
						}
					},
					{ new LocalizedString ("BUTTON_CONTINUEWITHOUTSAVING", "interface"), () => {
							// Continuing without saving ends login as HasUser, stops the storage
							// strategy and reports success false.
							IsLoggingInUser = false;
							loginState = UserLoginState.HasUser;
							connectedDataStorageStrategy.TerminateSaving();
							EventHelper.RaiseEvent (this, UserLoginCompletedEvent, new UserLoginCompletedEventArgs (false));
						}
					}
				};

				dialogControllerBehaviour.OpenDialog (
					new DialogInfo (
						StaticString.Empty,
						msg,
						null,
						buttons
					)
				);
			}
		}

		private void StartAccountPicker ()
		{
			Debug.Log ("StartAccountPicker");
			// The handler is attached before RequestSignIn so the completion callback cannot be
			// missed.
			loginState = UserLoginState.WaitingForAccountPicker;
			// Add callback to event that is called when SignIn completed
			UsersManager.OnSignInComplete += UsersManagerOnSignInComplete;
			// Start SignIn
			UsersManager.RequestSignIn (AccountPickerOptions.None, ulong.MaxValue);
		}

		/// <summary>
		/// Runs each frame in RequestingUserInput; a null joystick means no qualifying press yet,
		/// so it retries next frame.
		/// </summary>
		private void UpdateRequestInputUser ()
		{
			var joystick = ActiveControllerInputSource ();
			if (joystick != null) {
				Debug.Log("UpdateRequestInputUser: Found controller");

				// user input recieved. pass control to xbox one account picker
				var extension = joystick.GetExtension<XboxOneGamepadExtension> ();

				// The pressing controller is bound before the user lookup, so input follows it
				// whichever branch runs.
				SetActiveController (extension.xboxOneJoystickId);

				// The gamepad extension's user id is matched against the signed-in users; no match
				// opens the account picker.
				User user = GetUserForUserId (extension.xboxOneUserId);
				if (user != null) {
					ActiveUserID = user.Id;
					CreateStorages (activeUserID);
				} else {
					Debug.LogWarning ("No paired controllers found for the active joystick, xboxOneJoystickId: " + extension.xboxOneJoystickId + ", userId: " + extension.xboxOneUserId);
					StartAccountPicker ();
				}
			}
		}

		/// <summary>
		/// Any controller that presses becomes the active one, and SetActiveController clears the
		/// lost flag, which stops this polling.
		/// </summary>
		private void UpdateRegainControllerInput() {
			var joystick = ActiveControllerInputSource ();
			if (joystick != null) {
				Debug.Log("UpdateRegainControllerInput: Input found. HasLostController = false");
				var extension = joystick.GetExtension<XboxOneGamepadExtension> ();
				SetActiveController (extension.xboxOneJoystickId);
			}
		}

		private void UsersManager_OnControllerPairingChanged (string controllerType, ulong controllerId, User previousUser, User user)
		{
			Debug.Log("UsersManager_OnControllerPairingChanged. ActiveUserID: " + ActiveUserID + ", controllerId: " + controllerId + ", previousUser: " + (previousUser != null ? previousUser.Id.ToString() : "-1") + ", newUser: " + (user != null ? user.Id.ToString() : "-1") );
			// Ignored until login reaches HasUser. The active controller paired to no user marks
			// it lost; while lost, any controller paired to the active user becomes active.
			if (loginState == UserLoginState.HasUser) {
				if (!HasLostController && controllerId == activeControllerID && (user == null || user.Id < 0)) {
					SetActiveControllerLost (true);
				} else if(HasLostController && user != null && user.Id == ActiveUserID) {
					SetActiveController (controllerId);
				}
			}
		}

		private void GamepadStateChanged (uint ctrlIndex, bool isConnected)
		{
			Debug.Log("GamepadStateChanged. controllerIndex = " + ctrlIndex + ", isConnected: " + isConnected);

			if (loginState == UserLoginState.HasUser) {
				
			}
		}

		/// <summary>
		/// The id is stored first, then the lost flag cleared, then Rewired rebound to that
		/// controller.
		/// </summary>
		private void SetActiveController(ulong controllerId) {
			Debug.Log ("[SetActiveController] setting controllerId: " + controllerId);

			activeControllerID = controllerId;

			SetActiveControllerLost (false);

			SetRewiredActiveInput (controllerId);
		}

		private void SetActiveControllerLost (bool lostController)
		{
			if (lostController != HasLostController) {
				Debug.Log ("[SetActiveControllerLost] Setting HasLostController to " + (lostController ? "true" : "false"));
				HasLostController = lostController;
			}
		}

		private void SetRewiredActiveInput (ulong controllerId)
		{
			Player player = ReInput.players.GetPlayer (rewiredDefaultPlayerName);

			// Clear joystick and keyboards
			player.controllers.ClearAllControllers ();

			bool isSuccefull = false;
			foreach(Joystick joystick in ReInput.controllers.Joysticks) {
				var extension = joystick.GetExtension<XboxOneGamepadExtension>();
				if (extension.xboxOneJoystickId == controllerId) {
					Debug.Log ("[SetRewiredActiveInput] Active controller set in rewired: " + controllerId);
					// The true argument also removes this joystick from other Rewired players.
					player.controllers.AddController (joystick, true);
					isSuccefull = true;
					break;
				}
			}

			if (!isSuccefull) {
				Debug.LogWarning ("[SetRewiredActiveInput] Active controller not found in rewired: " + controllerId);

				// If no joystick matches the id, every joystick is added without taking it from
				// other players, so the player keeps some input.
				foreach(Joystick joystick in ReInput.controllers.Joysticks) {
					player.controllers.AddController (joystick, false);
				}
			}
		}

		/// <summary>
		/// Linear search of the signed-in users; null when the list is null or no Id matches.
		/// </summary>
		private User GetUserForUserId (int userId)
		{
			if (UsersManager.Users != null) {

				for (int userIdx = 0; userIdx < UsersManager.Users.Count; userIdx++) {
					if (userId == UsersManager.Users [userIdx].Id)
						return UsersManager.Users [userIdx];
				}
			}
			return null;
		}

		private Joystick ActiveControllerInputSource ()
		{
			// Returns the joystick of the first polled press on element id 6 that resolves to a
			// joystick, or null if none this frame.
			IEnumerable<ControllerPollingInfo> buttonPolling = ReInput.controllers.polling.PollAllControllersForAllButtons ();
			foreach (ControllerPollingInfo poll in buttonPolling) {
				// Wait for user to press the A-button
				if (poll.elementIdentifierId == 6) {
					Joystick newJoystick = ReInput.controllers.GetJoystick (poll.controllerId);
					if (newJoystick != null) {
						// Input is consumed through InputCacher.EatAllInput just before the
						// joystick is returned.
						InputCacher.EatAllInput ();
						return newJoystick;
					} else {
						Debug.LogError ("[XboxOneSystemManager] Attempted to retrieve invalid joystick...");
					}
				}
			}

			return null;
		}

		private void CreateStorages (int userId)
		{
			// Login stays in CreatingStorage until the callback below reports a result.
			loginState = UserLoginState.CreatingStorage;
			connectedDataStorageStrategy.InitializeSaving (ActiveUserID, (result, resultCode) => {
				Debug.Log ("connectedDataStorageStrategy initialized: " + result);

				if (result == XboxOneConnectedStorageStrategy.DataStorageCreateResult.Success) {
					IsLoggingInUser = false;
					// Success finishes login, sets the menu presence and reports success true.
					loginState = UserLoginState.HasUser;
					SetRichPresenceMenu ();
					EventHelper.RaiseEvent (this, UserLoginCompletedEvent, new UserLoginCompletedEventArgs (true));
				} else if (result == XboxOneConnectedStorageStrategy.DataStorageCreateResult.FailedAlreadyConnecting) {
					Debug.LogError ("Failed to create connected storage: " + result);
				} else {
					Debug.LogError ("Failed to create connected storage: " + result);

					// The dialog text ends with the result code in hex, so a code of 255 shows as
					// "ff".
					var msg = CompositeString.Create ("{0}. {1}: {2}",
						            new LocalizedString ("ERROR_DIALOG_CREATESTORAGEFAILED", "interface"),
						            result == XboxOneConnectedStorageStrategy.DataStorageCreateResult.FailedError
						            ? new LocalizedString ("ERROR_DIALOG_CREATESTORAGEFAILED_ERROR", "interface")
						            : new LocalizedString ("ERROR_DIALOG_CREATESTORAGEFAILED_CONNECT", "interface"),
						            new StaticString (resultCode.ToString ("x")));

					var buttons = new Dictionary<IString, Action> {
						{ new LocalizedString ("RETRY", "interface"), () => {
								// Retry runs the whole storage step again for the same userId.
								CreateStorages(userId);
							}
						},
						{ new LocalizedString ("BUTTON_CONTINUEWITHOUTSAVING", "interface"), () => {
								IsLoggingInUser = false;
								loginState = UserLoginState.HasUser;
								connectedDataStorageStrategy.TerminateSaving();
								EventHelper.RaiseEvent (this, UserLoginCompletedEvent, new UserLoginCompletedEventArgs (false));
							}
						}
					};

					dialogControllerBehaviour.OpenDialog (
						new DialogInfo (
							StaticString.Empty,
							msg,
							null,
							buttons
						)
					);
				}
			});
		}

		private void UserDisconnected (int id)
		{
			Debug.Log ("UserDisconnected: id == " + id);

			// Sign-outs of anyone other than the active user are ignored.
			if (HasActiveUser && id == ActiveUserID)
				LogoutActiveUser ();
		}

		/// <summary>
		/// Logs out when the active id is no longer among the signed-in users.
		/// </summary>
		private void ValidateUser ()
		{
			if (HasActiveUser) {
				if (!UserSignedIn (ActiveUserID))
					LogoutActiveUser ();
			}
		}

		private void ValidateControllerActive ()
		{
			Debug.Log("ValidateControllerPairing");
		}

		private void UsersManageReasteblishActiveUser_SignIn (int resultType, int userId)
		{
			Debug.Log ("UsersManagerOnSignInComplete.resultType = " + resultType);

			UsersManager.OnSignInComplete -= UsersManagerOnSignInComplete;

			// Here success needs only resultType 1, and the failure dialog shows the raw
			// resultType number.
			if (resultType == 1) {
				ActiveUserID = userId;
				CreateStorages (userId);
			} else {
				Debug.LogError ("Failed to sign in user. userId = " + userId + ", resultType = " + resultType);

				var msg = CompositeString.Create ("{0}. {1}: {2}",
					          new LocalizedString ("ERROR_DIALOG_SIGNINFAILED", "interface"),
					          new StaticString (resultType.ToString ()));

				var buttons = new Dictionary<IString, Action> {
					{ new LocalizedString ("RETRY", "interface"), () => {
							StartAccountPicker();
						}
					},
					{ new LocalizedString ("BUTTON_CONTINUEWITHOUTSAVING", "interface"), () => {
							IsLoggingInUser = false;
							loginState = UserLoginState.HasUser;
							connectedDataStorageStrategy.TerminateSaving();
							EventHelper.RaiseEvent (this, UserLoginCompletedEvent, new UserLoginCompletedEventArgs (false));
						}
					}
				};

				dialogControllerBehaviour.OpenDialog (
					new DialogInfo (
						StaticString.Empty,
						msg,
						null,
						buttons
					)
				);
			}
		}

		public bool UserSignedIn (int userId)
		{
			// Negative ids return false without reading the users list.
			if (userId < 0)
				return false;

			for (int userIdx = 0; userIdx < UsersManager.Users.Count; userIdx++) {
				if (UsersManager.Users [userIdx].Id == userId)
					return true;
			}

			return false;
		}

		private void UpdateSuspending ()
		{
			// Counts down with unscaledDeltaTime, so a zero timeScale does not stop it.
			suspendedTimer -= Time.unscaledDeltaTime;

			Debug.Log ("UpdateSuspending: " + suspendedTimer);
		}

		void ResourceAvailabilityChangedEvent (bool amConstrained)
		{
			// A constrained state mutes audio and asks for a pause; regaining resources triggers
			// only the controller check.
			AudioListener.volume = amConstrained ? 0 : 1;

			if (amConstrained) {
				EventHelper.RaiseEvent (this, RequestsPauseGameEvent);
			} else {
				ValidateControllerActive ();
			}
		}

		void OnSuspensionBegin ()
		{
			Debug.Log ("OnSuspensionBegin");

			// suspend game
			EventHelper.RaiseEvent (this, RequestsPauseGameEvent);

			// The sign-out handler is detached for the suspension; OnSuspensionEnd reattaches it.
			UsersManager.OnUserSignOut -= UserDisconnected;

			// delay for a certain amount of time before allowing suspending to allow the developer time to manage connected storage
			if (connectedDataStorageStrategy.IsProcessing) {
				suspendedTimer = suspendedTimeoutProcessing;
			} else {
				suspendedTimer = suspendedTimeout;
			}

			Debug.Log ("OnSuspensionBegin: wait before ready to suspend: " + suspendedTimer);
			// Setting Suspending makes Update skip boot, login and controller recovery and run
			// only the countdown.
			suspensionState = SuspensionState.Suspending;
		}

		void OnSuspensionEnd (double secondsSuspended)
		{
			Debug.Log ("OnSuspensionEnd");

			// The handler is reattached before ValidateUser, which logs out an active user who
			// signed out while it was detached.
			UsersManager.OnUserSignOut += UserDisconnected;

			suspensionState = SuspensionState.NotSuspended;
			
			ValidateUser ();
			ValidateControllerActive ();
		}

	}

}
