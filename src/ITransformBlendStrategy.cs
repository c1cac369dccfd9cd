/*
 * Extends a progress-based blender with a starting position, a starting rotation and a target
 * Transform.
 */
using UnityEngine;

public interface ITransformBlendStrategy : ITransformationBlender
{
	Vector3 FromPosition { get; set; }
	
	Quaternion FromRotation { get; set; }
	
	Transform ToTransform { get; set; }
}
