/*
 * Common base for character actions: holds the non-null character and raises the start and end
 * events with the action itself as context. Subclasses that override BeginExecution or
 * FinishExecution call these base versions so that listeners such as action views are notified.
 */
using System;

namespace Dravotec.AV_Origin
{
    public abstract class BaseCharacterAction : ICharacterAction
    {
        #region Public Members

        public event ContextEventHandler<ICharacterAction> OnActionStarted;
        public event ContextEventHandler<ICharacterAction> OnActionEnded;

        public ICharacter Character { get; private set; }

        public abstract int Priority { get; }

        public abstract bool CanExecuteAction();
        public abstract void ContinuousExecution();
        public abstract bool HasFinishedExecution();

        #endregion

        #region Constructor

        public BaseCharacterAction(ICharacter character)
        {
            if (character == null)
            {
                throw new ArgumentNullException("character");
            }

            Character = character;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Raises OnActionStarted; each override decides whether this happens before or after its
        /// own start-up work.
        /// </summary>
        public virtual void BeginExecution()
        {
            EventHelper.RaiseEvent(this, OnActionStarted);
        }

        public virtual void FinishExecution()
        {
            EventHelper.RaiseEvent(this, OnActionEnded);    
        }

        #endregion
    }
}
