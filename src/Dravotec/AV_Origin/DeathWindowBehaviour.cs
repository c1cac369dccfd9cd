/*
 * A death menu window that fades itself in and lets the player reload the last checkpoint or quit
 * to the menu. The gameplay state arrives through a subscription made in Start. Until it arrives,
 * the checkpoint button is disabled on open and clicking it does nothing. Open resets alpha to 0,
 * switches the audio mixer to its menu transition and then defers to the base window.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
	public class DeathWindowBehaviour : BaseMenuWindowBehaviour
	{
		[SerializeField]
		private Button _loadLastCheckpointButton;

		[SerializeField]
		private Button _quitToMenuButton;

		[SerializeField]
		private Button _debugResumeButton;

		[SerializeField]
		private CanvasGroup _canvasGroup;

		private GameState _gameState;

		[SerializeField]
		private float _fadeDuration = 0.5f;

		protected override int SelfMenuStateID => 40;

		protected override int BackMenuStateID => SelfMenuStateID;

		/// <summary>
		/// Focus falls to the quit button when no checkpoint can be loaded, so initial selection
		/// lands on a button that can be pressed.
		/// </summary>
		protected override GameObject DefaultSelectedGameObject => _loadLastCheckpointButton.interactable ? _loadLastCheckpointButton.gameObject : _quitToMenuButton.gameObject;

		public event EventHandler<EventArgs> OnGameQuitEvent;

		public event EventHandler<EventArgs> OnDebugResumeEvent;

		protected override void Awake()
		{
			base.Awake();
			_loadLastCheckpointButton.onClick.AddListener(OnLoadLastCheckpointButtonClick);
			_quitToMenuButton.onClick.AddListener(OnQuitToMenuButtonClick);
			UnityEngine.Object.Destroy(_debugResumeButton.gameObject);
		}

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState)
			{
				_gameState = gameState;
			});
		}

		private void OnDestroy()
		{
			_loadLastCheckpointButton.onClick.RemoveListener(OnLoadLastCheckpointButtonClick);
			_quitToMenuButton.onClick.RemoveListener(OnQuitToMenuButtonClick);
		}

		public override void Open()
		{
			_canvasGroup.alpha = 0f;
			// Interactability is decided at each open, so it reflects whether a checkpoint exists
			// at the moment of death.
			_loadLastCheckpointButton.interactable = (_gameState != null && _gameState.GameBehaviour.CheckpointManager.HasLastCheckpoint);
			GameBehaviour.GetGameBehaviour().AudioMixerController.TransitionToMenu();
			base.Open();
		}

		public override int OnUpdate()
		{
			// Alpha rises by frame time over the fade duration before the base update runs; with
			// the default 0.5 s it reaches 1 after half a second.
			_canvasGroup.alpha = Mathf.Clamp01(_canvasGroup.alpha + Time.deltaTime / _fadeDuration);
			return base.OnUpdate();
		}

		private void LoadLastCheckpoint()
		{
			if (_gameState != null)
			{
				ICommand command = new LoadCheckpointCommand(_gameState.GameBehaviour.CheckpointManager, _gameState.GameInfo, _gameState);
				command.Execute();
			}
		}

		private void OnLoadLastCheckpointButtonClick()
		{
			LoadLastCheckpoint();
		}

		private void OnQuitToMenuButtonClick()
		{
			// Quitting is left to whoever subscribes to OnGameQuitEvent.
			EventHelper.RaiseEvent(this, this.OnGameQuitEvent, EventArgs.Empty);
		}
	}
}
