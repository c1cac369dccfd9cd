/*
 * Computes a blended position and a blended rotation for a given float progress value.
 */
using UnityEngine;

public interface ITransformationBlender {
	Vector3 BlendPosition(float progress);
	Quaternion BlendRotation(float progress);
}
