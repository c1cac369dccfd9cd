using System;
using UnityEngine;

[Serializable]
//A normalized Interval with Linear Function based on a given fract between min and max value
public class Interval
{
	public float min;
	public float max = 1f;
	public AnimationCurve curve = AnimationCurve.Linear(0,0,1,1);

	public Interval ()
	{
	}

	public float Evaluate (float fract)
	{
		return Mathf.Lerp (min, max, curve.Evaluate(fract));
	}
}
