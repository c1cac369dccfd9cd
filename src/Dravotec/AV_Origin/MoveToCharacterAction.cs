/*
 * Character action that walks a character to a point and finishes once the character is within a
 * given distance of it. The point is either a transform, read afresh on every query, or a fixed
 * location that SetMoveToLocation can change. The action cannot start when the character is
 * already in range. While running, it re-issues the move whenever the character has stopped and
 * reapplies the speed every frame.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class MoveToCharacterAction : BaseCharacterAction
    {
        #region Constructor

        public MoveToCharacterAction(ICharacter character, Transform moveToTransform, float minDistanceFromTarget, float movementSpeed)
            : base(character)
        {
            if (moveToTransform == null)
            {
                throw new ArgumentNullException("moveToTransform");
            }

            _moveToTransform = moveToTransform;
            _minDistanceFromTarget = minDistanceFromTarget;
            _movementSpeed = movementSpeed;
        }


        public MoveToCharacterAction(ICharacter character, Vector3 moveToLocation, float minDistanceFromTarget, float movementSpeed)
            : base(character)
        {
            _moveToLocation = moveToLocation;
            _minDistanceFromTarget = minDistanceFromTarget;
            _movementSpeed = movementSpeed;
        }

        #endregion

        #region Pubic Properties
        
        private Vector3 MoveToTarget
        {
            // A transform, when given, takes priority, so SetMoveToLocation only affects actions
            // built with a location.
            get { return _moveToTransform == null ? _moveToLocation : _moveToTransform.position; }
        }

        public override int Priority
        {
            get { return 10; }
        }

        #endregion

        #region Public Methods

        public void SetMoveToLocation(Vector3 location)
        {
            _moveToLocation = location;
        }

        public override bool CanExecuteAction()
        {
            return !IsInRange();
        }

        public override bool HasFinishedExecution()
        {
            return IsInRange();
        }

        #endregion

        #region Private methods

        private bool IsInRange()
        {
            // Comparing squared distances avoids a square root: with a limit of 0.5, any squared
            // distance under 0.25 counts as arrived.
            return (Character.Position - MoveToTarget).sqrMagnitude < _minDistanceFromTarget*_minDistanceFromTarget;
        }

        public override void BeginExecution()
        {
            // A stopping distance of 0 sends the character to the exact point; arrival is judged
            // by IsInRange instead.
            Character.MoveTo(MoveToTarget, 0.0f);

            base.BeginExecution();
        }

        public override void ContinuousExecution()
        {
            // If movement has stopped short, the move is requested again toward the current
            // target.
            if (!Character.IsMoving)
            {
                MoveTo(MoveToTarget);
            }

            Character.SetSpeed(_movementSpeed);
        }

        public override void FinishExecution()
        {
            Character.SetSpeed(_movementSpeed);
            Character.StopMovement();
            base.FinishExecution();
        }

        private void MoveTo(Vector3 position)
        {
            Character.MoveTo(position, 0.0f);
        }

        #endregion

        #region Private Members

        private readonly Transform _moveToTransform;
        private Vector3 _moveToLocation;

        private readonly float _minDistanceFromTarget;
        private readonly float _movementSpeed;

        #endregion
    }
}
