using System;
using UnityEngine;
using Dravotec;

namespace Dravotec.AV_Origin {
    /// <summary>
    /// Blends the rotation of the blendTransform to either match a target rotation, or keep looking at an object.
    /// The blendTransform will recover at a rate of degreesPerSeconds until the given target is reached. 
    /// 
    /// If the rotationToTarget argument is given, BlendRotationCommand will blend the objects rotation towards the 
    /// target object, using a forward vector.
    /// 
    /// </summary>
    public class BlendRotationCommand : ILatentCommand {
        /// <summary>
        /// Turns an object at a fixed angular speed, either to a fixed rotation or to face a
        /// target.
        /// </summary>
        private readonly Transform _blendObject;
        private readonly Transform _rotationToTarget;
        private readonly float _degreesPerSeconds;

        private Quaternion _targetRotation;

        private Quaternion _startRotation;
        private float _currentProgress;
        private float _blendTime;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="blendObject">
        /// Object to rotate towards the target.
        /// </param>
        /// <param name="targetRotation">
        /// Target rotation to blend towards.
        /// </param>
        /// <param name="degreesPerSeconds">
        /// The angle (in degrees) that the blendObject will rotate per second.
        /// </param>
        public BlendRotationCommand(Transform blendObject, Quaternion targetRotation, float degreesPerSeconds) {
            if(blendObject == null) {
                throw new ArgumentNullException("blendObject");
            }

            _blendObject = blendObject;
            _targetRotation = targetRotation;
            _degreesPerSeconds = degreesPerSeconds;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="blendObject">
        /// Object to rotate towards the target.
        /// </param>
        /// <param name="rotationToTarget">
        /// Transform to look at before blending.
        /// </param>
        /// <param name="degreesPerSeconds">
        /// The angle (in degrees) that the blendObject will rotate per second.
        /// </param>
        public BlendRotationCommand(Transform blendObject, Transform rotationToTarget, float degreesPerSeconds) {
            if(blendObject == null) {
                throw new ArgumentNullException("blendObject");
            }

            if(rotationToTarget == null) {
                throw new ArgumentNullException("rotationToTarget");
            }

            _blendObject = blendObject;
            _rotationToTarget = rotationToTarget;
            _degreesPerSeconds = degreesPerSeconds;
        }

        public event ContextEventHandler<ILatentCommand> doneEvent;

        public bool IsExecuting { get; private set;}

        public void Execute() {
            IsExecuting = true;

            // The target rotation is resolved before the start rotation is captured, so a look
            // target is evaluated from the object's position at execution.
            UpdateTargetRotation();

            _startRotation = _blendObject.rotation;
            _currentProgress = 0f;
            // The duration depends on the angle; for example, 90 degrees at 45 degrees per second
            // takes 2 seconds. A zero angle gives a zero duration, and a zero speed divides by
            // zero.
            _blendTime = Quaternion.Angle(_startRotation, _targetRotation) / _degreesPerSeconds;
        }

        public void Update() {
            // Progress is clamped to 1 so the eased blend never overshoots the target.
            _currentProgress = Mathf.Min(_currentProgress + (Time.deltaTime / _blendTime), 1f);

            float progress = SmoothInterpolate.interpolate(_currentProgress);
            _blendObject.rotation = Quaternion.Lerp(_startRotation, _targetRotation, progress);

            if(_currentProgress >= 1f) {
                IsExecuting = false;
                EventHelper.RaiseEvent(this, doneEvent);
            }
        }

        public void Stop() {
            IsExecuting = false;
            // Stop snaps to the target instead of leaving the rotation partway through.
            _blendObject.rotation = _targetRotation;
            EventHelper.RaiseEvent(this, doneEvent);
        }

        private void UpdateTargetRotation() {
            if(_rotationToTarget != null) {
                Vector3 lookDirection = _rotationToTarget.position - _blendObject.position;
                // Zeroing the vertical part keeps the rotation level. If the target is directly
                // above or below, the look direction becomes zero.
                lookDirection.y = 0f;
                _targetRotation = Quaternion.LookRotation( lookDirection, _blendObject.up );
            }
        }
    }
}
