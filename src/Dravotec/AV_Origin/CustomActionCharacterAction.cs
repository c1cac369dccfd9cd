/*
 * Character action that runs one delegate when it begins, then finishes either at once or when an
 * optional completion check returns true. It can always execute and has a fixed priority of 100.
 */
using System;

namespace Dravotec.AV_Origin
{
    public class CustomActionCharacterAction : BaseCharacterAction
    {
        #region Constructor

        public CustomActionCharacterAction(ICharacter character, Action action, IsDone finished = null)
            : base(character)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            
            _action = action;
            _finishedDelegate = finished;
        }

        #endregion

        #region Public Properties

        public override int Priority
        {
            get { return 100; }
        }

        #endregion

        #region Public Members

        public override bool CanExecuteAction()
        {
            return true;
        }

        public override void BeginExecution()
        {
            // The delegate runs before the start event, so listeners already see its effects.
            _action();
            base.BeginExecution();
        }

        public override void ContinuousExecution()
        {
        }

        public override bool HasFinishedExecution()
        {
            // With no check supplied, the action counts as finished on the first query after it
            // begins.
            return _finishedDelegate == null || _finishedDelegate();
        }

        #endregion

        #region Private Members
        
        private readonly Action _action;
        private readonly IsDone _finishedDelegate;

        #endregion
    }
}
