/*
 * Shows the tutorial that the tutorial system marks active, in one of three layouts, and hides it
 * when none is active. SetTutorialSystem subscribes to the system's active tutorial changed event,
 * whose handler calls SetTutorial or HideTutorial. SetTutorial picks the layout from whether the
 * model has a description and a sprite, fills that layout, and hands the messages to the base
 * SpriteStringView. While a pause layout is shown, the registered input blocker holds player
 * input, and the HideTutorial button stops any tutorial that has a description.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
	public class TutorialViewBehaviour : SpriteStringView, ITutorialSystemView
	{
		private enum E_TUTORIALVIEW_TYPE
		{
			PAUSE,
			REALTIME,
			STATE
		}
		
        [SerializeField]
		[Header("Pause View Components")]
        private GameObject	_pauseRootObject = null;
        [SerializeField]
        private Image		_pauseImage = null;
        [SerializeField]
        private LocalizedText	_pauseTitle = null;
        [SerializeField]
        private LocalizedText	_pauseDescription = null;
        [SerializeField]
        private Transform	_pauseItemParent = null;
        [SerializeField]
		private SpriteStringViewItem _pauseDiscardViewItem = null;

        [SerializeField]
		[Header("Realtime View Components")]
        private GameObject	_realtimeRootObject = null;
		[SerializeField]
		private LocalizedText _realTimeDescription = null;
        [SerializeField]
        private Transform	_realtimeItemParent = null;
        [SerializeField]
		private SpriteStringViewItem _realtimeDiscardViewItem = null;

        [SerializeField]
		[Header("State View Components")]
        private GameObject	_stateTutorialRootObject = null;
        [SerializeField]
        private Transform	_stateItemParent = null;

        [SerializeField]
		[Header("On Hide Tutorial Commands")]
		private CommandBehaviour[] commands = null;

		private TutorialSystem 								_tutorialSystem;
		private TutorialModel 								_currentTutorialModel;
		private E_TUTORIALVIEW_TYPE 						currentTutorialViewType;
	    private PlayerController							_playerController;


		public event EventHandler<RequestStartTutorialEventArgs>	requestStartTutorialEvent;

        #region Public functions

		public void SetTutorialSystem(TutorialSystem tutorialSystem)
		{
			if(tutorialSystem != null)
			{				
				_tutorialSystem = tutorialSystem;
				_tutorialSystem.activeTutorialChangedEvent += HandleActiveTutorialChangedEvent;
			}
			else
			{				
				// Passing null detaches the handler from the system set earlier and clears it.
				_tutorialSystem.activeTutorialChangedEvent -= HandleActiveTutorialChangedEvent;
				_tutorialSystem = null;
			}
		}
		#endregion

		#region Monobehaviour
		/// <summary>
		/// Registered with the player controller once gameplay starts, so input is blocked only
		/// while a pause layout is shown. The &amp;&amp; keeps IsCurrentTutorialPause from reading
		/// a null model.
		/// </summary>
		private bool IsBlockingInput()
		{
			return HasCurrentTutorial && IsCurrentTutorialPause;
		}

		private bool HasCurrentTutorial
		{
			get { return _currentTutorialModel != null; }
		}

		private bool IsCurrentTutorialPause
		{
			get { return _currentTutorialModel.HasDescription && _currentTutorialModel.HasSprite; }
		}

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState) 
			{
				_playerController = gameState.GameplayBehaviour.playerController;

		        _playerController.AddInputBlocker(IsBlockingInput);
			});

			// These run at once in Start, whereas the delegate above runs only when gameplay
			// starts.
			_pauseDiscardViewItem.SetSpriteString("HideTutorial", "TUTORIAL_CONTROLS_TORCH_HIDE", true);
			_realtimeDiscardViewItem.SetSpriteString("HideTutorial", "TUTORIAL_CONTROLS_TORCH_HIDE", true);
		}

		private void OnDestroy()
		{
	        // _playerController is set only after gameplay starts, so before then no blocker was
	        // added.
	        if (_playerController != null)
	        {
	            _playerController.RemoveInputBlocker(IsBlockingInput);
	        }
		}

		private void Update()
		{
			//So the player can't escape overlays
			//if toggle tutorial otherwise player stuck in tutorial
			if(_currentTutorialModel != null && _currentTutorialModel.HasDescription && InputCacher.GetButtonDown("HideTutorial", true))
			{
				// State tutorials have no description, so the hide button leaves them shown, while
				// pause and realtime tutorials are stopped.
				_currentTutorialModel.StopTutorial();
			}
		}
		#endregion

		#region Private functions

		/// <summary>
		/// Sets the tutorial.
		/// </summary>
		private void SetTutorial(TutorialModel tutorialModel)
		{
			if(tutorialModel == null) throw new ArgumentNullException("tutorialModel");

			// Example: a description and a sprite give PAUSE, a description alone gives REALTIME,
			// and no description, with or without a sprite, gives STATE.
			if(tutorialModel.HasDescription)
			{
				if(tutorialModel.HasSprite)
				{
					currentTutorialViewType = E_TUTORIALVIEW_TYPE.PAUSE;
				}
				else
				{
					currentTutorialViewType = E_TUTORIALVIEW_TYPE.REALTIME;
				}
			}
			else
			{
				currentTutorialViewType = E_TUTORIALVIEW_TYPE.STATE;
			}

			switch(currentTutorialViewType)
			{
            case E_TUTORIALVIEW_TYPE.PAUSE:        
					_pauseRootObject.SetActive(true);			
					_pauseImage.sprite = tutorialModel.Sprite;
					_pauseTitle.SetLocalization(tutorialModel.Title);
					_pauseDescription.SetLocalization(tutorialModel.Description);			
                    SetItemParent(_pauseItemParent);                   
					break;
            case E_TUTORIALVIEW_TYPE.REALTIME:                    
					_realtimeRootObject.SetActive (true);
					// The realtime root dissolves in through its UIDissolveAnimationController,
					// which must sit on the same GameObject.
					_realtimeRootObject.GetComponent<UIDissolveAnimationController>().StartAnimationInwards();
					_realTimeDescription.SetLocalization(tutorialModel.Description);
                    SetItemParent(_realtimeItemParent);
					break;
			case E_TUTORIALVIEW_TYPE.STATE:                    
					_stateTutorialRootObject.SetActive(true);
		            SetItemParent(_stateItemParent);
		            break;
			}

			// Only the pause layout passes false as SetView's second argument, and the items go
			// under the parent chosen above.
			SetView(tutorialModel.TutorialMessages,currentTutorialViewType != E_TUTORIALVIEW_TYPE.PAUSE);

			_currentTutorialModel = tutorialModel;
		}		

		/// <summary>
		/// Hides the tutorial.
		/// </summary>
		private void HideTutorial()
		{
			// The realtime root is not deactivated here; when it is active, it runs its outward
			// dissolve animation instead.
			_stateTutorialRootObject.SetActive(false);

			if(_realtimeRootObject.activeSelf)
			{            
	            _realtimeRootObject.GetComponent<UIDissolveAnimationController>().StartAnimationOutwards();
			}

			_pauseRootObject.SetActive(false);

			_currentTutorialModel = null;

			// Every hide runs the configured commands, whichever layout was shown.
			for (int funcIndex = 0; funcIndex < commands.Length; funcIndex++)
			{
				commands[funcIndex].Execute();
			}
		}

		#endregion

		#region Handlers
		/// <summary>
		/// Handles the active tutorial needed event.
		/// </summary>
		private void HandleActiveTutorialChangedEvent(object sender, EventArgs e)
		{			
			// Each change of active tutorial rebuilds the view from the system's current state.
			if (_tutorialSystem.HasActiveTutorial)
			{
				SetTutorial(_tutorialSystem.ActiveTutorial);
			}
			else
			{				
				HideTutorial();
			}
		}
		#endregion
	}
}
