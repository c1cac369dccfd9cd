/*
 * Provides the shared open, fade and state-switch cycle for menu windows that an outside state
 * loop drives. Open starts a fade-in and Close hides the window root. The owner calls OnUpdate
 * each frame, which advances the active fade, handles the back input and keeps a UI object
 * selected. Subclasses supply their own, back and default-selected targets and call
 * SetNextMenuState to start a fade-out; OnUpdate returns the window's own ID until that fade-out
 * completes, then the requested ID.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace Dravotec.AV_Origin
{
	public abstract class BaseMenuWindowBehaviour : MonoBehaviour, IMenuSubWindow
	{
		[SerializeField] private bool _unscaledDeltaTime;

		[SerializeField] private GameObject _windowRoot;
		[SerializeField] protected float _transitionInTime;
		[SerializeField] protected float _transitionOutTime;
		[SerializeField] private CanvasGroup _transitionFadeCanvasGroup;

		public event System.EventHandler<System.EventArgs> OnBackEvent;

		private bool _isTransitioningIn;
		private bool _isTransitioningOut;
		/// <summary>
		/// Both fades share this value, which counts from 0 to 1; every new fade resets it to 0.
		/// </summary>
		private float _transitionProgress;

		/// <summary>
		/// Stays -1 until the first Open; Open and Close reset it to the window's own ID, which
		/// OnUpdate returns to mean stay.
		/// </summary>
		protected int nextMenuState = -1;

		public bool IsTransitioning { get { return _isTransitioningIn || _isTransitioningOut; } }
		protected abstract int SelfMenuStateID { get; }
		protected abstract int BackMenuStateID { get; }
		protected abstract GameObject DefaultSelectedGameObject { get; }

		protected virtual void Awake()
		{
			if (_windowRoot != null && _windowRoot.activeSelf)
			{
				_windowRoot.SetActive(false);
			}
		}

		protected void SetNextMenuState(int menuStateID)
		{
			// Requests made during any fade are dropped, so later input cannot redirect a fade-out
			// already under way.
			if (IsTransitioning)
			{
				return;
			}

			if (menuStateID == SelfMenuStateID)
			{
				//Stay on self
				return;
			}

			nextMenuState = menuStateID;

			_isTransitioningIn = false;
			_isTransitioningOut = true;
			_transitionProgress = 0f;

			OnTransitionOutProgress(_transitionProgress);
		}

		public virtual void Open()
		{
			_isTransitioningIn = true;
			_isTransitioningOut = false;
			_transitionProgress = 0f;

			OnTransitionInProgress(_transitionProgress);

			if (_windowRoot != null && !_windowRoot.activeSelf)
			{
				_windowRoot.SetActive(true);
			}

			nextMenuState = SelfMenuStateID;

			// Clearing first makes the default object receive a fresh selection even if it was
			// already selected.
			EventSystem.current.SetSelectedGameObject(null);
			EventSystem.current.SetSelectedGameObject(DefaultSelectedGameObject);
		}

		public virtual void Close()
		{
			if (_windowRoot != null && _windowRoot.activeSelf)
			{
				_windowRoot.SetActive(false);
			}

			nextMenuState = SelfMenuStateID;
		}

		public virtual int OnUpdate()
		{
			if (_isTransitioningIn)
			{
				// A zero time gives an infinite step, so the fade finishes on the first update.
				// Example: _transitionInTime 0.5 with 0.1 s frames reaches 1 after five updates.
				_transitionProgress += (_unscaledDeltaTime ? Time.unscaledDeltaTime : Time.deltaTime) / _transitionInTime;
				OnTransitionInProgress(Mathf.Clamp01(_transitionProgress));
			}
			else if (_isTransitioningOut)
			{
				_transitionProgress += (_unscaledDeltaTime ? Time.unscaledDeltaTime : Time.deltaTime) / _transitionOutTime;
				OnTransitionOutProgress(Mathf.Clamp01(_transitionProgress));
			}

			if (_transitionProgress >= 1f)
			{
				_isTransitioningIn = false;
				_isTransitioningOut = false;
			}

			if (!IsTransitioning && !GameBehaviour.GetGameBehaviour().dialogController.IsOpen)
			{
				if (InputCacher.GetButtonDown("NavigationBack", false))
				{
					GoBack();
				}

				if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == null)
				{
					EventSystem.current.SetSelectedGameObject(DefaultSelectedGameObject);
				}
			}

			// While any fade runs, the own ID is returned; the requested ID appears from the
			// update on which the fade-out reaches 1.
			return IsTransitioning ? SelfMenuStateID : nextMenuState;
		}

		public void GoBack()
		{
			SetNextMenuState(BackMenuStateID);

			// The event is raised even when SetNextMenuState dropped the request, for example
			// during a fade or when the back ID equals the own ID.
			EventHelper.RaiseEvent(this, OnBackEvent, System.EventArgs.Empty);
		}

		public virtual void OnTransitionInProgress(float progress)
		{
			if (_transitionFadeCanvasGroup != null)
			{
				_transitionFadeCanvasGroup.alpha = progress;
			}
		}

		public virtual void OnTransitionOutProgress(float progress)
		{
			if (_transitionFadeCanvasGroup != null)
			{
				_transitionFadeCanvasGroup.alpha = (1f - progress);
			}
		}
	}
}
