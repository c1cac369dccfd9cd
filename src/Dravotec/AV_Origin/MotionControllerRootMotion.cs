/*
 * Applies the Animator's root motion by hand while the MotionController component is inactive or
 * disabled. It moves the controller's character transform by the position delta and turns this
 * transform by the rotation delta.
 */
using com.ootii.AI.Controllers;
using com.ootii.Base;
using com.ootii.Cameras;
using com.ootii.Input;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    [RequireComponent(typeof(MotionController))]
    [RequireComponent(typeof(Animator))]
    public class MotionControllerRootMotion : MonoBehaviour
    {
        private MotionController _motionController = null;
        private Animator _animator = null;
        private Transform _transform = null;

        private void Awake()
        {
            _motionController = GetComponent<MotionController>();
            _animator = GetComponent<Animator>();
            _transform = GetComponent<Transform>();
        }

        /// <summary>
        /// Defining OnAnimatorMove makes Unity hand root motion to this method instead of applying
        /// it to the transform itself.
        /// </summary>
        private void OnAnimatorMove()
        {
            // Skips frames with no elapsed time, such as while time scale is 0.
            if (Time.deltaTime == 0f) return;
            // An active, enabled motion controller moves the character itself, so deltas are
            // applied only when it is off.
            if (_motionController.isActiveAndEnabled) return;

            _motionController.CharController.transform.position += _animator.deltaPosition;
            _transform.rotation = _transform.rotation * _animator.deltaRotation;
        }

    }
}
