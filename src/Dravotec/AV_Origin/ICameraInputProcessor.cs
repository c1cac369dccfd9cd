using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for any ProcessInput that processes the input of the left stick to be used by the camera.
    /// </summary>
    public interface ICameraInputProcessor
    {
        /// <summary>
        /// Called the modify the rotation values before they are sent to <see cref="IThirdPersonCameraState"/>.
        /// </summary>
        void ProcessInput(float dTime, ref float dYaw, ref float dPitch);
    }
}
