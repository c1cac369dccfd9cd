/*
 * Acts as its own straight-line spline between two assigned transforms, eased so movement starts
 * fast and slows toward the end.
 */
using UnityEngine;

public class FastToSlowLinearSplineBehaviour : ISplineBehaviour, ISpline
{
	
	[SerializeField]
	private Transform start;
	[SerializeField]
	private Transform end;
	[SerializeField]
	private bool _useLinearStartSpeedLength;

	public override ISpline ISpline
	{
		get
		{
			return this;
		}
	}

	void Awake()
	{
	}

	void OnDrawGizmosSelected()
	{
		if(!IsValid)
		{
			return;
		}
		Gizmos.color = new Color(255f, 0, 0, 1);
		Gizmos.DrawLine(start.position, end.position);

		Gizmos.color = new Color(0, 255f, 0, 1);
		Gizmos.DrawSphere(start.position, 0.1f);
		Gizmos.color = new Color(255f, 0, 0, 1);
		Gizmos.DrawSphere(end.position, 0.1f);
	}

	private bool IsValid
	{
		get
		{
			return start != null && end != null;
		}
	}

	
	public float Length
	{
		get
		{
			if(IsValid)
			{
				float length = Vector3.Distance(start.position, end.position);
				if(_useLinearStartSpeedLength)
				{	//Factor fits Approximation by FastToSlowInterpolate over long distance
					length *= 1.8f;
				}
				return length;
			}
			// InterpolatePosition and InterpolateTangent need both transforms assigned.
			return 0;
		}
	}

	public Vector3 InterpolatePosition(float fraction)
	{
		// Positions follow the transforms as they move; fraction 0.5 reaches 75% of the way.
		return Vector3.Lerp(start.position, end.position, FastToSlowInterpolate.interpolate(fraction));
	}

	public Vector3 InterpolateTangent(float fraction)
	{
		// Same unit direction at every fraction, since the path is straight.
		return (end.position - start.position).normalized;
	}
	
}
