/*
 * Compares one Euler angle of a transform, local or world, against a fixed threshold using one of
 * five comparisons. The transform is read afresh on each Passes call. The axis, comparison,
 * threshold, transform and angle space are all fixed in the constructor.
 */
using System;
using UnityEngine;

/// <summary>
/// Checks if object's current rotation angle corresponds to given options.
/// </summary>
public class ObjectRotationCondition : ICondition
{
	public enum EAxis
	{
		X = 0,
		Y = 1,
		Z = 2
	}

	/// <summary>
	/// Comparison types
	/// </summary>
	public enum EComparison
	{
		Greater = 0,
		GreaterEquals = 1,
		Equals = 2,
		LesserEquals = 3,
		Lesser = 4
	}

	private readonly EAxis axis;
	private readonly EComparison comparison;
	private readonly float angle;
	private readonly Transform rotatedObject;
	private readonly bool localAngles;

    public ObjectRotationCondition(EAxis axis, EComparison comparison, float angle, Transform rotatedObject, bool localAngles)
	{
		if (rotatedObject == null)
			throw new ArgumentNullException("rotatedObject");

		this.axis = axis;
		this.comparison = comparison;
		this.angle = angle;
		this.rotatedObject = rotatedObject;
		this.localAngles = localAngles;
	}

	public bool Passes
	{
		get
		{
			// get angle depending on current axis
			float ang = 0f;
			switch (axis)
			{
			case EAxis.X:
                // Unity reports Euler angles in the range 0 to 360, so a rotation of -10 degrees
                // reads as 350, and Lesser against 0 then fails.
                ang = localAngles ? rotatedObject.localEulerAngles.x : rotatedObject.eulerAngles.x;
				break;
			case EAxis.Y:
				ang = localAngles ? rotatedObject.localEulerAngles.y : rotatedObject.eulerAngles.y;
				break;
			case EAxis.Z:
				ang = localAngles ? rotatedObject.localEulerAngles.z : rotatedObject.eulerAngles.z;
				break;
			default:
				// Reached only for values outside X, Y and Z, such as an integer cast to EAxis.
				throw new ArgumentOutOfRangeException();
			}

			// evaluate angle
			switch (comparison)
			{
			case EComparison.Greater:
				return ang > angle;
			case EComparison.GreaterEquals:
				return ang >= angle;
			case EComparison.Equals:
				// Equals compares the floats exactly, with no tolerance.
				return ang == angle;
			case EComparison.LesserEquals:
				return ang <= angle;
			case EComparison.Lesser:
				return ang < angle;
			default:
				// Reached only for a comparison value outside the five named members.
				throw new ArgumentOutOfRangeException();
			}
		}
	}
}
