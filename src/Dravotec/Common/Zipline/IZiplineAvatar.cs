/*
 * Declares the body a zipline moves, using scalar acceleration and velocity along the line and a
 * position offset.
 */
using UnityEngine;

namespace Dravotec.Common.Zipline
{
	public interface IZiplineAvatar
	{
		Vector3 AvatarOffset { get; set; }
		Vector3 Position { get; set; }
		Quaternion Rotation { get; set; }
		float Acceleration { get; set; }

		float OldVelocity { get; }
		float Velocity { get; set; }

		void SetStartVelocity( float velocity );
	}
}
