using UnityEngine;
using com.ootii.Utilities;

namespace com.ootii.AI.Controllers
{
	/// <summary>
	/// Provides a class structure that allows for storing the state of a controller. This is useful for
	/// such things as MotionControllers that get enabled and disabled but need to keep their state when
	/// that happens.
	/// </summary>
	public struct AdventureControllerState
	{
		/// <summary>
		/// Allows the controller to change who the actor is facing when the controller transitions to being active
		/// </summary>
		public int InitialHeading;

		/// <summary>
		/// Current speed the actor is moving
		/// </summary>
		public float Speed;

		/// <summary>
		/// Current acceleration rate of the actor.
		/// </summary>
		public float Acceleration;

		/// <summary>
		/// Input along the X axis. Typically, -1 is left and 1 is right.
		/// </summary>
		public float InputX;

		/// <summary>
		/// Input along the Y axis. Typically, -1 is back and 1 is forward.
		/// </summary>
		public float InputY;

		/// <summary>
		/// Angle from the actor to the camera
		/// </summary>
		public float FromAvatarAngle;

		/// <summary>
		/// Angle from the camera to the actor
		/// </summary>
		public float FromCameraAngle;
	}
}
