using System;

namespace Dravotec.AV_Origin
{
	using UnityEngine;
	using UnityEngine.EventSystems;

	/// <summary>
	/// Ingame is the default state we are in when playing the game. All regular ingame behaviour runs on this state.
	/// </summary>
	// ReSharper disable once CheckNamespace
	public class InGamePlayingState : State
	{
		/// <summary>
		/// Flag set when the state is loaded.
		/// </summary>
		private bool _isLoaded;

		private PlayerController _playerController;

		private EventSystem _eventSystem;

		private AudioMixerController _audioMixerController;

		private IUserProvider _userProvider;

		private GameplayBehaviour _gameplayBehaviour;

		public InGamePlayingState(PlayerController playerController, EventSystem eventSystem, AudioMixerController audioMixerController, IUserProvider userProvider, GameplayBehaviour gameplayBehaviour)
		{
			_playerController = playerController;
			_eventSystem = eventSystem;
			_audioMixerController = audioMixerController;
			_userProvider = userProvider;
			_gameplayBehaviour = gameplayBehaviour;
		}

		/// <summary>
		/// Gets or sets the internal done loading event handler. Only forwards the current instance.
		/// </summary>
		/// <value>The internal done loading event.</value>
		public sealed override event ContextEventHandler<State> doneLoadingEvent;

		/// <summary>
		/// Occurs when the player presses 'start' to open the ingame menu.
		/// </summary>
		public event EventHandler<EventArgs> OnInGameMenuOpenedEvent;

		/// <summary>
		/// Gets the unique numeric identifier of type <see cref="State.ID"/>. This value is set at game start and always the same.
		/// </summary>
		public override int ID
		{
			get
			{
				return 21;
			}
		}

		/// <summary>
		/// Gets the unique human readable name of type <see cref="State.Name"/>.
		/// </summary>
		public override string Name
		{
			get
			{
				return "InGame Playing";
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is loaded. Returns true when the level is set and the player started.
		/// </summary>
		/// <value><c>true</c> if this instance is loaded; otherwise, <c>false</c>.</value>
		public override bool IsLoaded
		{
			get
			{
				return _isLoaded;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is loading. Returns false since we the loading screen ends before this state is loaded.
		/// </summary>
		/// <value><c>true</c> if this instance is loading; otherwise, <c>false</c>.</value>
		public override bool IsLoading
		{
			get
			{
				return false;
			}
		}

		#region Public to Private interface

		public bool IsControllerLost { get; private set; }
		#endregion

		// ReSharper disable once RedundantOverridenMember
		/// <summary>
		/// Called from the statemachine when this state is set as the target state. Adds itself to the required components for ingame behaviour.
		/// </summary>
		protected override void OnLoad(State previousState)
		{
			// Registered on load and removed on unload, so input is blocked whenever this state
			// reports itself as not loaded.
			_playerController.AddInputBlocker(IsBlockingInput);
			// Pause is requested only while a controller is reported lost; see IsRequestingPause.
			_gameplayBehaviour.AddPauseRequester(IsRequestingPause);

			// Set before the done-loading event is raised so listeners already see IsLoaded as
			// true.
			_isLoaded = true;

			// Disable the eventsystem to avoid unintended button presses and hovering
			_eventSystem.enabled = false;

			// Unsubscribed again in OnUnload; without that the handler would keep this state alive
			// and keep updating IsControllerLost.
			_userProvider.HasLostControllerChangedEvent += HandleHasLostControllerChangedEvent;
			IsControllerLost = _userProvider.HasLostController;

			_audioMixerController.TransitionToInGame();

			EventHelper.RaiseEvent(this, doneLoadingEvent);
		}

		/// <summary>
		/// Called when this state will be removed by the statemachine. Removes itself to the required components for ingame behaviour.
		/// </summary>	
		protected override void OnUnload()
		{
			_playerController.RemoveInputBlocker(IsBlockingInput);
			_gameplayBehaviour.RemovePauseRequester(IsRequestingPause);

			_userProvider.HasLostControllerChangedEvent -= HandleHasLostControllerChangedEvent;

			// Enable the EventSystem again
			_eventSystem.enabled = true;

			_isLoaded = false;
		}

		/// <summary>
		/// Called on each frame for as long as the state is active.
		/// </summary>
		protected override void OnUpdate()
		{
			// The _isLoaded check keeps a press of the menu button from opening the pause menu
			// before OnLoad has finished.
			if (_isLoaded && InputCacher.GetButtonDown("OpenIngameMenu"))
			{
				// Trigger event
				EventHelper.RaiseEvent(this, OnInGameMenuOpenedEvent, EventArgs.Empty);

				// The event is raised before the state change, so subscribers run while this state
				// is still the active one.
				ParentStateMachine.SetState(StateID.InGameMenuState);
			}
		}

		private void HandleHasLostControllerChangedEvent(object sender, EventArgs e)
		{
			// Copies the provider's current value rather than toggling, so repeated change events
			// cannot drift out of sync.
			IsControllerLost = _userProvider.HasLostController;
		}

		private bool IsRequestingPause()
		{
			return IsControllerLost;
		}

		/// <summary>
		/// Because this is the negation of IsLoaded, the player controller blocks input both before
		/// OnLoad and after OnUnload.
		/// </summary>
		private bool IsBlockingInput()
		{
			return !IsLoaded;
		}		
	}
}
