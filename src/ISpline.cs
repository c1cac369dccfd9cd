using UnityEngine;

/// <summary>
/// A curve with a length that gives the position at a fraction of its way.
/// </summary>
public interface ISpline
{
    float Length { get; }

    Vector3 InterpolatePosition(float fraction);
}
