/*
 * In-game pause menu sub-state. Entering it builds a fresh nested state machine with main, options
 * and controls window sub-states, starts on the main window, moves the audio mixer to its menu
 * transition and shows the cursor; leaving it unhooks its handlers, stops the nested machine and
 * hides the cursor again. Window sub-states ask for changes through subStateChanged, which this
 * state applies to the nested machine, while the main window's resume and quit events are
 * re-raised as OnMenuClosedEvent and OnQuitGameEvent. The gameplay behaviour is asked to pause
 * exactly while this state is loaded.
 */
using System;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    public class InGameMenuState : State
    {
        #region Constructor

        public InGameMenuState(GameplayBehaviour gameplayBehaviour, InputController inputController, AudioMixerController audioMixerController)
        {
            _gameplayBehaviour = gameplayBehaviour;
            InputController = inputController;
            _audioMixerController = audioMixerController;

            _menuSubStates = new List<MenuSubState>();
            // Registered once per instance in the constructor, not in OnLoad, so the pause answer
            // follows _isLoaded across every enter and leave.
            gameplayBehaviour.AddPauseRequester(RequestsPause);
        }

        #endregion //Constructor

        #region Events

        public override event ContextEventHandler<State> doneLoadingEvent;
        public event EventHandler<EventArgs> OnMenuClosedEvent;
        public event EventHandler<EventArgs> OnQuitGameEvent;

        #endregion //Events

        #region Fields

        private bool _isLoaded;
        private List<MenuSubState> _menuSubStates;
        private GameplayBehaviour _gameplayBehaviour;
        private AudioMixerController _audioMixerController;

        #endregion //Fields

        #region Properties

        public override int ID { get { return (int)EInGameState.InGameMenu; } }

        public override string Name { get { return "InGame Menu"; } }

        public override bool IsLoaded { get { return _isLoaded; } }

        public override bool IsLoading { get { return false; } }

        public StateMachine MenuSubStateMachine { get; private set; }

        public InputController InputController { get; private set; }

        #endregion //Properties

        #region State overrides

        protected override void OnLoad(State previousState)
        {
            // The nested machine is started before _isLoaded is set, so OnUpdate never ticks a
            // machine from an earlier session.
            StartSubStateMachine();
            _audioMixerController.TransitionToMenu();
            _isLoaded = true;
            EventHelper.RaiseEvent<State>(this, doneLoadingEvent);

            InputController.HideCursor = false;
        }

        protected override void OnUnload()
        {
            StopSubStateMachine();
            _isLoaded = false;

            InputController.HideCursor = true;
        }

        private bool RequestsPause()
        {
            return _isLoaded;
        }

        #endregion //State overrides

        private void StartSubStateMachine()
        {
            // A new machine is built on each entry, and the list is cleared so StopSubStateMachine
            // only unhooks the sub-states of the current session.
            MenuSubStateMachine = new StateMachine();
            _menuSubStates.Clear();

            AddMenuSubState(new MenuSubState((int)EInGameMenuState.Landing, "InGame Menu Main", _gameplayBehaviour.inGameMenuMainWindowBehaviour));
            AddMenuSubState(new MenuSubState((int)EInGameMenuState.Options, "InGame Menu Options", _gameplayBehaviour.inGameMenuOptionsWindowBehaviour));
            AddMenuSubState(new MenuSubState((int)EInGameMenuState.Controls, "InGame Menu Controls", _gameplayBehaviour.inGameMenuControlsWindowBehaviour));

            _gameplayBehaviour.inGameMenuMainWindowBehaviour.OnGameResumeEvent += HandleResumeGameEvent;
            _gameplayBehaviour.inGameMenuMainWindowBehaviour.OnGameQuitEvent += HandleExitToMainMenuEvent;

            MenuSubStateMachine.SetState((int)EInGameMenuState.Landing);
        }

        private void AddMenuSubState(MenuSubState menuSubState)
        {
            MenuSubStateMachine.AddState(menuSubState);
            _menuSubStates.Add(menuSubState);
            // Each window sub-state drives navigation through this handler, which is removed again
            // in StopSubStateMachine.
            menuSubState.subStateChanged += HandleSubStateChanged;

        }

        /// <summary>
        /// Unhooks exactly what StartSubStateMachine hooked, then stops the nested machine; it
        /// needs MenuSubStateMachine to have been created by an earlier load.
        /// </summary>
        private void StopSubStateMachine()
        {
            if (_menuSubStates != null)
            {
                for (int i = 0; i < _menuSubStates.Count; i++)
                {
                    _menuSubStates[i].subStateChanged -= HandleSubStateChanged;
                }
            }

            _gameplayBehaviour.inGameMenuMainWindowBehaviour.OnGameResumeEvent -= HandleResumeGameEvent;
            _gameplayBehaviour.inGameMenuMainWindowBehaviour.OnGameQuitEvent -= HandleExitToMainMenuEvent;

            MenuSubStateMachine.Stop();
        }

        protected override void OnUpdate()
        {
            if (_isLoaded)
            {
                MenuSubStateMachine.Update();
            }
        }

        /// <summary>
        /// Forwards the requested ID, so a window moves between Landing, Options and Controls.
        /// </summary>
        private void HandleSubStateChanged(object sender, MenuSubStateChangedEventArgs e)
        {
            MenuSubStateMachine.SetState(e.NextStateId);
        }

        private void HandleResumeGameEvent(object sender, EventArgs e)
        {
            // GameState answers this by setting the Playing sub-state.
            EventHelper.RaiseEvent(this, OnMenuClosedEvent, EventArgs.Empty);
        }

        private void HandleExitToMainMenuEvent(object sender, EventArgs e)
        {
            // GameState answers this by returning the parent machine to the main menu.
            EventHelper.RaiseEvent(this, OnQuitGameEvent, EventArgs.Empty);
        }
    }
}
