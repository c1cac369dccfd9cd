/*
 * Builds a BezierCurve from the world positions of this object's children, exposes it as the
 * spline, and draws the curve and its points as gizmos when selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class BezierSplineBehaviour : ISplineBehaviour
{
	[SerializeField]
	private bool _inverseTangent = false;
	[SerializeField]
	private bool _useCustomTangentFactor = false;
	[SerializeField]
	private float _customTangentFactor = 1f;
	
	private BezierCurve bezierCurve;
	public override ISpline ISpline
	{
		get
		{
			// Builds lazily when read before Awake; once built, the curve keeps the child
			// positions of that moment.
			return bezierCurve ?? (bezierCurve = CreateFromChildren());
		}
	}

    void Awake()
    {
        bezierCurve = CreateFromChildren();
    }

	private BezierCurve CreateFromChildren()
    {
        List<Vector3> points = new List<Vector3>();
        for (int i = 0; i < transform.childCount; i++)
        {
            points.Add(transform.GetChild(i).position);
        }
        // Exactly three children make the middle one serve as both control points; with more than
        // four, children after the fourth are ignored.
        if (points.Count >= 3)
        {
			return new BezierCurve (points [0], points [1], points.Count == 3 ? points [1] : points [2], points.Count == 3 ? points [2] : points [3], _useCustomTangentFactor ? _customTangentFactor : 1f, _inverseTangent);
        }
        // Fewer than three children put every point on this object's position, giving a curve of
        // zero length.
        return new BezierCurve(transform.position, transform.position, transform.position, transform.position, _useCustomTangentFactor ? _customTangentFactor : 1f, _inverseTangent);
    }

    void OnDrawGizmosSelected()
    {
        if (transform.childCount < 3)
        {
            return;
        }
        // Rebuilt on every draw so moved children show at once; four children give 60 line
        // segments.
        int steps = transform.childCount * 15;
        BezierCurve curve = CreateFromChildren();
        var start = curve.Start;
        for (int i = 1; i <= steps; i++)
        {
            float fraction = (float)i / (float)steps;
            Vector3 end = curve.InterpolatePosition(fraction);
            Gizmos.color = new Color(255f, 0, 0, 1);
            Gizmos.DrawLine(start, end);
            start = end;
        }
        Gizmos.color = new Color(0, 255f, 0, 1);
        Gizmos.DrawSphere(curve.Start, 0.1f);
        Gizmos.color = new Color(0, 0, 255f, 1);
        Gizmos.DrawSphere(curve.ControlPoint1, 0.1f);
        Gizmos.DrawSphere(curve.ControlPoint2, 0.1f);
        Gizmos.color = new Color(255f, 0, 0, 1);
        Gizmos.DrawSphere(curve.End, 0.1f);
    }
}
