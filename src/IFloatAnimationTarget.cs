using UnityEngine;

/// <summary>
/// A transform that floats around its resting local position.
/// </summary>
public interface IFloatAnimationTarget
{
	Transform Transform { get; }
	Vector3 OriginPosition { get; }
}
