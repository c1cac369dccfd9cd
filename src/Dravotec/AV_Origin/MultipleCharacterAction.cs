/*
 * Character action that runs a fixed list of sub-actions one after another and finishes after the
 * last one. Only one sub-action is active at a time, and the next one begins in the same call in
 * which the current one reports finished. Ending this action early finishes whichever sub-action
 * is active. Its priority is that of the current sub-action.
 */
using System;

namespace Dravotec.AV_Origin
{
    public class MultipleCharacterAction : BaseCharacterAction
    {
        #region Constructor

        public MultipleCharacterAction(ICharacter character, ICharacterAction[] subActions)
            : base(character)
        {
            if (subActions == null)
            {
                throw new ArgumentNullException("subActions");
            }

            _subActions = subActions;
        }

        #endregion

        #region Public Properties

        public override int Priority
        {
            get
            {
                // Before the first BeginExecution the index is 0, so this reports the first
                // sub-action's priority; once the list is exhausted it reports 0.
                if (_currentActionIndex >= 0 && _currentActionIndex < _subActions.Length)
                {
                    return _subActions[_currentActionIndex].Priority;
                }

                return 0;
            }
        }

        #endregion

        #region Public Members

        public override bool CanExecuteAction()
        {
            // Can only start while idle and with at least one sub-action. The sub-actions' own
            // CanExecuteAction is not consulted here or when they are begun.
            return _currentAction == null && _subActions.Length > 0;
        }

        public override bool HasFinishedExecution()
        {
            return _currentAction == null;
        }

        public override void BeginExecution()
        {
            _currentActionIndex = -1;
            StartNextAction();
            
            base.BeginExecution();
        }

        public override void ContinuousExecution()
        {
            if (_currentAction != null)
            {
                _currentAction.ContinuousExecution();
                // Example with three steps: when step 0 finishes here, step 1 begins at once and
                // receives its first ContinuousExecution on the next call. After step 2 finishes,
                // the index becomes 3, no action is current, and HasFinishedExecution turns true.
                if (_currentAction.HasFinishedExecution())
                {
                    StartNextAction();
                }
            }
        }

        public override void FinishExecution()
        {
            StopCurrentAction();

            base.FinishExecution();
        }

        /// <summary>
        /// Finishes the active step and starts the sequence again from the first sub-action,
        /// without raising this action's own start or end events.
        /// </summary>
        public void Reset()
        {
            StopCurrentAction();
            _currentActionIndex = -1;
            StartNextAction();
        }

        #endregion

        #region Private

        private void StartNextAction()
        {
            // The previous step is finished before the next one begins, so a step's end event
            // always precedes the next step's start event.
            StopCurrentAction();

            ++_currentActionIndex;
            if (_subActions.Length > _currentActionIndex)
            {
                _currentAction = _subActions[_currentActionIndex];
                _currentAction.BeginExecution();
            }
        }

        private void StopCurrentAction()
        {
            if (_currentAction != null)
            {
                _currentAction.FinishExecution();
                _currentAction = null;
            }
        }

        #endregion

        #region Private Members

        private readonly ICharacterAction[] _subActions;

        private int _currentActionIndex;
        private ICharacterAction _currentAction;

        #endregion
    }
}
