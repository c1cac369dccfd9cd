using System;
using UnityEngine;
using com.ootii.AI.Controllers;
using com.ootii.Helpers;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Copied from MotionController input processing and modified to use predictive character motion and simulate player input for game character.
    /// </summary>
    public class MotionControllerSimulateInputStrategy : IMotionControllerInputStrategy
    {
        private readonly com.ootii.AI.Controllers.MotionController _motionController;

        public MotionControllerSimulateInputStrategy(com.ootii.AI.Controllers.MotionController motionController)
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
            // No velocity, position or rotation target means the controller is idle; zero input
            // avoids normalizing a zero vector.
            if((_motionController.TargetVelocity.sqrMagnitude == 0f) && (_motionController.TargetPosition.sqrMagnitude == 0f) && (_motionController.TargetRotation == Quaternion.identity))
            {
                // To avoid small NaN errors
                rState.InputX = 0f;
                rState.InputY = 0f;
                rState.InputForward = Vector3.zero;
                rState.InputFromCameraAngle = 0f;
                rState.InputFromAvatarAngle = 0f;
                rState.InputMagnitudeTrend.Value = 0f;

                return;
            }

            float lInputHorizontalAngle = 0f;
            Vector3 lTargetMovement = Vector3.zero;

            // Velocity takes precedence over a target position when both are set.
            if (_motionController.TargetVelocity.sqrMagnitude > 0f)
            {
                lTargetMovement = _motionController.TargetVelocity;
                _motionController.TargetNormalizedSpeed = Mathf.Clamp01(lTargetMovement.magnitude / _motionController.MaxSpeed);
                lInputHorizontalAngle = NumberHelper.GetHorizontalAngle(_motionController.transform.forward, lTargetMovement.normalized);
            }
            else if (_motionController.TargetPosition.sqrMagnitude > 0f)
            {
                NumberHelper.GetHorizontalDifference(_motionController.transform.position, _motionController.TargetPosition, ref lTargetMovement);
                lInputHorizontalAngle = NumberHelper.GetHorizontalAngle(_motionController.transform.forward, lTargetMovement.normalized);
            }

            SimulateInput(_motionController, ref rState, lTargetMovement, lInputHorizontalAngle);
        }

        /// <summary>
        /// Simulates player input based on target movement (input copied from MotionController).
        /// </summary>
        /// <param name="rMotionController">Motion controller configuration.</param>
        /// <param name="rState">State to update with simulated player input.</param>
        /// <param name="rMovement">Target movement.</param>
        /// <param name="rRotation">Target rotation.</param>
        public static void SimulateInput(com.ootii.AI.Controllers.MotionController rMotionController, ref ControllerState rState, Vector3 rMovement, float rRotation)
        {
            // Calculate the X/Horizontal and Y/Vertical movement vector values
            float lInputX = 0;
            float lInputY = 0;
            // Speed is always along forward before being rotated toward the movement direction;
            // below 0.001 the input is zero.
            if(rMovement.magnitude < 0.001f)
            {
                lInputX = 0f;
                lInputY = 0f;
            }
            else
            {
                lInputX = 0f;
                lInputY = rMotionController.TargetNormalizedSpeed;
            }

            // Create an input vector
            rState.InputForward = new Vector3(lInputX, 0, lInputY);
            // Rotates forward input onto the movement direction, so InputX and InputY become
            // world-aligned components.
            rState.InputForward = Quaternion.FromToRotation(rMotionController.transform.forward, rMovement.normalized) * rState.InputForward;

            // Update the state for the rig we're using
            rState.InputX = rState.InputForward.x;
            rState.InputY = rState.InputForward.z;
            // Magnitude equals the normalized speed, since lInputX is always zero.
            rState.InputMagnitudeTrend.Value = Mathf.Sqrt(lInputX * lInputX + lInputY * lInputY);

            // Get our avatar forward so we'll know the direction we're currently heading
            Vector3 lAvatarForward = rMotionController.transform.forward;
            lAvatarForward.y = 0f;
            lAvatarForward.Normalize();

            // Calculate the angle from our camera heading to our forward direction
            if (rMotionController.CameraTransform != null)
            {
                Vector3 lCameraForward = rMotionController.CameraTransform.forward;
                lCameraForward.y = 0f;
                lCameraForward.Normalize();

                Quaternion lHeadingRotation = Quaternion.LookRotation(lCameraForward);
                Vector3 lOrientedInput = lHeadingRotation * rState.InputForward;

                rState.InputFromCameraAngle = NumberHelper.GetHorizontalAngle(lCameraForward, lOrientedInput);
            }
            else
            {
                rState.InputFromCameraAngle = 0f;
            }

            rState.InputFromAvatarAngle = rRotation;

            // Check if the animator just wants to set the rotation
            if (rMotionController.IsTargetRotationSet)
            {
                rMotionController.IsTargetRotationSet = false;
                rMotionController.transform.rotation = rMotionController.TargetRotation;
            }
        }
        #endregion
    }
}
