/*
 * Feeds a spline, either one set through SetSpline or the one from SplineBehaviour, into a
 * SplineMeshGenerator and puts the result on the MeshFilter. With arrowAtEnd, it drops the last
 * point from the mesh and places a TriangleRenderer at the new end, turned along the final
 * segment.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Generate a planar mesh that follows a SplineBehaviour path.
/// Attach this object to the SplineBehaviour object.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class SplineRenderer : MonoBehaviour
{
    public SplineBehaviour SplineBehaviour;
    public TriangleRenderer triangleRenderer;
    public bool arrowAtEnd = false;

    public float Width = 1f;
    public int Segments = 15;

    private SplineMeshGenerator splineMeshGenerator;
    private Spline overrideSpline;

    private float previousWidth;
    private int previousSegments;
    private bool previousArrowAtEnd;

    private void Awake()
    {
        splineMeshGenerator = new SplineMeshGenerator();
    }

    private void Update()
    {
        // Rebuilds only when Width, Segments or arrowAtEnd differ from the last build. The stored
        // values start at 0 and false, so a nonzero Width triggers the first build; changing the
        // spline itself needs an explicit UpdateMesh call.
        if (previousWidth != Width || previousSegments != Segments || previousArrowAtEnd != arrowAtEnd)
        {
            UpdateMesh();
        }
    }

    public void SetSpline(Spline spline)
    {
        overrideSpline = spline;
    }

    public void UpdateMesh()
    {
        if (overrideSpline == null && SplineBehaviour == null)
        {
            return;
        }

        // An override spline takes precedence over SplineBehaviour.
        Spline spline = (overrideSpline != null)
                ? overrideSpline
                : (this.SplineBehaviour != null)
                ? this.SplineBehaviour.Spline
                : null;

        List<Vector3> nodes = new List<Vector3>(spline.Points);
        if (arrowAtEnd)
        {
            // This needs at least two points; the arrow goes at the point that becomes the last
            // point of the shortened curve.
            Vector3 arrowSpawnPosition = nodes[nodes.Count - 2];
            nodes.RemoveAt(nodes.Count - 1);

            splineMeshGenerator.Spline = new Spline(nodes);
            triangleRenderer.UpdateMesh();

            // This reads the generator's Segments from the previous build, or 15 before any build,
            // because Segments is only assigned further down.
            Vector3 lookingDirection = splineMeshGenerator.DirectionOfLastVertex();
            Vector3 euler = Quaternion.LookRotation(lookingDirection).eulerAngles;
            // Keeps only the yaw, so the arrow lies flat.
            euler.x = euler.z = 0;
            triangleRenderer.transform.localPosition = arrowSpawnPosition;
            triangleRenderer.transform.localRotation = Quaternion.Euler(euler);
        }
        else
        {
            splineMeshGenerator.Spline = spline;
        }

        if (triangleRenderer != null)
        {
            triangleRenderer.gameObject.SetActive(arrowAtEnd);
        }
        splineMeshGenerator.Width = Width;
        splineMeshGenerator.Segments = Segments;
        splineMeshGenerator.GenerateMesh();
        GetComponent<MeshFilter>().mesh = splineMeshGenerator.Mesh;

        previousWidth = Width;
        previousSegments = Segments;
        previousArrowAtEnd = arrowAtEnd;
    }

    private void OnDrawGizmos()
    {
        if (overrideSpline == null)
        {
            return;
        }

        IList<Vector3> nodes = overrideSpline.Points;

        for (int i = 0; i < nodes.Count; i++)
        {
            Gizmos.DrawSphere(nodes[i], 0.2f);
        }
    }
}
