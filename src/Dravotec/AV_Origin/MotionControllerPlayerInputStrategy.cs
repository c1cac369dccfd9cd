using System;
using UnityEngine;
using com.ootii.AI.Controllers;
using com.ootii.Input;
using com.ootii.Helpers;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Taken from MotionController code for processing player inputs and camera data into movement.
    /// </summary>
    public class MotionControllerPlayerInputStrategy : IMotionControllerInputStrategy
    {
        private readonly com.ootii.AI.Controllers.MotionController _motionController;

        public MotionControllerPlayerInputStrategy(com.ootii.AI.Controllers.MotionController motionController)
        {
            if(motionController == null)
            {
                throw new ArgumentNullException("motionController");
            }
            _motionController = motionController;
        }

        #region MotionControllerInputStrategy implementation
        public bool UseRootMotion { get { return true;} }
        public void ProcessInput(ref ControllerState rState)
        {
            // Without a camera nothing is written, so rState keeps last frame's input.
            if(_motionController.CameraTransform == null) { return; }

            // Get the movement vector from input
            float lInputX = ootiiInputStub.MovementX;
            float lInputY = ootiiInputStub.MovementY;

            Vector2 lInputXY = new Vector2(lInputX, lInputY);
            // Normalizing makes every direction equal in length, so diagonals are no faster;
            // analog magnitude is lost and zero stays zero.
            lInputXY.Normalize();
            float lInputMagnitude = lInputXY.magnitude * _motionController.MovementInputMultiplier;

            rState.InputMagnitudeTrend.Value = lInputMagnitude;

            // The input stub returns non-zero values when there is no input when in the editor. So, we have to compensate
            if (lInputY == 0f && lInputX == 0f)
            {
                rState.InputX = 0f;
                rState.InputY = 0f;
                rState.InputForward = Vector3.zero;
                rState.InputFromAvatarAngle = 0f;
                rState.InputFromCameraAngle = 0f;
                ootiiInputStub.InputFromCameraAngle = float.NaN;
                ootiiInputStub.InputFromAvatarAngle = float.NaN;
                return;
            }

            rState.InputForward = new Vector3(lInputX, 0, lInputY);

            // Get the input angle off of the avatar
            Vector3 lAvatarForward = _motionController.transform.forward;
            // Flattened to the horizontal plane so camera pitch does not skew the angles.
            lAvatarForward.y = 0f;
            lAvatarForward.Normalize();

            // Calculate the angle from our camera heading to our forward direction
            if (_motionController.CameraTransform != null)
            {
                Vector3 lCameraForward = _motionController.CameraTransform.forward;
                lCameraForward.y = 0f;
                lCameraForward.Normalize();

                // Create a rotation we'll use to orient the input
                Quaternion lHeadingRotation = Quaternion.LookRotation(lCameraForward);

                // Apply the heading rotation to orient the input
                Vector3 lOrientedInput = lHeadingRotation * rState.InputForward;

                // Determine the angle that our orient has from avatar and camera
                rState.InputFromCameraAngle = NumberHelper.GetHorizontalAngle(lCameraForward, lOrientedInput);
                rState.InputFromAvatarAngle = NumberHelper.GetHorizontalAngle(lAvatarForward, lOrientedInput);
            }
            else
            {
                rState.InputFromCameraAngle = 0f;
                rState.InputFromAvatarAngle = 0f;
            }

            rState.InputX = lInputX;
            rState.InputY = lInputY;
            // NaN when magnitude is zero, which happens when MovementInputMultiplier is zero.
            ootiiInputStub.InputFromCameraAngle = (rState.InputMagnitudeTrend.Value == 0f ? float.NaN : rState.InputFromCameraAngle);
            ootiiInputStub.InputFromAvatarAngle = (rState.InputMagnitudeTrend.Value == 0f ? float.NaN : rState.InputFromAvatarAngle);
        }
        #endregion
    }
}
