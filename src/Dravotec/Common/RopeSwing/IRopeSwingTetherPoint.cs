/*
 * Declares the position a rope swing is tethered to, read-only.
 */
using UnityEngine;

namespace Dravotec.Common.RopeSwing
{
	public interface IRopeSwingTetherPoint
	{
		Vector3 Position { get; }
	}
}
