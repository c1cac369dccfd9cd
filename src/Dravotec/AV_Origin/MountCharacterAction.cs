/*
 * Character action that walks a character to a mount's entry location, turns it toward the mount's
 * look-at point, and then asks the mount to take the character. A MultipleCharacterAction runs the
 * three steps in order. This action only forwards the lifecycle calls to it and raises its own
 * start and end events around them, and it finishes as soon as the mount call has been made.
 */
using System;

namespace Dravotec.AV_Origin
{
    public class MountCharacterAction : BaseCharacterAction
    {
        #region Constructor

        public MountCharacterAction(ICharacter character, IAIMount mount)
            : base(character)
        {
            if (mount == null)
            {
                throw new ArgumentNullException("mount");
            }

            _mount = mount;

            // create all actions for moving to mount
            _moveToAction = new MoveToCharacterAction(Character, mount.EnterLocation, MinMoveToDistance,
                MoveToSpeed);
            // The walk stops within 0.5 units at speed 1.5. The turn uses the untimed look-at, so
            // it ends once the character faces within 1 degree.
            _lookAtAction = new LookAtCharacterAction(Character, mount.EnterLookAtLocation);
            // The mount step has no completion check, so it ends right after the call.
            _mountAction = new CustomActionCharacterAction(Character, () => _mount.Mount(Character, true, null));
            _allMountActions = new MultipleCharacterAction(Character, new ICharacterAction[]
            {
                _moveToAction, _lookAtAction, _mountAction
            });
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Fixed at 50, below the 100 used by the ladder, zipline and custom actions.
        /// </summary>
        public override int Priority
        {
            get { return 50; }
        }

        #endregion

        #region Public Members

        public override bool CanExecuteAction()
        {
            return _allMountActions.CanExecuteAction();
        }

        public override void BeginExecution()
        {
            _allMountActions.BeginExecution();

            base.BeginExecution();
        }

        public override void ContinuousExecution()
        {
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

        private const float MinMoveToDistance = 0.5f;
        private const float MoveToSpeed = 1.5f;

        private const float AnimationBlendTime = 0.1f;

        private readonly IAIMount _mount;

        private readonly MultipleCharacterAction _allMountActions;
        private readonly MoveToCharacterAction _moveToAction;
        private readonly LookAtCharacterAction _lookAtAction;
        private readonly CustomActionCharacterAction _mountAction;

        #endregion
    }
}
