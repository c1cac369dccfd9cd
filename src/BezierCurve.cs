/*
 * Represents one cubic Bezier segment as an ISpline: four fixed points give positions and
 * derivative-based tangents for t from 0 to 1, and a sampled polyline gives an approximate length.
 * Instance members forward to static formula helpers, which callers can also use on raw points.
 * Tangents can be flipped and eased from the start tangent, and the length is measured once and
 * then cached.
 */
using UnityEngine;

public class BezierCurve : ISpline
{
    private Vector3 _start;
    private Vector3 _controlPoint1;
    private Vector3 _controlPoint2;
    private Vector3 _end;
	private float _tangentFactor;
	private bool _inverseTangent;
    /// <summary>
    /// Negative means not yet measured; the first AproxLength call replaces it.
    /// </summary>
    private float _cachedLength = -1;

    public BezierCurve(Vector3 start, Vector3 control1, Vector3 control2, Vector3 end, float tangentFactor = 1, bool inverseTangent = false)
    {
        _start = start;
        _controlPoint1 = control1;
        _controlPoint2 = control2;
        _end = end;
        _tangentFactor = tangentFactor;
        _inverseTangent = inverseTangent;
    }

	public Vector3 Start
	{
		get{return _start;}
	}

	public Vector3 ControlPoint1
	{
		get{return _controlPoint1;}
	}

	public Vector3 ControlPoint2
	{
		get{return _controlPoint2;}
	}

	public Vector3 End
	{
		get{return _end;}
	}

	public float Length
	{
		get
		{
			return AproxLength(100);
		}
	}

    public Vector3 InterpolatePosition(float t)
    {
        return InterpolatePosition(t, _start, _controlPoint1, _controlPoint2, _end);
    }

    public Vector3 InterpolateTangent(float t)
    {
        // Raw derivative of the curve, not normalized, negated when _inverseTangent is set.
        Vector3 tangent = InterpolateTangent(t, _start, _controlPoint1, _controlPoint2, _end) * (_inverseTangent ? -1 : 1);
		if(_tangentFactor == 1)
		{
			return tangent;
		}
		Vector3 start = InterpolateTangent(0, _start, _controlPoint1, _controlPoint2, _end) * (_inverseTangent ? -1 : 1);
		// Blends from the tangent at t = 0 toward the tangent at t; a factor of 0 keeps the start
		// tangent along the whole curve, 0.5 goes halfway.
		return Vector3.Slerp(start, tangent, _tangentFactor);
    }

    public float AproxLength(float steps)
    {
        // Only the first call's step count matters; later calls return the cached value whatever
        // steps they pass.
        if(_cachedLength < 0)
        {
            _cachedLength = AproxLength(steps, _start, _controlPoint1, _controlPoint2, _end);
        }
        return _cachedLength;
    }

    public static Vector3 InterpolatePosition(float t, Vector3 start, Vector3 controlPoint1, Vector3 controlPoint2, Vector3 end)
    {
        return start * (1 - t) * (1 - t) * (1 - t)
        + 3f * controlPoint1 * (1 - t) * (1 - t) * t
        + 3f * controlPoint2 * (1 - t) * t * t
        + end * t * t * t;
    }
	public static Vector3 InterpolatePosition(float t, Vector3 start, Vector3 controlPoint, Vector3 end)
	{
		return (1-t)*(1-t) * start + 2*(1-t)*t * controlPoint + t*t * end;
	}

    public static Vector3 InterpolateTangent(float t, Vector3 start, Vector3 controlPoint1, Vector3 controlPoint2, Vector3 end)
    {
        return -3 * start * (1 - t) * (1 - t) + controlPoint1 * (3 * (1 - t) * (1 - t) - 6 * (1 - t) * t) + controlPoint2 * (6 * (1 - t) * t - 3 * t * t) + 3 * end * t * t;
    }

    public static float AproxLength(float steps, Vector3 start, Vector3 controlPoint1, Vector3 controlPoint2, Vector3 end)
    {
        float length = 0;
        Vector3 lastPoint = start;
        for (int i = 0; i < steps; i++)
        {
            // Samples t = 1/steps, 2/steps, up to 1; with 100 steps the curve becomes 100 chords
            // whose lengths are summed.
            Vector3 point = InterpolatePosition((i + 1) / steps, start, controlPoint1, controlPoint2, end);
            length += Vector3.Distance(lastPoint, point);
            lastPoint = point;
        }
        return length;
    }
}
