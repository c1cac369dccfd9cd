using UnityEngine;

namespace com.ootii.AI.Controllers
{
	/// <summary>
	/// Store all of the state information for the animator. This isn't limited to the controller
	/// since it may be used by motion controllers.
	/// </summary>
	public struct AnimatorLayerState
	{
		/// <summary>
		/// We need to store the current state in order to evaluate anything
		/// </summary>
		public AnimatorStateInfo StateInfo;

		/// <summary>
		/// We need to store the transition state in order to evaluate transition states
		/// </summary>
		public AnimatorTransitionInfo TransitionInfo;

		/// <summary>
		/// Motion phase is used to track specific points in an animation.
		/// </summary>
		public int MotionPhase;

		/// <summary>
		/// When set to true, we automatically clear the MotionPhase to 0. This is so
		/// the client doesn't have to manually clear the value.
		/// </summary>
		public bool AutoClearMotionPhase;
	}
}
