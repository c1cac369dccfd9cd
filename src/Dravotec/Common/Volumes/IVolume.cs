/*
 * Declares a region offering a center, point containment and squared distance, plus inspector draw
 * modes.
 */
using UnityEngine;

namespace Dravotec.Common.Volumes
{
	/// <summary>
	/// DrawMode for inspector
	/// </summary>
	public enum VolumeDrawMode
	{
		NONE,
		BOUNDS,
		FILL
	}

	public interface IVolume
	{
		Vector3 Center { get; }

		float DistanceSqr( Vector3 position );
		bool Contains( Vector3 position );
	}
}
