using UnityEngine;

//Interpolating in a dirac-like fashion
//Fast speed up and then fast speed down
public class SmoothInterpolate
{
	public static float interpolate(float progress)
	{
		if(progress < 0.5f)
		{
			return progress * (progress * 2);
		}
		else
		{
			return 1 - (progress - 1) * ((progress - 1) * 2);
		}
	}
}
