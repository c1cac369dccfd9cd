/*
 * Keeps a MeshFilter showing a TriangleMeshGenerator triangle sized by length and width,
 * rebuilding when either value differs from the last build.
 */
using UnityEngine;

/// <summary>
/// Uses a triangle mesh generator to render an arrow head.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class TriangleRenderer : MonoBehaviour
{
    public float length;
    public float width;

    float previousLength;
    float previousWidth;
    TriangleMeshGenerator triangleMeshGenerator;

    void Awake()
    {
        triangleMeshGenerator = new TriangleMeshGenerator();
    }

    public void Update()
    {
        // The previous values start at 0, so nonzero sizes build on the first Update; UpdateMesh
        // can also be called directly, as SplineRenderer does.
        if (previousLength != length || previousWidth != width)
        {
            UpdateMesh();
        }
    }

    public void UpdateMesh()
    {
        triangleMeshGenerator.Width = width;
        triangleMeshGenerator.Length = length;
        triangleMeshGenerator.GenerateMesh();
        GetComponent<MeshFilter>().mesh = triangleMeshGenerator.Mesh;

        previousLength = length;
        previousWidth = width;
    }
}
