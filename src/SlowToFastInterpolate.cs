using UnityEngine;
//Interpolating in a dirac-like fashion
//Slow speed  up and then fast speed up
public class SlowToFastInterpolate
{
	public static float interpolate(float progress)
    {
		return progress * progress;
	}
}
