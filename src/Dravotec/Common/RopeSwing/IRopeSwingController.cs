/*
 * Declares a controller that swings an avatar around a tether point on a rope of settable length
 * and raises an event when the tether point changes.
 */
using UnityEngine;

namespace Dravotec.Common.RopeSwing
{
	public interface IRopeSwingController
	{
		event ContextEventHandler<IRopeSwingController> OnTetherPointChanged;

		IRopeSwingAvatar Avatar { get; }
		bool IsAttachedToTetherPoint { get; }
		IRopeSwingTetherPoint TetherPoint { get; }
		float RopeLength { get; set; }
		bool RotateAvatarToTether { get; set; }
		float SpeedModifier { get; set; }
		AnimationCurve HeightBreakCurve { get; set; }

		void OnUpdate();
		void SetTetherPoint( IRopeSwingTetherPoint tetherPoint );
	}
}
