/*
 * Zeroes every input value in the controller state and sets the input stub's camera and avatar
 * angles to NaN, so the character gets no movement or turning input. The NavMesh AI strategy also
 * uses it as its fallback.
 */
using UnityEngine;
using com.ootii.Input;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Set no input, useful for scripted scenarios where the avatar isn't allowed to move
    /// </summary>
    public class MotionControllerNoInputStrategy : IMotionControllerInputStrategy
    {
        #region MotionControllerInputStrategy implementation
        public bool UseRootMotion { get { return false; }}
        public void ProcessInput(ref global::com.ootii.AI.Controllers.ControllerState rState)
        {
            rState.InputMagnitudeTrend.Value = 0f;
            rState.InputX = 0f;
            rState.InputY = 0f;
            rState.InputForward = Vector3.zero;
            rState.InputFromAvatarAngle = 0f;
            rState.InputFromCameraAngle = 0f;

            // NaN, not 0, is written to the stub here. The player strategy writes the same when no
            // stick input is present.
            ootiiInputStub.InputFromCameraAngle = float.NaN;
            ootiiInputStub.InputFromAvatarAngle = float.NaN;
        }
        #endregion
    }
}
