/*
 * Declares a zipline sampled by a parameter t for position, speed and forward direction, with
 * adjustable start and end fractions.
 */
using UnityEngine;

namespace Dravotec.Common.Zipline
{
	public interface IZipline
	{
		float ZiplineLenght { get; }

		float StartFraction { get; set; }
		float EndFraction { get; set; }

		Vector3 GetPosition( float t );
		Vector3 GetStartEndPosition( float t );
		float GetSpeed( float t );
		Vector3 GetForward( float t );
	}
}
