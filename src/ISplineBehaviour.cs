/*
 * Base component for anything that hands out a spline to callers.
 */
using UnityEngine;

public abstract class ISplineBehaviour : MonoBehaviour {

	public abstract ISpline ISpline
	{
		get;
	}


}
