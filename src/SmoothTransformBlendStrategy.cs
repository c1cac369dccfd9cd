/*
 * Eases from the stored start pose toward a live target transform, read on every call so a moving
 * target is tracked.
 */
using UnityEngine;

public class SmoothTransformBlendStrategy : TransformBlendStrategy
{
	public override Vector3 BlendPosition (float progress)
	{
		return Vector3.Lerp (fromPosition, toTransform.position, SmoothInterpolate.interpolate (progress));
	}

	public override Quaternion BlendRotation (float progress)
	{
		return Quaternion.Lerp(fromRotation, toTransform.rotation, SmoothInterpolate.interpolate (progress));
	}
}
