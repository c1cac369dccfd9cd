/*
 * Declares a read-only position used as a zipline point.
 */
using UnityEngine;

namespace Dravotec.Common.Zipline
{
	public interface IZiplinePoint
	{
		Vector3 Position { get; }
	}
}
