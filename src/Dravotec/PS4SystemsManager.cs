/*
 * Supplies the user for the PS4 build. LoginUser marks a user as present at once. It then starts a
 * coroutine that polls every controller each frame until a pressed button matches the element the
 * code checks for and belongs to a joystick that can be found. At that point cached input is
 * cleared and a successful UserLoginCompletedEvent is raised, and IsRequestingInput is true only
 * during this wait. The class also removes the mouse from the default Rewired player and writes
 * Sony plugin messages to Unity's log.
 */
using System;
using Rewired;
using Sony.NP;
using Sony.NP.Messages;
using UnityEngine;

namespace Dravotec
{
	public class PS4SystemsManager : MonoBehaviour, IUserProvider
	{
		public enum UserLoginState { LoggingIn, WaitingForInput, HasUser, LostUser }

		public event EventHandler BootCompletedEvent;
		public event EventHandler<UserLoginCompletedEventArgs> UserLoginCompletedEvent;
		public event EventHandler RequestsUserLoginEvent;
		public event EventHandler HasLostControllerChangedEvent;
		public event EventHandler RequestsPauseGameEvent;
		
		public bool HasUser { get; private set; }
		public string UserName { get; private set; }

		private bool isRequestingUser = false;
		private bool hasLostController = false;
		public bool HasLostController
		{
			get { return hasLostController; }
			// Raises HasLostControllerChangedEvent only when the value actually changes.
			private set
			{
				if (hasLostController != value)
				{
					hasLostController = value;
					EventHelper.RaiseEvent(this, HasLostControllerChangedEvent);
				}
			}
		}
		
		public bool HasBooted { get; private set; }
		public bool IsBooting { get; private set; }
		
		// Login handling

		public bool IsLoggingInUser { get; private set; }
		public bool IsRequestingInput { get; private set; }
		public bool IsProcessing { get; private set; }
		/// <summary>
		/// Always false.
		/// </summary>
		public bool SupportsSwitchUser { get { return false; } }
		
		/// <summary>
		/// Name of the Rewired player whose mouse controller is removed.
		/// </summary>
		public string defaultPlayerName;
		
		private void Start()
		{
		}
		
		public void Boot()
		{
		}
		
		public void Terminate()
		{
		}
		
		private void Update()
		{
		}
		
		/// <summary>
		/// This function turns off all mousemapping on PS4. This is especially relevant in the loading screen, as dragging with
        /// the mouse will otherwise cause the game to react in several undesired ways.
		/// </summary>
		private void DisableAllMouseInput() {
			// Remove mouse input
			Player player = ReInput.players.GetPlayer(defaultPlayerName);
			if (player != null) {
				if (player.controllers.hasMouse) {
					Debug.Log("[PS4SystemsManager] Removing mouse functionality for PS4");
					// Removes the mouse controller with id 0.
					player.controllers.RemoveController<Mouse>(0);
				} else {
					Debug.Log("[PS4SystemsManager] No mousemap found for PS4 player");
				}
			} else {
				Debug.Log("[PS4SystemsManager] Unable to disable mousemapping, no user found named " + defaultPlayerName);
			}
			
			// Also disable the mouse pointer at this time.
			Cursor.visible = false;
			Input.simulateMouseWithTouches = false;
		}
		
		/// <summary>
		/// Normal controller detection fails, so we'll use this more aggressive polling instead. It also
		/// userIndex is different for some reason.
		/// </summary>
		System.Collections.IEnumerator WaitForInput()
		{
			IsRequestingInput = true;

			bool joystickFound = false;
			// Yields only when nothing matched, so the loop ends in the same frame a match is
			// found.
			while (!joystickFound)
			{
				System.Collections.Generic.IEnumerable<ControllerPollingInfo> controllerInfo = ReInput.controllers.polling.PollAllControllersForAllButtons();
				foreach (ControllerPollingInfo cinfo in controllerInfo) {
					if (cinfo.elementIdentifierId == 6) {
						Joystick joystick = ReInput.controllers.GetJoystick(cinfo.controllerId);
						if (joystick != null) {
							joystickFound = true;
							InputCacher.EatAllInput();
							break;
						} else {
							// The search goes on with the remaining polled entries and then with
							// later frames.
							Debug.LogError("[PS4SystemManager] Attempted to retrieve invalid joystick...");
						}
					}	
				}
				
				if (!joystickFound) {
					yield return null;
				}
			}

			IsRequestingInput = false;
			// Always reports success; this coroutine has no failure path.
			EventHelper.RaiseEvent(this, UserLoginCompletedEvent, new UserLoginCompletedEventArgs(true));
		}

		public void LoginUser()
		{
			// HasUser becomes true before any input arrives, so callers see a user while
			// IsRequestingInput is still true.
			HasUser = true;
			StartCoroutine(WaitForInput());
		}

		public void SwitchUser()
		{
		}

		void OnConnectionDown(PluginMessage msg)
		{
			ResultCode result = new ResultCode();
			// Fills the ResultCode by reference; the SCE code is logged as 8 hex digits.
			Sony.NP.System.GetLastConnectionError(ref result);
			Debug.Log("[PS4SystemsManager.OnConnectionDown] Reason: " + result.lastError + ", sce error 0x" + result.lastErrorSCE.ToString("X8"));
		}

		/// <summary>
		/// Logs the plugin message text at info level; the three handlers below do the same at
		/// their own levels.
		/// </summary>
		void OnEvent(PluginMessage msg)
		{
			Debug.Log("[PS4SystemsManager.OnEvent] Event: " + msg.Text);
		}

		void OnLog(PluginMessage msg)
		{
			Debug.Log("[PS4SystemsManager.OnLog] Message: " + msg.Text);
		}

		void OnLogWarning(PluginMessage msg)
		{
			Debug.LogWarning("[PS4SystemsManager.OnLogWarning] Message: " + msg.Text);
		}

		void OnLogError(PluginMessage msg)
		{
			Debug.LogError("[PS4SystemsManager.OnLogError] Message: " + msg.Text);
		}
	}
}
