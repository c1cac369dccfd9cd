/*
 * Eases position and rotation with progress squared, starting slow; progress 0.5 covers only a
 * quarter of the way.
 */
using UnityEngine;

public class SlowToFastTransformBlendStrategy : TransformationBlendStrategy {
	
	public override Vector3 BlendPosition (float progress)
	{
		return Vector3.Lerp (fromPosition, toPosition, SlowToFastInterpolate.interpolate (progress));
	}
	
	public override Quaternion BlendRotation (float progress)
	{
		return Quaternion.Lerp(fromRotation, toRotation, SlowToFastInterpolate.interpolate (progress));
	}
}
