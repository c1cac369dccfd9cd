using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Moves the gameplay camera from its pose at the start of a blend to the pose and field of
    /// view of another camera. The path is straight, or a bezier curve through one or two helper
    /// transforms. The CameraBlendSystem sets the blend fraction; at 0 the camera is back at its
    /// origin.
    /// </summary>
    public class CameraBlender
    {
        private readonly Camera _fromCamera;
        private readonly Transform _fromCameraTransform;
        private readonly Camera _toCamera;
        private readonly bool _smoothTransition;
        private readonly Transform _helper0;
        private readonly Transform _helper1;
        private readonly Camera _overrideFromCamera;

        private Vector3 _originPosition;
        private Quaternion _originRotation;
        private float _originFieldOfView;

        /// <summary>
        /// The depth of field focus point is accepted for the scenes that set it; the blend itself
        /// moves only the transform and the field of view.
        /// </summary>
        public CameraBlender(Camera fromCam, Transform fromCamTransform, Camera toCam, bool blocksInput, bool showBlackBars, Transform dofFocusPoint = null, bool smoothTransition = false, Transform helper0 = null, Transform helper1 = null, Camera overrideFromCam = null)
        {
            if (fromCam == null)
            {
                throw new ArgumentNullException("fromCam");
            }

            if (fromCamTransform == null)
            {
                throw new ArgumentNullException("fromCamTransform");
            }

            if (toCam == null)
            {
                throw new ArgumentNullException("toCam");
            }

            _fromCamera = fromCam;
            _fromCameraTransform = fromCamTransform;
            _toCamera = toCam;
            BlocksInput = blocksInput;
            ShowBlackBars = showBlackBars;
            _smoothTransition = smoothTransition;
            _helper0 = helper0;
            _helper1 = helper1;
            _overrideFromCamera = overrideFromCam;
        }

        public bool BlocksInput { get; private set; }

        public bool ShowBlackBars { get; private set; }

        public bool IsExiting { get; private set; }

        /// <summary>
        /// Takes the origin from the override camera when there is one, otherwise from where the
        /// gameplay camera is now.
        /// </summary>
        public void StartBlend()
        {
            IsExiting = false;

            Transform origin = _overrideFromCamera != null ? _overrideFromCamera.transform : _fromCameraTransform;
            _originPosition = origin.position;
            _originRotation = origin.rotation;
            _originFieldOfView = _overrideFromCamera != null ? _overrideFromCamera.fieldOfView : _fromCamera.fieldOfView;
        }

        public void StartExit()
        {
            IsExiting = true;
        }

        public void Blend(float blendFraction)
        {
            float t = Mathf.Clamp01(blendFraction);
            if (_smoothTransition)
            {
                t = SmoothInterpolate.interpolate(t);
            }

            Transform target = _toCamera.transform;
            Vector3 position;
            if (_helper0 == null)
            {
                position = Vector3.Lerp(_originPosition, target.position, t);
            }
            else if (_helper1 == null)
            {
                position = BezierCurve.InterpolatePosition(t, _originPosition, _helper0.position, target.position);
            }
            else
            {
                position = BezierCurve.InterpolatePosition(t, _originPosition, _helper0.position, _helper1.position, target.position);
            }

            _fromCameraTransform.position = position;
            _fromCameraTransform.rotation = Quaternion.Slerp(_originRotation, target.rotation, t);
            _fromCamera.fieldOfView = Mathf.Lerp(_originFieldOfView, _toCamera.fieldOfView, t);
        }

        /// <summary>
        /// Turns the camera towards the target by focusFraction of the way, scaled by the blend
        /// fraction.
        /// </summary>
        public void LookAtTarget(Transform target, float focusFraction, float blendFraction)
        {
            TurnTowards(target, focusFraction * blendFraction);
        }

        /// <summary>
        /// While exiting the blend fraction falls to 0, so the camera turns from the target back to
        /// the rotation of the blend path.
        /// </summary>
        public void LerpFromTargetToOrigin(Transform target, float focusFraction, float blendFraction)
        {
            TurnTowards(target, focusFraction * blendFraction);
        }

        private void TurnTowards(Transform target, float fraction)
        {
            Vector3 direction = target.position - _fromCameraTransform.position;
            if (direction == Vector3.zero)
            {
                return;
            }

            Quaternion lookRotation = Quaternion.LookRotation(direction, Vector3.up);
            _fromCameraTransform.rotation = Quaternion.Slerp(_fromCameraTransform.rotation, lookRotation, Mathf.Clamp01(fraction));
        }
    }
}
