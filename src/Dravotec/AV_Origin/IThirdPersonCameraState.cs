using UnityEngine;
using Dravotec.Common.PriorityStateMachine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for a state of a third person camera.
    /// </summary>
    public interface IThirdPersonCameraState : IPriorityState
    {
		/// <summary>
		/// Event that is called when this state becomes active.
		/// </summary>
		event ContextEventHandler<IThirdPersonCameraState> OnBecameActiveEvent;

		/// <summary>
		/// Event that is called when this state becomes inactive.
		/// </summary>
		event ContextEventHandler<IThirdPersonCameraState> OnBecameInactiveEvent;

		/// <summary>
		/// Gets the current camera distance.
		/// </summary>
		float CameraDistance { get; }

		/// <summary>
		/// Gets the position the camera is orientating around .
		/// </summary>
		Vector3 CameraAttachOffset { get; }

		/// <summary>
		/// Gets the offset added to the camera's position when preforming collision detection.
		/// </summary>
		Vector3 CameraOffset { get; }

		/// <summary>
		/// Gets the minimum horizontal and vertical speed the camera can move at.
		/// </summary>
		float MinFollowCamSpeed { get; }
        
		/// <summary>
		/// Gets the maximum horizontal and vertical speed the camera can move at.
		/// </summary>
		float MaxFollowCamSpeed { get; }

		/// <summary>
		/// Gets the factor used to move the camera to the defalt position.
		/// </summary>
		float FollowCamFactor { get; }

		/// <summary>
		/// Gets the current yaw angle around the character.
		/// </summary>
		float YawRotation { get; }

		/// <summary>
		/// Gets the time it takes to move the camera to a position behind the player.
		/// </summary>
		float YawLerpTime { get; }

		/// <summary>
		/// Gets used to determine what smoothing method is used.
		/// </summary>
		ThirdPersonCamera.ECameraSmoothingMethod SmoothingMethod { get; }

		/// <summary>
		/// Gets the speed at which the camera will move if the ECameraSmoothingMethod is Lerp.
		/// </summary>
		float SmoothFactor { get; }

		/// <summary>
		/// Gets the time it takes to smooth the cameras y position if the ECameraSmoothingMethod is Smooth Damp.
		/// </summary>
		float YSmoothTime { get; }
	}
}
