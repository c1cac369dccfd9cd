/*
 * Character action that walks a character to the top or bottom mount point of a ladder, puts it on
 * the ladder, and lasts until it has got off again. It wraps a two-step MultipleCharacterAction: a
 * MoveToCharacterAction to the mount point, followed by a CustomActionCharacterAction that tries
 * to enter the ladder and counts as finished only once the character has left it. A failed entry
 * restarts the sequence from the walk, and leaving is driven by the ladder controller's dismount
 * event.
 */
using System;

namespace Dravotec.AV_Origin
{
    public class ClimbLadderCharacterAction : BaseCharacterAction
    {
        #region Constructor

        public ClimbLadderCharacterAction(ICharacter character, LadderController ladderController, bool climbDown)
            : base(character)
        {
            if (ladderController == null)
            {
                throw new ArgumentNullException("ladderController");
            }

            _ladderController = ladderController;
            _climbDown = climbDown;

            // create all actions for moving to mount
            _moveToAction = new MoveToCharacterAction(Character,
                climbDown ? _ladderController.Ladder.TopMount : _ladderController.Ladder.BottomMount,
                MinMoveToDistance, MoveToSpeed);
            // TryEnterLadder runs when this step begins and ExitedLadder decides when it is done,
            // so this step lasts for as long as the character is on the ladder.
            _mountAction = new CustomActionCharacterAction(Character, TryEnterLadder,
                ExitedLadder);
            _allMountActions = new MultipleCharacterAction(Character, new ICharacterAction[]
            {
                _moveToAction, _mountAction});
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
            return _allMountActions.CanExecuteAction();
        }

        public override void BeginExecution()
        {
            // The sub-sequence starts before this action's own start event is raised;
            // FinishExecution likewise ends the sub-steps first.
            _allMountActions.BeginExecution();
            base.BeginExecution();
        }

        public override void ContinuousExecution()
        {
            // The mount point is re-read every frame, so the walk follows the ladder if its mount
            // position changes. Climbing down uses the top mount and climbing up uses the bottom
            // one.
            _moveToAction.SetMoveToLocation(_climbDown ? _ladderController.Ladder.TopMount : _ladderController.Ladder.BottomMount);
            _allMountActions.ContinuousExecution();
        }

        public override void FinishExecution()
        {
            _allMountActions.FinishExecution();
            base.FinishExecution();
        }

        public override bool HasFinishedExecution()
        {
            return _allMountActions.HasFinishedExecution();
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Called when the mount step begins. On success it listens for dismounts and marks the
        /// character as on the ladder. If EnterLadder refuses, Reset ends this step and starts the
        /// walk again, so the character retries from the mount point.
        /// </summary>
        private void TryEnterLadder()
        {            
            if (Character.EnterLadder(_ladderController, _climbDown))
            {
                _ladderController.OnDismountedEvent += HandleLadderDismountedEvent;
                _isOnLadder = true;
            }
            else
            {
                _allMountActions.Reset();
            }            
        }

        private bool ExitedLadder()
        {
            return !_isOnLadder;
        }

        private void HandleLadderDismountedEvent(LadderCharacterMotionState ladderCharacterMotionState)
        {
            // A dismount only counts if the character actually manages to exit. Otherwise the
            // subscription and the on-ladder flag stay as they are, and a later dismount event is
            // awaited.
            if (Character.TryExitLadder(ladderCharacterMotionState))
            {
                _ladderController.OnDismountedEvent -= HandleLadderDismountedEvent;
                _isOnLadder = false;                
            }
        }

        /// <summary>
        /// The character counts as arrived within 0.5 units of the mount point, which is compared
        /// as the squared distance 0.25.
        /// </summary>
        private const float MinMoveToDistance = 0.5f;
        private const float MoveToSpeed = 1.5f;

        private readonly LadderController _ladderController;
        private readonly bool _climbDown;

        private readonly MultipleCharacterAction _allMountActions;
        private readonly MoveToCharacterAction _moveToAction;        
        private readonly CustomActionCharacterAction _mountAction;

        /// <summary>
        /// Set when entry succeeds and cleared when exit succeeds; ExitedLadder reads it.
        /// </summary>
        private bool _isOnLadder;

        #endregion
    }
}
