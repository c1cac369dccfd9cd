/*
 * Builds a piecewise cubic Hermite curve through the given points with Catmull–Rom tangents, and
 * samples it by arc length rather than by raw parameter. Construction integrates each segment's
 * speed to get per-segment and total lengths. A query finds the segment and local distance, runs a
 * Newton search for the matching parameter, then evaluates the polynomial or its derivative.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Returns interpolated positions for a series of points using a Catmull–Rom formulation.
/// Construct interpolator with a series of 2 or more points/nodes.
/// Can supply start and end tangent if rotation should be respected at endpoints.
/// </summary>
public class Spline : ISpline
{
    /// <summary>
    /// Number of trapezoid intervals used each time a segment's arc length is integrated, both when
    /// building lengths and inside every Newton step.
    /// </summary>
    private const int SEGMENT_SUBDIVISIONS = 20;
    private IList<Vector3> points;
    private IList<Vector3> tangents;
    private float length;
    private IList<float> segmentArcLengths;

    public Spline(IList<Vector3> points)
    {
        this.points = points;
        // Tangents must be set before lengths, because the integration reads the tangents field.
        tangents = CreateTangentsFromPoints(points);
        segmentArcLengths = CreateSegmentLengthsFromPoints(points, tangents);
    }

    public Spline(IList<Vector3> points, Vector3 startTangent, Vector3 endTangent)
    {
        this.points = points;
        tangents = CreateTangentsFromPoints(points, startTangent, endTangent);
        segmentArcLengths = CreateSegmentLengthsFromPoints(points, tangents);
    }

    public IList<Vector3> Points
    {
        get { return points; }
    }

    /// <summary>
    /// Segment i runs from points[i] to points[i + 1], so n points give n - 1 lengths and a single
    /// point gives none, leaving length at 0; each length is also added to the length field.
    /// </summary>
    private IList<float> CreateSegmentLengthsFromPoints(IList<Vector3> points, IList<Vector3> tangents)
    {
        IList<float> segmentLengths = new List<float>();

        //Can't go over end since (n + 1) is accessed
        for (int i = 0; i < points.Count - 1; i++)
        {
            float arcLength = IntegrateSegmentArcLength(i, 1.0f);
            segmentLengths.Add(arcLength);
            this.length += arcLength;
        }
        return segmentLengths;
    }

    public float Length { get { return length; } }

    /// <summary>
    /// The fraction is scaled by total length, so equal steps in fraction give equal distances
    /// along the curve; with length 10, 0.25 samples at arc length 2.5. Values outside 0 to 1
    /// throw.
    /// </summary>
    public Vector3 InterpolatePosition(float fraction)
    {
        if (fraction < 0.0f || fraction > 1.0f)
        {
            throw new ArgumentOutOfRangeException();
        }
        return InterpolatePositionByArcLength(length * fraction);
    }

    /// <summary>
    /// Returns the derivative with respect to the segment parameter, not a unit vector, so its
    /// magnitude changes along the curve.
    /// </summary>
    public Vector3 InterpolateTangent(float fraction)
    {
        if (fraction < 0.0f || fraction > 1.0f)
        {
            throw new ArgumentOutOfRangeException();
        }
        return InterpolateDerivativeByArcLength(length * fraction);
    }

    public Vector3 InterpolatePositionByArcLength(float arcLength)
    {
        if (arcLength < 0.0f || arcLength > length)
        {
            throw new ArgumentOutOfRangeException();
        }

        int segmentIndex;
        float segmentArcLength;
        ArcLengthToSegment(arcLength, out segmentIndex, out segmentArcLength);
        float curveParameter = GetCurveParameter(segmentIndex, segmentArcLength);

        return InterpolateSegmentPosition(segmentIndex, curveParameter);
    }

    public Vector3 InterpolateDerivativeByArcLength(float arcLength)
    {
        if (arcLength < 0.0f || arcLength > length)
        {
            throw new ArgumentOutOfRangeException();
        }

        int segmentIndex;
        float segmentArcLength;
        ArcLengthToSegment(arcLength, out segmentIndex, out segmentArcLength);
        float curveParameter = GetCurveParameter(segmentIndex, segmentArcLength);
        return InterpolateSegmentDerivative(segmentIndex, curveParameter);
    }

    /// <summary>
    /// Walks the cumulative lengths but never past the last segment, so arcLength equal to length
    /// lands at its end. With lengths 3 and 5: 4 gives segment 1, local 1; 3 gives segment 1, local
    /// 0; 8 gives segment 1, local 5.
    /// </summary>
    private void ArcLengthToSegment(float arcLength, out int segmentIndex, out float segmentArcLength)
    {
        segmentIndex = 0;
        float currential_length = 0.0f;
        while (segmentIndex < segmentArcLengths.Count - 1 && currential_length + segmentArcLengths[segmentIndex] <= arcLength)
        {
            currential_length += segmentArcLengths[segmentIndex];
            segmentIndex++;
        }

        segmentArcLength = arcLength - currential_length;
    }

    // F(t) = Integral(0, t) |B'(v)| * dv
    // F(t) - s = 0 - Newton Raphson
    // t'(s)(n+1) = t_n - (F(t_n) - s) / (dF(t_n) / dt)
    // Careful with end points
    private float GetCurveParameter(int segment, float s)
    {
        //Do not use directly
        float t = s / segmentArcLengths[segment];

        // Bracket for the parameter; each step moves one bound to the current t, depending on the
        // sign of the error.
        float lowerBound = 0.0f;
        float upperBound = 1.0f;

        // At most ten Newton steps; if the 0.001 tolerance is never met, the last t is returned as
        // is.
        for (int i = 0; i < 10; i++)
        {
            float f = IntegrateSegmentArcLength(segment, t) - s;

            if (Mathf.Abs(f) < 0.001f)
            {
                return t;
            }

            float df = InterpolateSegmentSpeed(segment, t);
            float newT = t - f / df;

            // Bounds check if something is wrong
            if (f > 0)
            {
                // t overshoots, so it becomes the upper bound; a Newton step landing at or below
                // the lower bound is replaced by the bracket midpoint, and the else branch mirrors
                // this.
                upperBound = t;
                t = (newT <= lowerBound) ? 0.5f * (upperBound + lowerBound) : newT;
            }
            else
            {
                lowerBound = t;
                t = (newT >= upperBound) ? 0.5f * (upperBound + lowerBound) : newT;
            }
        }

        return t;
    }

    private static IList<Vector3> CreateTangentsFromPoints(IList<Vector3> points, Vector3 startTangent, Vector3 endTangent)
    {
        // Builds Catmull–Rom tangents first, then replaces only the first and last with the given
        // ones.
        IList<Vector3> tangents = CreateTangentsFromPoints(points);
        tangents[0] = startTangent;
        tangents[tangents.Count - 1] = endTangent;
        return tangents;
    }

    /// <summary>
    /// Each interior tangent is half the vector between its neighbours; the ends use half the
    /// one-sided difference. Points (0,0,0), (2,0,0), (2,0,2) give tangents (1,0,0), (1,0,1),
    /// (0,0,1).
    /// </summary>
    private static IList<Vector3> CreateTangentsFromPoints(IList<Vector3> points)
    {
        int count = points.Count;
        if (count < 2)
        {
            return new List<Vector3>();
        }

        Vector3[] tangents = new Vector3[count];

        //Forward difference
        tangents[0] = 0.5f * (points[1] - points[0]);

        //Center difference
        for (int i = 1; i < count - 1; ++i)
        {
            tangents[i] = 0.5f * (points[i + 1] - points[i - 1]);
        }

        //Backward difference
        tangents[count - 1] = 0.5f * (points[count - 1] - points[count - 2]);

        return new List<Vector3>(tangents);
    }

    private static Matrix4x4 hermiteMatrix = CreateHermiteMatrix();
    private static Matrix4x4 derivativeHermiteMatrix = CreateDerivativeHermiteMatrix();

    /// <summary>
    ///  |  2 -2  1  1 |   | t^3 | 
    ///  | -3  3 -2 -1 | * | t^2 |
    ///C(t)=| 0  0  1  0 |   |  t  |
    ///  | 1  0  0  0 |   |  1  |
    /// </summary>
    private static Matrix4x4 CreateHermiteMatrix()
    {
        // Rows are coefficients of t³, t², t and 1; columns match the parameter rows start point,
        // end point, start tangent, end tangent. At t = 0 only row 3 applies, giving the start
        // point; at t = 1 the rows sum to weight 1 on the end point.
        Matrix4x4 hermiteMatrix = new Matrix4x4();

        hermiteMatrix[0, 0] = 2.0f;
        hermiteMatrix[0, 1] = -2.0f;
        hermiteMatrix[0, 2] = 1.0f;
        hermiteMatrix[0, 3] = 1.0f;

        hermiteMatrix[1, 0] = -3.0f;
        hermiteMatrix[1, 1] = 3.0f;
        hermiteMatrix[1, 2] = -2.0f;
        hermiteMatrix[1, 3] = -1.0f;

        hermiteMatrix[2, 0] = 0.0f;
        hermiteMatrix[2, 1] = 0.0f;
        hermiteMatrix[2, 2] = 1.0f;
        hermiteMatrix[2, 3] = 0.0f;

        hermiteMatrix[3, 0] = 1.0f;
        hermiteMatrix[3, 1] = 0.0f;
        hermiteMatrix[3, 2] = 0.0f;
        hermiteMatrix[3, 3] = 0.0f;

        return hermiteMatrix;
    }

    private static Matrix4x4 CreateDerivativeHermiteMatrix()
    {
        // Each row is a Hermite row times its power, moved down one degree: 3 × the t³ row, 2 ×
        // the t² row, then the t row; the top row is zero, matching T' = (0, t², t, 1).
        Matrix4x4 derivativeHermiteMatrix = new Matrix4x4();

        derivativeHermiteMatrix[0, 0] = 0.0f;
        derivativeHermiteMatrix[0, 1] = 0.0f;
        derivativeHermiteMatrix[0, 2] = 0.0f;
        derivativeHermiteMatrix[0, 3] = 0.0f;

        derivativeHermiteMatrix[1, 0] = 6.0f;
        derivativeHermiteMatrix[1, 1] = -6.0f;
        derivativeHermiteMatrix[1, 2] = 3.0f;
        derivativeHermiteMatrix[1, 3] = 3.0f;

        derivativeHermiteMatrix[2, 0] = -6.0f;
        derivativeHermiteMatrix[2, 1] = 6.0f;
        derivativeHermiteMatrix[2, 2] = -4.0f;
        derivativeHermiteMatrix[2, 3] = -2.0f;

        derivativeHermiteMatrix[3, 0] = 0.0f;
        derivativeHermiteMatrix[3, 1] = 0.0f;
        derivativeHermiteMatrix[3, 2] = 1.0f;
        derivativeHermiteMatrix[3, 3] = 0.0f;

        return derivativeHermiteMatrix;
    }

    private static Matrix4x4 CreateParameterMatrix(Vector3 startPoint, Vector3 startTangent, Vector3 endPoint, Vector3 endTangent)
    {
        // Rows hold start point, end point, start tangent and end tangent as x, y, z; the fourth
        // column of 1 is carried through the product but never read.
        Matrix4x4 p = new Matrix4x4();

        p[0, 0] = startPoint.x;
        p[0, 1] = startPoint.y;
        p[0, 2] = startPoint.z;
        p[0, 3] = 1;

        p[1, 0] = endPoint.x;
        p[1, 1] = endPoint.y;
        p[1, 2] = endPoint.z;
        p[1, 3] = 1;

        p[2, 0] = startTangent.x;
        p[2, 1] = startTangent.y;
        p[2, 2] = startTangent.z;
        p[2, 3] = 1;

        p[3, 0] = endTangent.x;
        p[3, 1] = endTangent.y;
        p[3, 2] = endTangent.z;
        p[3, 3] = 1;

        return p;
    }

    private Vector3 InterpolateSegmentPosition(int segment, float t)
    {
        return InterpolateSegmentPosition(points[segment], tangents[segment], points[segment + 1],
            tangents[segment + 1], t);
    }

    private static Vector3 InterpolateSegmentPosition(Vector3 startPoint, Vector3 startTangent, Vector3 endPoint,
        Vector3 endTangent, float t)
    {
        //C(t) = T * MH * P
        float squareT = t * t;
        float cubicT = squareT * t;
        Vector4 T = new Vector4(cubicT, squareT, t, 1);

        Matrix4x4 parameterMatrix = CreateParameterMatrix(startPoint, startTangent, endPoint, endTangent);

        //MH = Hermite matrix * parameter matrix --> is 4x3!
        Matrix4x4 MH = hermiteMatrix * parameterMatrix;

        // Each axis is the dot product of T with one column of MH, which is T · MH · P in matrix
        // form, using only the first three columns.
        Vector3 position = new Vector3
        (T[0] * MH[0, 0] + T[1] * MH[1, 0] + T[2] * MH[2, 0] + T[3] * MH[3, 0], // X axis
         T[0] * MH[0, 1] + T[1] * MH[1, 1] + T[2] * MH[2, 1] + T[3] * MH[3, 1], // Y axis
         T[0] * MH[0, 2] + T[1] * MH[1, 2] + T[2] * MH[2, 2] + T[3] * MH[3, 2]  // Z axis
         );

        return position;
    }

    private Vector3 InterpolateSegmentDerivative(int segment, float t)
    {
        return InterpolateSegmentDerivative(points[segment], tangents[segment], points[segment + 1],
            tangents[segment + 1], t);
    }

    private static Vector3 InterpolateSegmentDerivative(Vector3 startPoint, Vector3 startTangent, Vector3 endPoint,
        Vector3 endTangent, float t)
    {
        //C'(t) = T' * MH * P
        Vector4 T = new Vector4(0,
                                t * t,
                                t,
                                1);

        Matrix4x4 parameterMatrix = CreateParameterMatrix(startPoint, startTangent, endPoint, endTangent);
        //Hermite matrix * parameter matrix --> is 4x3!
        Matrix4x4 MH = derivativeHermiteMatrix * parameterMatrix;

        // T[0] is zero and skipped; the result is the derivative with respect to t, whose length
        // InterpolateSegmentSpeed uses as speed.
        Vector3 derivative = new Vector3
        (T[1] * MH[1, 0] + T[2] * MH[2, 0] + T[3] * MH[3, 0], // X axis
         T[1] * MH[1, 1] + T[2] * MH[2, 1] + T[3] * MH[3, 1], // Y axis
         T[1] * MH[1, 2] + T[2] * MH[2, 2] + T[3] * MH[3, 2]  // Z axis
         );

        return derivative;
    }

    private float InterpolateSegmentSpeed(int segment, float t)
    {
        Vector3 derivative = InterpolateSegmentDerivative(points[segment], tangents[segment], points[segment + 1],
            tangents[segment + 1], t);
        return derivative.magnitude;
    }

    // Numerical integration for arc length calculation
    private float IntegrateSegmentArcLength(int segment, float t)
    {
        // Trapezoid rule over [0, t] with n intervals: the endpoints are added at half weight and
        // the interior samples are summed.
        float arcLength = 0.5f * InterpolateSegmentSpeed(segment, 0);
        const int n = SEGMENT_SUBDIVISIONS;
        for (int i = 1; i < n; i++)
        {
            arcLength += InterpolateSegmentSpeed(segment, i * (t / n));
        }

        arcLength += 0.5f * InterpolateSegmentSpeed(segment, t);
        // The sum is multiplied by the interval width t / n. With a constant speed of 2 and t = 1:
        // 0.5·2 + 19·2 + 0.5·2 = 40, times 1/20 gives 2; at t = 0 the result is 0.
        return t * arcLength / n;
    }
}
