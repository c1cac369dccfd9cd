/*
 * Character action that turns a character about the vertical axis to face a transform. Built
 * without a duration, it finishes once the character faces within 1 degree of the target, and its
 * priority is 0. Built with a duration and priority, it finishes after that many seconds
 * regardless of facing. Rotation is requested every frame and stopped when the action finishes.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class LookAtCharacterAction : BaseCharacterAction
    {
        #region Constructor

        public LookAtCharacterAction(ICharacter character, Transform lookAtTransform)
            : base(character)
        {
            if (lookAtTransform == null)
            {
                throw new ArgumentNullException("lookAtTransform");
            }

            // _priority stays 0 and _hasLookAtTime stays false, so this form of the action ends on
            // facing.
            _lookAtTransform = lookAtTransform;
        }

        public LookAtCharacterAction(ICharacter character, Transform lookAtTransform, float lookAtTime, int priority)
            : base(character)
        {
            if (lookAtTransform == null)
            {
                throw new ArgumentNullException("lookAtTransform");
            }

            _lookAtTransform = lookAtTransform;
            _lookAtTime = lookAtTime;
            _hasLookAtTime = true;
            _priority = priority;
        }

        #endregion

        #region Pubic Properties

        private Quaternion TargetRotation
        {
            get
            {
                // The height difference is dropped, so the character only yaws and does not tilt
                // toward targets above or below it.
                var delta = _lookAtTransform.position - Character.Position;
                delta.y = 0.0f;
                return Quaternion.LookRotation(delta, Vector3.up);
            }
        }

        public override int Priority
        {
            get { return _priority; }
        }

        #endregion

        #region Public Members

        public override bool CanExecuteAction()
        {
            return _lookAtTransform.gameObject.activeInHierarchy;
        }

        public override bool HasFinishedExecution()
        {
            if (_hasLookAtTime)
            {
                // Example: started at 12.0 s with a duration of 5 s, the action finishes once
                // timeSinceLevelLoad passes 17.0 s.
                return Time.timeSinceLevelLoad - _lookAtStartTime > _lookAtTime;
            }

            // Quaternion.Angle gives the angle in degrees between the two rotations.
            return Quaternion.Angle(TargetRotation, Character.Rotation) < _angleEps;
        }

        public override void BeginExecution()
        {
            _lookAtStartTime = Time.timeSinceLevelLoad;
            base.BeginExecution();
        }

        public override void ContinuousExecution()
        {
            // The target rotation is recomputed each frame, so a moving target is tracked.
            Character.RotateTowards(TargetRotation);
        }

        public override void FinishExecution()
        {
            // Clearing the start time and stopping rotation also happen when the action is
            // interrupted.
            _lookAtStartTime = 0.0f;
            Character.StopRotation();
            base.FinishExecution();
        }

        #endregion

        #region Private Members

        private const float _angleEps = 1.0f;

        private readonly Transform _lookAtTransform;

        private readonly bool _hasLookAtTime;
        private readonly float _lookAtTime;
        private readonly int _priority;

        private float _lookAtStartTime;

        #endregion
    }
}
