/*
 * Blends position and rotation in direct proportion to progress, so 0.5 gives the midpoint pose.
 */
using UnityEngine;

public class LinearTransformationBlendStrategy : TransformationBlendStrategy {

	public override Vector3 BlendPosition (float progress)
	{
		return Vector3.Lerp(fromPosition, toPosition, progress);
	}

	public override Quaternion BlendRotation (float progress)
	{
		return Quaternion.Lerp(fromRotation, toRotation, progress);
	}
}
