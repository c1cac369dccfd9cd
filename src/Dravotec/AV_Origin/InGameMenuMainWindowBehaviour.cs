/*
 * Runs the pause menu shown during gameplay. Awake wires the buttons, and Start stores the game
 * state that the gameplay-started callback hands over. Open enables the checkpoint button only
 * when a last checkpoint exists and fades the shared background in. Resuming, from either the
 * resume button or the base window's back event, clears the remembered selection, fades the
 * background out and raises OnGameResumeEvent. Loading a checkpoint and quitting both open a
 * yes/no dialog first, and only the yes action runs the command or raises OnGameQuitEvent. Opening
 * options remembers that button, so DefaultSelectedGameObject returns it instead of the resume
 * button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
    public class InGameMenuMainWindowBehaviour : BaseMenuWindowBehaviour
    {
        /// <summary>
        /// Raised from ResumeGame with EventArgs.Empty. ResumeGame does not call Close, so
        /// subscribers own whatever happens next.
        /// </summary>
        public event EventHandler<EventArgs> OnGameResumeEvent;
        /// <summary>
        /// Raised only after the player picks yes in the quit dialog.
        /// </summary>
        public event EventHandler<EventArgs> OnGameQuitEvent;

        [SerializeField]
        private GameObject _menuCanvasRootObject;

        [SerializeField]
        private Button _resumeButton;
        [SerializeField]
        private Button _loadLastCheckpointButton;
        [SerializeField]
        private Button _ingameOptionsButton;
        [SerializeField]
        private Button _ingameHelpButton;
        [SerializeField]
        private Button _quitMainMenuButton;
        [SerializeField]
        private MenuBackgroundBehaviour menuBackgroundBehaviour;

        /// <summary>
        /// Null until the gameplay-started callback registered in Start fires; Open and
        /// LoadLastCheckpoint check for that.
        /// </summary>
        private GameState _gameState;
        /// <summary>
        /// Set when leaving for options and cleared on resume. Coming back from options selects the
        /// options button, while a fresh pause selects resume.
        /// </summary>
        private Button _returnToMainSelectedButton;

        protected override int SelfMenuStateID
        {
            get
            {
                return 31;
            }
        }
        /// <summary>
        /// Back points at this window's own state id rather than another menu; the actual resume
        /// comes from HandleOnBackEvent.
        /// </summary>
        protected override int BackMenuStateID
        {
            get
            {
                return SelfMenuStateID;
            }
        }

        protected override GameObject DefaultSelectedGameObject
        {
            get
            {
                return _returnToMainSelectedButton != null ? _returnToMainSelectedButton.gameObject : _resumeButton.gameObject;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Back presses surface as OnBackEvent, and routing them to ResumeGame makes back act
            // like the resume button. OnDestroy removes this subscription together with the button
            // listeners.
            OnBackEvent += HandleOnBackEvent;
            _resumeButton.onClick.AddListener(OnResumeButtonClick);
            _loadLastCheckpointButton.onClick.AddListener(OnLoadLastCheckpointButtonClick);
            _ingameOptionsButton.onClick.AddListener(OnIngameOptionsButtonClick);
            _quitMainMenuButton.onClick.AddListener(OnQuitMainMenuButtonClick);

            // The help button is hidden at startup and gets no click listener here.
            _ingameHelpButton.gameObject.SetActive(false);
        }

        private void Start()
        {
            // The game state arrives by callback, so _gameState stays null until gameplay has
            // started.
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) => { _gameState = gameState; });
        }

        private void OnDestroy()
        {
            OnBackEvent -= HandleOnBackEvent;
            _resumeButton.onClick.RemoveListener(OnResumeButtonClick);
            _loadLastCheckpointButton.onClick.RemoveListener(OnLoadLastCheckpointButtonClick);
            _ingameOptionsButton.onClick.RemoveListener(OnIngameOptionsButtonClick);
            _quitMainMenuButton.onClick.RemoveListener(OnQuitMainMenuButtonClick);
        }

        public override void Open()
        {
            base.Open();
            // Evaluated on each open rather than once, so it reflects the checkpoint state at the
            // moment of pausing. With no game state yet, the button is disabled.
            _loadLastCheckpointButton.interactable = _gameState != null && _gameState.GameBehaviour.CheckpointManager.HasLastCheckpoint;
            menuBackgroundBehaviour.TransitionToVisible();
        }

        public override void Close()
        {
            base.Close();
        }

        public override int OnUpdate()
        {
            // The base handles NavigationBack (GoBack raises OnBackEvent, which resumes), ignoring it
            // while the menu is transitioning or a dialog is open.
            return base.OnUpdate();
        }

        private void ResumeGame()
        {
            _returnToMainSelectedButton = null;
            // Starts the background fade before listeners react; this pairs with
            // TransitionToVisible in Open.
            menuBackgroundBehaviour.TransitionToHidden();
            EventHelper.RaiseEvent(this, OnGameResumeEvent, EventArgs.Empty);
        }

        private void QuitGame()
        {
            EventHelper.RaiseEvent(this, OnGameQuitEvent, EventArgs.Empty);
        }

        private void LoadLastCheckpoint()
        {
            // Does nothing if gameplay never started; otherwise it builds the load command and
            // runs it at once.
            if (_gameState != null)
            {
                ICommand loadCheckpointCommand = new LoadCheckpointCommand(_gameState.GameBehaviour.CheckpointManager, _gameState.GameInfo, _gameState);
                loadCheckpointCommand.Execute();
            }
        }

        private void HandleOnBackEvent(object sender, EventArgs e)
        {
            ResumeGame();
        }

        private void OnResumeButtonClick()
        {
            ResumeGame();
        }

        private void OnLoadLastCheckpointButtonClick()
        {
            // Each dialog label maps to its action. No maps to null, so picking it runs nothing
            // from this window.
            System.Collections.Generic.Dictionary<IString, Action> myDictionary = new System.Collections.Generic.Dictionary<IString, Action>
                    {
                        {
                            AVLocalization.YesString, new Action(() => LoadLastCheckpoint())
                        },
                        {
                            AVLocalization.NoString, null
                        }
                    };

            // Only the dialog opens here; the load runs later from the Yes action, and only if the
            // player confirms.
            GameBehaviour.GetGameBehaviour().dialogController.OpenDialog(new DialogInfo(null, new LocalizedString("LOAD_CHECKPOINT_DIALOG", "interface"), null, myDictionary));
        }

        private void OnIngameOptionsButtonClick()
        {
            // Remembered so that DefaultSelectedGameObject returns this button when the window is
            // shown again.
            _returnToMainSelectedButton = _ingameOptionsButton;
            SetNextMenuState(32);
        }

        private void OnIngameMenuHelpClick()
        {
            ConsoleUtils.Help.ShowHelp(_gameState.GameBehaviour.xboxOneSystemsManager.ActiveUserID, OnHelpCallback);
        }

        /// <summary>
        /// Logs the outcome of the async help request. Statuses other than Error and Success log
        /// nothing, but the handle is freed in every case.
        /// </summary>
        private void OnHelpCallback(UnityPlugin.AsyncStatus status, UnityAOT.ActionAsyncOp op)
        {

            if (status == UnityPlugin.AsyncStatus.Error)
            {
                Debug.Log("Opening help menu failed, errorcode: " + op.Result);
            }
            if (status == UnityPlugin.AsyncStatus.Success)
            {
                Debug.Log("Xbox One help menu succesfully opened");
            }
            // Freed whatever the status, since the op is not used after this callback.
            op.FreeHandle();
        }

        private void OnQuitMainMenuButtonClick()
        {
            System.Collections.Generic.Dictionary<IString, Action> myDictionary = new System.Collections.Generic.Dictionary<IString, Action>
                    {
                        {
                            AVLocalization.YesString, new Action(() => QuitGame())
                        },
                        {
                            AVLocalization.NoString, null
                        }
                    };

            GameBehaviour.GetGameBehaviour().dialogController.OpenDialog(new DialogInfo(null, new LocalizedString("DIALOG_QUIT_GAME_MESSAGE", "interface"), null, myDictionary));
        }
    }
}
