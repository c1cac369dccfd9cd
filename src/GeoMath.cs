/*
 * Vector helpers for segment projection and signed angles.
 */
using UnityEngine;

public static class GeoMath
{
	public static float GetPositionOnLineSegment(Vector3 lineStart, Vector3 lineEnd, Vector3 point){
		Vector3 lineSegment = (lineEnd - lineStart);
		float magnitude = lineSegment.magnitude;
		Vector3 unitLineSegment = lineSegment / magnitude;
		// Dividing by the magnitude twice yields a fraction of the segment: 0 at lineStart, 1 at
		// lineEnd.
		float position = Vector3.Dot(point-lineStart, unitLineSegment/magnitude);
		return position;
	}

	public static float SignedVectorAngle(Vector3 referenceVector, Vector3 otherVector, Vector3 normal)
	{
		var perpVector = Vector3.Cross(normal, referenceVector);

		var angle = Vector3.Angle(referenceVector, otherVector);
		// Positive when otherVector lies toward Cross(normal, referenceVector); Mathf.Sign gives
		// +1 for zero.
		angle *= Mathf.Sign(Vector3.Dot(perpVector, otherVector));

		return angle;
	}
}
