/*
 * Blends two Vector2 values with the ease-in-out curve.
 */
using UnityEngine;

public class SmoothVector2BlendStrategy : Vector2BlendStrategy
{
	public override Vector2 BlendValue (float progress)
	{
		return Vector2.Lerp (FromValue, ToValue, SmoothInterpolate.interpolate (progress));
	}
}
