/*
 * Shows an animated saving indicator in two cases. It appears when the savegame manager reports a
 * save in progress with saving enabled. It also appears, after _introSaveDelay seconds, when the
 * menu sub-state machine enters state ID 1. Initialize must be called to hook both events, and
 * OnDestroy unhooks them. When the one-shot animation finishes, the view hides itself and raises
 * OnAnimationFinishedEvent. Leaving state 1 hides the view at once.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class SavingHudBehaviour : MonoBehaviour
	{
		[SerializeField]
		private GameObject _root;
		[SerializeField]
		private AnimatedImage _animatedImage;
		[SerializeField]
		private float _introSaveDelay = 0.5f;

		private bool _isDisplayed;
		private SavegameManager<AVSaveGameTO> _savegameManager;
		private State.StateMachine _menuStateMachine;

		public event EventHandler<EventArgs> OnAnimationFinishedEvent;

		private void Awake()
		{
			// Starts hidden until one of the hooked events asks for it.
			CloseSaveView();
		}

		public void Initialize(GameBehaviour gameBehaviour)
		{
			_savegameManager = gameBehaviour.SavegameManager;
			if (_savegameManager != null)
			{
				_savegameManager.SavingStateChangedEvent += HandleSavingStateChanged;
			}

			_menuStateMachine = gameBehaviour.MenuState.MenuSubStateMachine;
			if (_menuStateMachine != null)
			{
				_menuStateMachine.stateChangedEvent += HandleMenuStateChanged;
			}
		}

		private void OnDestroy()
		{
			if (_savegameManager != null)
			{
				_savegameManager.SavingStateChangedEvent -= HandleSavingStateChanged;
			}

			if (_menuStateMachine != null)
			{
				_menuStateMachine.stateChangedEvent -= HandleMenuStateChanged;
			}
		}

		private void OpenSaveView(bool loopAnimation)
		{
			_root.SetActive(true);
			_isDisplayed = true;

			// Skipping this block while the animation plays means the animation is not restarted
			// and the finish handler is not added a second time.
			if (!(_animatedImage).IsPlaying)
			{
				_animatedImage.LoopAnimation = loopAnimation;
				_animatedImage.Play();
				_animatedImage.OnAnimationFinishedEvent += HandleAnimationFinishedEvent;
			}
		}

		private void CloseSaveView()
		{
			_root.SetActive(false);
			_isDisplayed = false;

			if (_animatedImage.IsPlaying)
			{
				_animatedImage.StopPlaying();
			}
		}

		/// <summary>
		/// Reacts only to saving starting; the indicator is hidden by the animation's finish
		/// handler, not when saving ends.
		/// </summary>
		private void HandleSavingStateChanged(object sender, EventArgs e)
		{
			if (_savegameManager.IsSaving && !_savegameManager.SavingDisabled)
			{
				OpenSaveView(false);
			}
		}

		private void HandleAnimationFinishedEvent(object sender, EventArgs e)
		{
			// The handler is added on every play, so it removes itself here and stays subscribed
			// at most once.
			_animatedImage.OnAnimationFinishedEvent -= HandleAnimationFinishedEvent;

			_root.SetActive(false);
			_isDisplayed = false;
			EventHelper.RaiseEvent(this, OnAnimationFinishedEvent, EventArgs.Empty);
		}

		private void HandleMenuStateChanged(object sender, State.StateChangedEventArgs e)
		{
			bool toDisplay = e.CurrentState != null && e.CurrentState.ID == 1;
			// Acts only when visibility changes, so repeated state events with the same outcome do
			// nothing.
			if (_isDisplayed != toDisplay)
			{
				if (toDisplay)
				{
					StartCoroutine(DelayedOpenSaveView(_introSaveDelay, false));
				}
				else
				{
					CloseSaveView();
				}
			}
		}

		private IEnumerator DelayedOpenSaveView(float delay, bool loopAnimation)
		{
			yield return new WaitForSeconds(delay);
			OpenSaveView(loopAnimation);
		}
	}
}
