/*
 * Steps an ICharacter through an array of ICharacterAction objects one at a time. Each Update runs
 * the current action, finishes it once it reports completion, and starts the next index, skipping
 * actions whose CanExecuteAction is false. Past the end of the array it wraps to index 0 when
 * looping, and otherwise raises OnNoMoreActionEvent. Initialize or SetActions must be called
 * before Update does anything.
 */
using System;

namespace Dravotec.AV_Origin {
    public class CharacterAIController {
        private readonly bool _loopActions;

        private ICharacter _character;
        private ICharacterAction[] _characterActions;

        private bool _initialized = false;
        private int _currentActionIndex = 0;
        private ICharacterAction _currentAction;

        /// <summary>
        /// In non-looping mode the index keeps moving past the end on every retry, so this can be
        /// raised repeatedly, up to twice per Update.
        /// </summary>
        public event ContextEventHandler<CharacterAIController> OnNoMoreActionEvent;

        public ICharacter Character
        {
            get
            {
                return _character;
            }
        }

		/// <summary>
		/// Returns -1 while no action runs, which ranks below any real action priority.
		/// </summary>
		public int CurrentActionPriority
		{
			get
			{
				if (_currentAction == null)
				{
					return -1;
				}
				return _currentAction.Priority;
			}
		}

        public CharacterAIController(bool loopActions)
        {
            _loopActions = loopActions;
		}
		
		public void Initialize(ICharacter character, ICharacterAction[] characterActions, int startIndex = 0)
		{
			if (character == null)
			{
				throw new ArgumentException("character");
			}
			_character = character;

			SetActions(characterActions, startIndex);

		}

		public void SetActions(ICharacterAction[] characterActions, int startIndex = 0)
		{
			if (characterActions == null)
			{
				throw new ArgumentException("characterActions");
			}
			_characterActions = characterActions;

			// Example: startIndex 2 stores 1, and StartNewAction increments it to 2.
			_currentActionIndex = startIndex - 1; // Need to be one less than the action index because of action incrementation
			// The running action gets its FinishExecution call before the list is replaced.
			if (_currentAction != null) {
				_currentAction.FinishExecution ();
				_currentAction = null;
			}
			StartNewAction(0);

			_initialized = true;
		}

		public void Update()
		{
			if (!_initialized || _character == null || _characterActions == null || _characterActions.Length == 0)
			{
				return;
			}

            // Covers the case where no action could start on an earlier frame.
            if (_currentAction == null)
            {
                StartNewAction(0);
            }

			if (_currentAction != null)
			{
				_currentAction.ContinuousExecution();
				if (_currentAction.HasFinishedExecution())
				{
					_currentAction.FinishExecution();
                    _currentAction = null;
				}
			}

            // Starts the next action in the same frame the previous one finished, so no frame
            // passes idle.
            if (_currentAction == null)
            {
                StartNewAction(0);
            }
		}

        /// <summary>
        /// actionsChecked counts consecutive actions that could not run. Calls 0 to 3 each test one
        /// index, so at most four actions are tried per call. If none can run, _currentAction stays
        /// null and the next Update resumes after the last index tested.
        /// </summary>
        private void StartNewAction(int actionsChecked)
        {
            _currentActionIndex++;

            // Loop, or report that no actions remain
			if (_currentActionIndex >= _characterActions.Length)
			{
				if (_loopActions)
				{
					_currentActionIndex = 0;
				}
                else
                {
                    EventHelper.RaiseEvent(this, OnNoMoreActionEvent);
                }
            }

            if (_currentActionIndex < _characterActions.Length)
            {
                if (_characterActions[_currentActionIndex].CanExecuteAction())
                {
                    // Start action
                    _currentAction = _characterActions[_currentActionIndex];
                    _currentAction.BeginExecution();
                }
                else
                {
					// Dont loop forever
					if (actionsChecked >= 3)
					{
						return;
					}
                    // Find another task
                    StartNewAction(actionsChecked + 1);
                }
            }
        }
	}
}
