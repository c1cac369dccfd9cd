using UnityEngine;

/// <summary>
/// A blend whose start and end rotations are stored values.
/// </summary>
public interface IRotationBlendStrategy
{
	Quaternion FromRotation { get; set; }
	
	Quaternion ToRotation { get; set; }
}
