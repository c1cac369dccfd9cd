using UnityEngine;

/// <summary>
/// A blend whose start and end positions are stored values.
/// </summary>
public interface IPositionBlendStrategy
{
	Vector3 FromPosition { get; set; }
	
	Vector3 ToPosition { get; set; }
}
