/*
 * Character action that keeps a character near a moving transform and never finishes on its own.
 * Its priority rises from 0 to 10 once the character is more than 4 units away. While out of range
 * it re-issues a move each frame and scales speed with distance, and it stops the character once
 * within 2 units. Subclasses can supply another target position or report that none is available.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class FollowCharacterAction : BaseCharacterAction
    {
        #region Constructor

        public FollowCharacterAction(ICharacter character, Transform followTransform, float minSpeed, float maxSpeed)
            : base(character)
        {
            if (followTransform == null)
            {
                throw new ArgumentNullException("followTransform");
            }

            _followTransform = followTransform;
            _minSpeed = minSpeed;
            _maxSpeed = maxSpeed;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Overridable gate read by CanExecuteAction; in this class a target is always available.
        /// </summary>
        protected virtual bool HasTargetPosition
        {
            get { return true; }
        }

        protected virtual Vector3 TargetPosition
        {
            get { return _followTransform.position; }
        }

        private float Distance
        {
            get { return (Character.Position - TargetPosition).magnitude; }
        }

        /// <summary>
        /// Out of range means beyond 4 units. Between 2 and 4 units the character is neither
        /// redirected nor stopped, which leaves a gap between the start and stop thresholds.
        /// </summary>
        private bool IsOutOfRange
        {
            get { return Distance > _startMovingDistance; }
        }

        public override int Priority
        {
            get { return IsOutOfRange ? 10 : 0; }
        }

        #endregion

        #region Public Members

        public override bool CanExecuteAction()
        {
            return _followTransform.gameObject.activeInHierarchy && HasTargetPosition;
        }

        /// <summary>
        /// Swaps the target without restarting the action; the next ContinuousExecution moves
        /// toward the new target.
        /// </summary>
        public void SetFollowTransform(Transform followTransform)
        {
            if (followTransform == null)
            {
                throw new ArgumentNullException("followTransform");
            }

            _followTransform = followTransform;
        }

        public override bool HasFinishedExecution()
        {
            // Never finishes by itself; it runs until something else ends it.
            return false;
        }

        public override void BeginExecution()
        {
            MoveTo(Character, TargetPosition);

            base.BeginExecution();
        }

        public override void ContinuousExecution()
        {
            if (IsOutOfRange)
            {
                MoveTo(Character, TargetPosition);
                // Speed rises linearly from _minSpeed at 3 units to _maxSpeed at 8 units and is
                // clamped outside that range. Because this branch only runs beyond 4 units, the
                // fraction is at least 0.2. With speeds 1.5 and 7.0, a distance of 4.0 gives 1.5 +
                // 0.2 × 5.5 = 2.6, and a distance of 5.5 gives a fraction of 0.5, i.e. 4.25.
                Character.SetSpeed(Mathf.Lerp(_minSpeed, _maxSpeed, Mathf.Clamp01((Distance - _minSpeedDistance)/(_maxSpeedDistance - _minSpeedDistance))));
            }
            else if ((Character.Position - TargetPosition).sqrMagnitude < _moveToStoppingDistance*_moveToStoppingDistance)
            {
                // Reached only within 2 units, the same stopping distance that is passed to
                // MoveTo.
                Character.StopMovement();
            }
        }

        public override void FinishExecution()
        {
            base.FinishExecution();
        }

        #endregion

        #region Private Methods

        private void MoveTo(ICharacter character, Vector3 position)
        {
            character.MoveTo(position, _moveToStoppingDistance);
        }

        #endregion

        #region Private Members

        private const float _moveToStoppingDistance = 2.0f;
        private const float _startMovingDistance = 4.0f;
        private const float _minSpeedDistance = 3.0f;
        private const float _maxSpeedDistance = 8.0f;

        private Transform _followTransform;

        /// <summary>
        /// These defaults are always overwritten by the constructor arguments.
        /// </summary>
        private readonly float _minSpeed = 1.5f;
        private readonly float _maxSpeed = 7.0f;

        #endregion
    }
}
