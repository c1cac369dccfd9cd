/*
 * Moves a transform's world position to a target point at a fixed speed, with eased progress.
 * Execute samples the start, takes the target from the target transform when one was given (else
 * the fixed point), and turns distance into a duration. Each Update advances progress by deltaTime
 * / duration and lerps through SmoothInterpolate. Completion in Update and Stop both snap the
 * transform onto the target and raise doneEvent.
 */
using System;
using UnityEngine;
using Dravotec;

namespace Dravotec.AV_Origin {
    public class BlendToPositionCommand : ILatentCommand {
        private readonly Transform _blendTransform;
        private readonly Transform _targetTransform;
        private readonly float _movementSpeed;

        private float _currentProgress;
        private float _blendDuration;

        private Vector3 _startPosition;
        private Vector3 _targetPosition;

        public BlendToPositionCommand(Transform blendTransform, Vector3 targetPosition, float movementSpeed) {
            if(blendTransform == null) {
                throw new ArgumentNullException("blendTransform");
            }

            _blendTransform = blendTransform;
            _targetPosition = targetPosition;
            _movementSpeed = movementSpeed;
        }

        public BlendToPositionCommand(Transform blendTransform, Transform targetTransform, float movementSpeed) {
            if(blendTransform == null) {
                throw new ArgumentNullException("blendTransform");
            }

            if(targetTransform == null) {
                throw new ArgumentNullException("targetTransform");
            }

            _blendTransform = blendTransform;
            _targetTransform = targetTransform;
            _movementSpeed = movementSpeed;
        }

        public event ContextEventHandler<ILatentCommand> doneEvent;

        void ILatentCommand.Update() {
            _currentProgress = Mathf.Min(_currentProgress + (Time.deltaTime / _blendDuration), 1f);

            var currentPosition = Vector3.Lerp(_startPosition, _targetPosition, SmoothInterpolate.interpolate(_currentProgress));
            _blendTransform.position = currentPosition;

            if(_currentProgress >= 1f) {
                _blendTransform.position = _targetPosition;
                IsExecuting = false;
                EventHelper.RaiseEvent(this, doneEvent);
            }
        }

        public bool IsExecuting { get; private set; }

        public void Execute() {
            IsExecuting = true;

            _startPosition = _blendTransform.position;

            // The target transform is read once here, so it is not followed if it moves during the
            // blend.
            if(_targetTransform != null) {
                _targetPosition = _targetTransform.position;
            }
            
            _currentProgress = 0f;
            // Duration is distance over speed. For example, 6 units at 3 units per second gives 2
            // seconds, so at 60 frames per second progress grows by about 1/120 per frame.
            _blendDuration = Vector3.Distance( _startPosition, _targetPosition ) / _movementSpeed;
        }

        public void Stop() {
            _blendTransform.position = _targetPosition;
            IsExecuting = false;
            EventHelper.RaiseEvent( this, doneEvent );
        }
    }
}
