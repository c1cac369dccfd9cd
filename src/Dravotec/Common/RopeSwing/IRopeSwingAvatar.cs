/*
 * Declares the body a rope swing moves, exposing writable position, rotation, acceleration, drag
 * and velocity, plus the previous velocity.
 */
using UnityEngine;

namespace Dravotec.Common.RopeSwing
{
	public interface IRopeSwingAvatar
	{
		Vector3 Right { get; set; }
		Vector3 Position { get; set; }
		Quaternion Rotation { get; set; }
		Vector3 Acceleration { get; set; }
		float Drag { get; set; }

		Vector3 OldVelocity { get; }
		Vector3 Velocity { get; set; }

		void SetStartVelocity( Vector3 velocity );
	}
}
