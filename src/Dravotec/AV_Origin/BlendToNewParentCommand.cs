/*
 * Reparents a transform, then moves its local position and rotation to a given local offset and
 * rotation over TotalBlendTime seconds. Execute does the reparent and captures the starting local
 * pose. The owner must then call Update each frame, which advances a 0..1 progress by deltaTime /
 * TotalBlendTime and applies it through UpdateBlend. UpdateBlend clears IsExecuting and raises
 * doneEvent once progress reaches 1.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class BlendToNewParentCommand : ILatentCommand {
        private Transform _blendingTransform;
        private Transform _newParentTransform;
        private Vector3 _newParentLocalOffset;
        private Quaternion _newParentLocalRotation;

        private float _currentBlendProgress;

        // blending from
        private Vector3 _oldLocalOffset;
        private Quaternion _oldLocalRotation;

        public BlendToNewParentCommand(Transform blendingTransform, Transform newParentTransform, Vector3 newParentLocalOffset, Quaternion newParentLocalRotation, float totalBlendTime) {
            if(blendingTransform == null) {
                throw new ArgumentNullException("blendingTransform");
            }

            if(newParentTransform == null) {
                throw new ArgumentNullException("newParentTransform");
            }

            _blendingTransform = blendingTransform;
            _newParentTransform = newParentTransform;

            _newParentLocalOffset = newParentLocalOffset;
            _newParentLocalRotation = newParentLocalRotation;
            TotalBlendTime = totalBlendTime;
        }

        public event ContextEventHandler<ILatentCommand> doneEvent;

        public float TotalBlendTime { get; set; }

        public bool IsExecuting { get; private set; }

        public void Execute() {
            IsExecuting = true;
            _currentBlendProgress = 0f;
            // SetParent with one argument keeps the world pose, so the local values captured next
            // are relative to the new parent, and the blend starts from where the object already
            // is.
            _blendingTransform.SetParent(_newParentTransform);

            if(TotalBlendTime > 0f) {
                // get current
                _oldLocalOffset = _blendingTransform.localPosition;
                _oldLocalRotation = _blendingTransform.localRotation;
            }
            else {
                _currentBlendProgress = 1f;
                UpdateBlend();
            }


        }

        public void Update() {
            _currentBlendProgress = Mathf.Clamp01(_currentBlendProgress + (Time.deltaTime / TotalBlendTime));
            UpdateBlend();
        }

        public void Stop() {}

        private void UpdateBlend() {
            _blendingTransform.localPosition = Vector3.Lerp( _oldLocalOffset, _newParentLocalOffset, _currentBlendProgress );
            _blendingTransform.localRotation = Quaternion.Slerp( _oldLocalRotation, _newParentLocalRotation, _currentBlendProgress );

            if(_currentBlendProgress >= 1f) {
                IsExecuting = false;
                EventHelper.RaiseEvent( this, doneEvent );
            }
        }
    }
}
