using UnityEngine;
//Interpolating in a dirac-like fashion
//Fast speed up and then slow down with decceleration
public class FastToSlowInterpolate
{
	/// <summary>
	/// Equals 1 - (1 - p)²: 0 gives 0, 0.5 gives 0.75, 1 gives 1; input is not clamped.
	/// </summary>
	public static float interpolate(float progress)
    {
		return progress * (-progress + 2f);
	}
}
