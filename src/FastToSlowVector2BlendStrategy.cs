/*
 * Blends two Vector2 values per component with the ease-out curve; progress 0.5 moves three
 * quarters toward ToValue.
 */
using UnityEngine;

public class FastToSlowVector2BlendStrategy : Vector2BlendStrategy {
	public override Vector2 BlendValue(float progress)
	{
		float interpolatedProgress = FastToSlowInterpolate.interpolate(progress);
		return new Vector2 (interpolatedProgress * ToValue.x + (1 - interpolatedProgress) * FromValue.x,
		                    interpolatedProgress * ToValue.y + (1 - interpolatedProgress) * FromValue.y);
	}
}
