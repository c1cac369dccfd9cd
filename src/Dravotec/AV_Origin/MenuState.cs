using System;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
	using UnityEngine;

	/// <summary>
	/// Menu state uses the MenuBehaviour window stack to manage the menu UI. 
	/// Menu state is set by the state machine as the target when the user is on a menu.
	/// </summary>
	// ReSharper disable once CheckNamespace
	public class MenuState : State
	{
		/// <summary>
		/// The level loading component to load levels when this state is set.
		/// </summary>
		private ASyncLevelLoader levelLoader;

		/// <summary>
		/// Name of the menu scene; OnLoad compares it with the loaded level to decide whether a
		/// scene load is needed.
		/// </summary>
		private string menuLevelName = string.Empty;

		/// <summary>
		/// Internal state machine used for menu sub states.
		/// </summary>
		private StateMachine menuSubStateMachine;

		/// <summary>
		/// Flag used when this state is set from preloading to either skip intro screens or not.
		/// </summary>
		private bool hasShownIntro;

		/// <summary>
		/// Flag set when the state is loaded.
		/// </summary>
		private bool isLoaded;

		/// <summary>
		/// Flag set when this state is loading a level.
		/// </summary>
		private bool isLoading;

		private List<MenuSubState> _menuSubStates;

		/// <summary>
		/// Flag to request for the user's menu.
		/// </summary>
		private bool requestsUser;

		/// <summary>
		/// The sub-state machine is created here once and reused; its states are rebuilt each time
		/// the menu starts.
		/// </summary>
		public MenuState(GameBehaviour gameBehaviour, ASyncLevelLoader levelLoader, GameState gameState, GameInfo gameInfo, AVCheckpointManager checkpointManager, string menuLevelName)
		{
			this.GameBehaviour = gameBehaviour;
			this.levelLoader = levelLoader;
			this.GameState = gameState;
			this.GameInfo = gameInfo;
			this.CheckpointManager = checkpointManager;
			this.menuLevelName = menuLevelName;

			menuSubStateMachine = new StateMachine();
		}

		/// <summary>
		/// Gets or sets an internal done event handler. Gets only set once before raised only forwarding the current instance.
		/// </summary>
		public sealed override event ContextEventHandler<State> doneLoadingEvent;

		/// <summary>
		/// Raised when the menu finished loading in the loading process.
		/// </summary>
		public event EventHandler menuLoadedEvent;

		/// <summary>
		/// Gets the menu sub-state machine. Used to push sub menus on and off.
		/// </summary>
		public StateMachine MenuSubStateMachine
		{
			get
			{
				return menuSubStateMachine;
			}
		}

		/// <summary>
		/// Gets the unique numeric identifier of type <see cref="State.ID"/>. This value is set at game start and always the same.
		/// </summary>
		public override int ID
		{
			get
			{
				return 10;
			}
		}

		/// <summary>
		/// Gets the unique human readable name of type <see cref="State.Name"/>.
		/// </summary>
		public override string Name
		{
			get
			{
				return "Main menu";
			}
		}

		/// <summary>
		/// Gets a value indicating whether the menu is fully loaded, including the scene and the menu behaviour.
		/// </summary>
		/// <value><c>true</c> if this instance is loaded; otherwise, <c>false</c>.</value>
		public override bool IsLoaded
		{
			get
			{
				return isLoaded;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is loading.
		/// </summary>
		/// <value><c>true</c> if this instance is loading; otherwise, <c>false</c>.</value>
		public override bool IsLoading
		{
			get
			{
				return isLoading;
			}
		}

		/// <summary>
		/// Gets the loading progress percentage.
		/// </summary>
		/// <value>The loading progress percentage.</value>
		public override float LoadingProgressPercentage
		{
			get
			{
				return this.levelLoader.LoadingProgressPercentage;
			}
		}

		/// <summary>
		/// Gets the game behaviour used to set playerdata and controllers.
		/// </summary>
		/// <value>The game behaviour.</value>
		public GameBehaviour GameBehaviour { get; private set; }

		/// <summary>
		/// Gets the menu behaviour if the level is loaded.
		/// </summary>
		public MenuBehaviour MenuBehaviour { get; private set; }

		/// <summary>
		/// Gets the game state to pass to the level script when it's loaded.
		/// </summary>
		public GameState GameState { get; private set; }

		/// <summary>
		/// Gets the game info to pass to the level script when it's loaded.
		/// </summary>
		public GameInfo GameInfo { get; private set; }

		/// <summary>
		/// Gets the checkpoint manager.
		/// </summary>
		public AVCheckpointManager CheckpointManager { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether the intro should be shown or skipped.
		/// </summary>
		public bool HasShownIntro
		{
			get;
			set;
		}

		/// <summary>
		/// Called by the state machine when this state is set as the target.
		/// </summary>
		protected override void OnLoad(State previousState)
		{
			// An empty current level is treated as the menu already being present.
			if (string.IsNullOrEmpty(levelLoader.CurrentLoadedLevel) || levelLoader.CurrentLoadedLevel == menuLevelName)
			{
				// The main menu is already loaded, so we can immediately start the menu.
				StartMenuState();
				// Set after StartMenuState, so IsLoaded is still false while the sub-states are
				// being built.
				this.isLoaded = true;
				EventHelper.RaiseEvent(this, doneLoadingEvent);
			}
			else
			{
				this.isLoading = true;

				// Subscribed before LoadLevel, so a load that completes at once is still handled;
				// the handler unsubscribes itself.
				this.levelLoader.RaiseLevelDoneLoadingEvent += this.HandleLevelLoadedEvent;
				this.levelLoader.LoadLevel(menuLevelName);

				this.GameBehaviour.AudioMixerController.SetToToLoading();
			}

			// Runs on both paths, so there is never an active level while the menu is shown.
			this.GameInfo.ClearActiveLevel();

			// The cursor must be visible in the menu
			this.GameBehaviour.inputController.HideCursor = false;
		}

		private void HandleLevelLoadedEvent(object sender, LevelDoneLoadingEventArgs e)
		{
			// One-shot handler: unsubscribing first means a later level load does not restart the
			// menu.
			this.levelLoader.RaiseLevelDoneLoadingEvent -= this.HandleLevelLoadedEvent;

			this.isLoading = false;
			this.isLoaded = true;
			// The flags are set before StartMenuState, so anything it triggers already sees the
			// state as loaded.
			this.StartMenuState();

			EventHelper.RaiseEvent(this, doneLoadingEvent);
		}

		/// <summary>
		/// Called by the state machine when this state is removed.
		/// </summary>
		protected override void OnUnload()
		{
			// Stopping the sub-state machine first unloads the active sub-state, which closes its
			// window.
			this.menuSubStateMachine.Stop();

			// A load can still be in progress if this state is left before the menu scene finishes
			// loading; the handler is detached so it cannot fire later.
			if (this.IsLoading)
			{
				this.levelLoader.RaiseLevelDoneLoadingEvent -= this.HandleLevelLoadedEvent;
				this.StopLoading();
			}

			// Detaching each sub-state here is what lets StartMenuState add fresh sub-states with
			// the same IDs next time.
			if (this._menuSubStates != null)
			{
				for (int i = 0; i < _menuSubStates.Count; i++)
				{
					this._menuSubStates[i].subStateChanged -= this.HandleSubStateChanged;
					this.menuSubStateMachine.RemoveState(this._menuSubStates[i].ID);
				}
				
				this._menuSubStates = null;
			}

			this.isLoaded = false;

			//// Set the cursor back to hidden so it's always hidden when playing
			this.GameBehaviour.inputController.HideCursor = true;
		}

		/// <summary>
		/// Sets the internal state of the menu to the user's menu.
		/// </summary>
		public void RequestUser()
		{
			// If the menu is not ready yet, the request is stored and used by StartMenuState when
			// it picks its first sub-state.
			if (this.IsLoaded)
			{
				this.menuSubStateMachine.SetState(StateID.IntroPressStartState);
			}
			else
			{
				this.requestsUser = true;
			}
		}

		/// <summary>
		/// Called for every frame.
		/// </summary>
		protected override void OnUpdate()
		{
			if (this.menuSubStateMachine != null)
			{
				this.menuSubStateMachine.Update();
			}
		}

		/// <summary>
		/// Stops the loading process.
		/// </summary>
		private void StopLoading()
		{
			if (this.levelLoader.IsLoadingLevel)
			{
				this.levelLoader.StopAllCoroutines();
			}

			this.isLoading = false;
		}

		/// <summary>
		/// Starts the menu state.
		/// </summary>
		private void StartMenuState()
		{
			// The menu scene must contain a root object named exactly like the menu level, which
			// carries the MenuBehaviour.
			GameObject levelObject = GameObject.Find(this.menuLevelName);
			if (levelObject == null)
			{
				throw new System.ArgumentNullException(string.Format("No object \"{0}\" found in the menu scene!", this.menuLevelName));
			}

			this.MenuBehaviour = levelObject.GetComponent<MenuBehaviour>();

			// Removes sub-states left from an earlier start, so AddState does not meet duplicate
			// IDs.
			if (_menuSubStates != null)
			{
				for (int i = 0; i < _menuSubStates.Count; i++)
				{
					if (this.menuSubStateMachine.ContainsState(this._menuSubStates[i].ID))
					{
						this.menuSubStateMachine.RemoveState(this._menuSubStates[i].ID);
					}
				}
			}

			this._menuSubStates = new List<MenuSubState>();

			this.AddMenuSubState(new MenuSubState(StateID.IntroLogosState, "Intro Logos", this.MenuBehaviour.introLogosWindow));
			this.AddMenuSubState(new MenuSubState(StateID.IntroSaveState, "Intro Save", this.MenuBehaviour.introSavingWindow));
			this.AddMenuSubState(new MenuSubState(StateID.IntroGammaAdjustmentState, "Intro Gamma Adjust", this.MenuBehaviour.introGammaAdjustWindow));
			this.AddMenuSubState(new MenuSubState(StateID.IntroPressStartState, "Intro Press Start", this.MenuBehaviour.introPressStartWindow));
			this.AddMenuSubState(new MenuSubState(StateID.LanguageSelectState, "Language Select", this.MenuBehaviour.languageSelectMenuWindow));
			this.AddMenuSubState(new MenuSubState(StateID.MainMenuState, "Main Menu", this.MenuBehaviour.mainMenuWindow));
			this.AddMenuSubState(new MenuSubState(StateID.LevelSelectState, "Level Select", this.MenuBehaviour.levelSelectWindow));
			this.AddMenuSubState(new MenuSubState(StateID.OptionsState, "Options", this.MenuBehaviour.optionsWindow));

			// The order of AddMenuSubState calls does not decide the first screen; SetState below
			// does.
			this.AddMenuSubState(new MenuSubState(StateID.UserState, "User", this.MenuBehaviour.userWindow));
			this.AddMenuSubState(new MenuSubState(StateID.ControlsState, "Controls", this.MenuBehaviour.controlsWindow));
			
			// These window events are detached and subscribed again on every start, so a reused
			// window holds each handler only once.
			this.MenuBehaviour.mainMenuWindow.OnStartNewGameEvent -= HandleStartNewGameEvent;
			this.MenuBehaviour.mainMenuWindow.OnLoadGameEvent -= HandleLoadGameEvent;
			this.MenuBehaviour.levelSelectWindow.OnStartNewGameEvent -= HandleStartNewGameEvent;
			this.MenuBehaviour.mainMenuWindow.OnStartNewGameEvent += HandleStartNewGameEvent;
			this.MenuBehaviour.mainMenuWindow.OnLoadGameEvent += HandleLoadGameEvent;
			this.MenuBehaviour.levelSelectWindow.OnStartNewGameEvent += HandleStartNewGameEvent;

			// First start goes to the intro logos. Later starts go to the main menu, or to Press
			// Start if the user was requested while the menu was not loaded.
			this.menuSubStateMachine.SetState(this.hasShownIntro ? (this.requestsUser ? StateID.IntroPressStartState : StateID.MainMenuState) : StateID.IntroLogosState);
			// The request is used once, so the next menu start goes back to the main menu.
			this.requestsUser = false;

			this.MenuBehaviour.Initialize(GameBehaviour.UserSettings, GameBehaviour.SettingManager);
			// Set after the first sub-state has been chosen, so the intro is only shown the first
			// time the menu starts.
			this.hasShownIntro = true;

			this.GameBehaviour.AudioMixerController.TransitionToMenu();

			EventHelper.RaiseEvent(this, this.menuLoadedEvent);
		}

		/// <summary>
		/// Each sub-state is stored in the local list as well, so unload and restart can detach it
		/// and remove it by ID.
		/// </summary>
		private void AddMenuSubState(MenuSubState menuSubState)
		{
			this.menuSubStateMachine.AddState(menuSubState);
			this._menuSubStates.Add(menuSubState);
			menuSubState.subStateChanged += this.HandleSubStateChanged;
		}

		/// <summary>
		/// Initiates a new game based on the level id.
		/// </summary>
		/// <param name="levelID">Level key.</param>
		/// <param name="allowSaving">Sets the allow saving property of the currently active user.</param>
		private void StartGame(string levelID, bool allowSaving)
		{
			// allowSaving is accepted but not used; only the level ID reaches the command.
			ICommand command = new StartLevelCommand(this.GameInfo, this.GameState, levelID);
			command.Execute();
		}

		/// <summary>
		/// Initiates a game with the currently set checkpoint.
		/// </summary>
		/// <param name="allowSaving">Sets the allow saving property of the currently active user.</param>
		private void LoadFromCheckpoint(bool allowSaving)
        {
		    // allowSaving is not passed on; the checkpoint comes from CheckpointManager.
		    ICommand command = new LoadCheckpointCommand( CheckpointManager, GameInfo, GameState );
		    command.Execute( );
		}

		/// <summary>
		/// Called when the sub state's window handlers don't have more windows to provide.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Menu sub state changed event information.</param>
		private void HandleSubStateChanged(object sender, MenuSubStateChangedEventArgs e)
		{
			// A sub-state only names the next ID; the switch itself happens here. SetState needs
			// that ID to be registered in AddMenuSubState.
			this.menuSubStateMachine.SetState(e.NextStateId);
		}

		/// <summary>
		/// Handles a request to start a new game.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">New start level event information.</param>
		private void HandleStartNewGameEvent(object sender, StartNewGameEventArgs e)
		{
			this.StartGame(e.LevelID, e.AllowSaving);
		}

		/// <summary>
		/// Handles a request to load a new game.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">Load game event information.</param>
		private void HandleLoadGameEvent(object sender, LoadGameEventArgs e)
		{
			this.LoadFromCheckpoint(e.
				AllowSaving);
		}
	}
}
