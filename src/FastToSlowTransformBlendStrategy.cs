/*
 * Eases position and rotation from the stored start pose to the target pose, fast at first;
 * progress 0.5 covers 75%.
 */
using UnityEngine;

public class FastToSlowTransformBlendStrategy : TransformationBlendStrategy {
	public override Vector3 BlendPosition (float progress)
	{
		return Vector3.Lerp (fromPosition, toPosition, FastToSlowInterpolate.interpolate (progress));
	}
	
	public override Quaternion BlendRotation (float progress)
	{
		return Quaternion.Lerp(fromRotation, toRotation, FastToSlowInterpolate.interpolate (progress));
	}
}
