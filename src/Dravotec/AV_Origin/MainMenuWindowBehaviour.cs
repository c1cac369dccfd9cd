/*
 * Runs the main menu. Awake wires the buttons, Open enables Continue only when the
 * CheckpointManager reports a last checkpoint, and each click becomes either a menu-state change
 * (chapter select, options) or an event that a listener handles to load or start a game. Each
 * click records the pressed button so that DefaultSelectedGameObject can return focus to it when
 * the menu shows again. A new game asks for confirmation when a checkpoint exists, and it always
 * starts from the first level with saving allowed. Clicks that load or start a game are ignored
 * while IsTransitioning is true.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityPlugin;
using UnityAOT;

namespace Dravotec.AV_Origin
{
	/// <summary>
	///     Handles the main menu view
	/// </summary>
	public class MainMenuWindowBehaviour : BaseMenuWindowBehaviour
	{
		/// <summary>
		/// Triggered when the user tries to start a new game and the game instance wants to reset the level and all checkpoints.
		/// </summary>
		public event EventHandler<StartNewGameEventArgs> OnStartNewGameEvent;
		/// <summary>
		/// Triggered when the user tries to load the last checkpoint and the game instance decides if this game should override the last used checkpoint.
		/// </summary>
		public event EventHandler<LoadGameEventArgs> OnLoadGameEvent;

		[SerializeField] private GameObject _audioRoot;
		[SerializeField] private Button _continueGameButton;
		[SerializeField] private Button _newGameButton;
		[SerializeField] private Button _chapterSelectButton;
		[SerializeField] private Button _optionsButton;
        [SerializeField] private Button _helpButton;
        [SerializeField] private Button _quitButton;
        
        private GameBehaviour _gameBehaviour;
        private Button _returnToMainSelectedButton; //This button is used to set the selected GameObject to return to main state

		protected override int SelfMenuStateID { get { return MenuStateMachineBehaviour.HashMainState; } }
		protected override int BackMenuStateID { get { return SelfMenuStateID; } }
        protected override GameObject DefaultSelectedGameObject
        {
            get
            {
                // Prefers the last pressed button, then Continue when a checkpoint exists, and
                // otherwise New Game; Start clears the remembered button.
                return _returnToMainSelectedButton != null ?
                    _returnToMainSelectedButton.gameObject :
                    _continueGameButton.interactable ? _continueGameButton.gameObject : _newGameButton.gameObject;
            }
        }
		
		protected override void Awake()
		{
			base.Awake();
			
			_continueGameButton.onClick.AddListener(OnResumeButtonClick);
			_newGameButton.onClick.AddListener(OnNewGameButtonClick);
			_chapterSelectButton.onClick.AddListener(OnChapterSelectButtonClick);
			_optionsButton.onClick.AddListener(OnOptionsButtonClick);
            _quitButton.onClick.AddListener(OnQuitButtonClick);

            // The help button is hidden and gets no click listener here.
            _helpButton.gameObject.SetActive(false);
		}

        private void Start()
        {
            // Cached here rather than in Awake, and Open dereferences it, so Open must not run
            // before Start.
            _gameBehaviour = GameBehaviour.GetGameBehaviour();
            _returnToMainSelectedButton = null;
        }

        private void OnDestroy()
		{
			_continueGameButton.onClick.RemoveListener(OnResumeButtonClick);
			_newGameButton.onClick.RemoveListener(OnNewGameButtonClick);
			_chapterSelectButton.onClick.RemoveListener(OnChapterSelectButtonClick);
			_optionsButton.onClick.RemoveListener(OnOptionsButtonClick);
            _quitButton.onClick.RemoveListener(OnQuitButtonClick);
		}

		public override void Open()
		{
            _quitButton.gameObject.SetActive(true);
            _audioRoot.SetActive(true);

            // Continue is interactable only when a checkpoint exists, and OnNewGameButtonClick
            // also uses this flag as its saved-game test.
            _continueGameButton.interactable = _gameBehaviour.CheckpointManager.HasLastCheckpoint;

			base.Open();
		}

		private void OnResumeButtonClick()
		{
            if (IsTransitioning)
            {
                return;
            }
            _returnToMainSelectedButton = _continueGameButton;
            // The loaded game is passed allowSaving true.
            EventHelper.RaiseEvent(this, OnLoadGameEvent, new LoadGameEventArgs(true));
        }

		private void OnNewGameButtonClick()
		{
            if (IsTransitioning)
            {
                return;
            }
            _returnToMainSelectedButton = _newGameButton;

            if (_continueGameButton.interactable) //When there is a saved game
            {
                // No has no action attached, so it just closes the dialog without starting
                // anything.
                _gameBehaviour.dialogController.OpenDialog
                    (
                        new DialogInfo
                               (
                                   null,
                                   new LocalizedString("DIALOG_NEW_GAME_MESSAGE", "interface"),
                                   null,
                                   new Dictionary<IString, Action>
                                       {
                                           { AVLocalization.YesString, () => { StartNewGame(); } },
                                           { AVLocalization.NoString, null }
                                       }
                               )
                    );
            }
            else
            {
                StartNewGame();
            }
        }

		void StartNewGame()
		{
            // Checked again because the dialog's Yes action can run after a transition has begun.
            if (IsTransitioning) {
                return;
            }            
	        // Always starts at the level with index 0, with saving allowed.
	        EventHelper.RaiseEvent(this, OnStartNewGameEvent, new StartNewGameEventArgs(_gameBehaviour.levelsBehaviour.GetLevel(0).LevelID, true));
        }

		private void OnChapterSelectButtonClick()
		{
			_returnToMainSelectedButton = _chapterSelectButton;
            SetNextMenuState(MenuStateMachineBehaviour.HashChapterSelectState);
		}

		private void OnOptionsButtonClick()
		{
			_returnToMainSelectedButton = _optionsButton;
			SetNextMenuState(MenuStateMachineBehaviour.HashOptionsState);
		}

        private void OnHelpCallback(UnityPlugin.AsyncStatus status, ActionAsyncOp op)
        {
            // Logs either outcome and then frees the operation's handle, whatever the status.
            if (status == UnityPlugin.AsyncStatus.Failed)
            {
                Debug.Log("Opening help menu failed, errorcode: " + op.Result);
            }
            if (status == UnityPlugin.AsyncStatus.Succeeded)
            {
                Debug.Log("Xbox One help menu succesfully opened");
            }

            op.FreeHandle();
        }

		private void OnQuitButtonClick()
		{
			_returnToMainSelectedButton = _quitButton;
            // Application.Quit has no effect inside the Unity editor.
            Application.Quit();
		}

}
}
