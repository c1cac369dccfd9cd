/*
 * Blends two Vector2 values in direct proportion to progress.
 */
using UnityEngine;

public class LinearVector2BlendStrategy : Vector2BlendStrategy {
	public override Vector2 BlendValue(float progress)
	{
		return Vector2.Lerp (FromValue, ToValue, progress);
	}
}
