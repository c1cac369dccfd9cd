/*
 * Builds a Spline from the world positions of this object's children, in child order. It rebuilds
 * when this object's position, rotation or lossy scale changes between frames; moving only a child
 * does not trigger a rebuild here. It also draws the curve as gizmos, either always or only when
 * selected.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A component that creates and provides access to a Spline.
/// Create child objects to create the spline.
/// Spline tangents are calculated by default
/// Choose EndTangentsFromRotation to change end tangents with the objects rotation
/// </summary>
public class SplineBehaviour : ISplineBehaviour
{
    public bool AlwaysDrawGizmos = false;
    public bool EndTangentsFromRotation = false;

    /// <summary>
    /// Public readonly property for the generated spline curve.
    /// </summary>
    public Spline Spline
    {
        get
        {
            return spline;
        }
    }

    private Spline spline = null;
    private Vector3 position;
    private Quaternion rotation;
    private Vector3 scale;

    private void Awake()
    {
        position = transform.position;
        rotation = transform.rotation;
        scale = transform.lossyScale;
        spline = CreateSplineFromChildren();
    }

    public override ISpline ISpline
    {
        get
        {
            // Builds the spline lazily if it has not been built yet, such as before Awake; the
            // Spline property has no such fallback.
            return (spline == null) ? spline = CreateSplineFromChildren() : spline;
        }
    }

    private Spline CreateSplineFromChildren()
    {
        List<Vector3> points = new List<Vector3>();

        for (int i = 0; i < transform.childCount; i++)
        {
            points.Add(transform.GetChild(i).position);
        }

        // Uses the first and last child's forward vectors, which are unit length, as end tangents;
        // with fewer than two children the plain constructor is used.
        if (EndTangentsFromRotation && points.Count >= 2)
        {
            return new Spline(points, transform.GetChild(0).forward, transform.GetChild(transform.childCount - 1).forward);
        }

        return new Spline(points);
    }

    private static Vector3 PositionFromTransform(Transform transform)
    {
        return transform.position;
    }

    private void Update()
    {
        // The cache is refreshed right after the rebuild, so an unchanged transform does not
        // rebuild again on the next frame.
        if (transform.position != position || transform.rotation != rotation || transform.lossyScale != scale)
        {
            OnChanged();
            position = transform.position;
            rotation = transform.rotation;
            scale = transform.lossyScale;
        }
    }

    private void OnChanged()
    {
        spline = CreateSplineFromChildren();
    }

    private void OnDrawGizmos()
    {
        if (AlwaysDrawGizmos)
        {
            DrawSpline();
        }
    }

    private void OnDrawGizmosSelected()
    {
        if (!AlwaysDrawGizmos)
        {
            DrawSpline();
        }
    }

    private void DrawSpline()
    {
        const int segments = 15;

        if (transform.childCount < 2)
        {
            return;
        }

        // Draws 15 lines per child over the whole curve, so 4 children give 60 lines; each draw
        // builds a fresh spline, independent of the cached one.
        int totalSegments = transform.childCount * segments;

        Spline spline = CreateSplineFromChildren();
        Vector3 start = spline.Points[0];

        for (int i = 1; i <= totalSegments; i++)
        {
            float fraction = (float)(i) / (float)(totalSegments);
            Vector3 end = spline.InterpolatePosition(fraction);

            Gizmos.color = new Color(255, 0, 0, 1);
            Gizmos.DrawLine(start, end);
            start = end;
        }

        for (int i = 0; i < spline.Points.Count; i++)
        {
            // The first point is drawn green to mark the start of the curve.
            Gizmos.color = (i == 0) ? new Color(0, 255, 0, 1) : new Color(255, 0, 0, 1);
            Gizmos.DrawSphere(spline.Points[i], 0.1f);
        }
    }
}
