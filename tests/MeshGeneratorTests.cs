/*
 * Builds splines from child node objects, adds a SplineRenderer with two segments and reads back
 * the generated vertices after one host step. One test also hands the renderer a TriangleRenderer
 * and checks where the arrow is placed and the triangle it builds; the other checks that the
 * ribbon alone still comes out.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>§19 mesh generators: a SplineRenderer lays a ribbon mesh along its spline and a TriangleRenderer arrowhead at its end.</summary>
public class MeshGeneratorTests : TestScene
{
    [Fact]
    public void SplineRendererBuildsARibbonOnTheSplineWithAnArrowAtTheEnd()
    {
        SplineRenderer path = null;
        TriangleRenderer arrow = null;
        Host.Build(() =>
        {
            SplineBehaviour spline = Place<SplineBehaviour>("Path");
            foreach (float z in new[] { 0f, 10f, 12f })
            {
                Transform node = new GameObject("Node").transform;
                node.parent = spline.transform;
                node.position = new Vector3(0f, 0f, z);
            }
            arrow = Place<TriangleRenderer>("Arrow", t => { t.width = 2f; t.length = 1f; });
            path = spline.gameObject.AddComponent<SplineRenderer>();
            path.SplineBehaviour = spline;
            path.triangleRenderer = arrow;
            path.arrowAtEnd = true;
            path.Segments = 2;
        });
        Host.Step();

        Vector3[] ribbon = path.GetComponent<MeshFilter>().mesh.vertices;
        // Two segments give three cross-sections of two vertices each, so six vertices, each half
        // a unit from the spline on x.
        Assert.Equal(6, ribbon.Length);
        Assert.All(ribbon, v => Assert.Equal(0.5f, Mathf.Abs(v.x), 3));
        float[] along = ribbon.Select(v => v.z).OrderBy(z => z).ToArray();
        // Sorted by z, the ribbon runs from the first node at 0 to the second at 10, not on to the
        // node at 12; the middle pair is only checked to lie between 4 and 6.
        Assert.Equal(new[] { 0f, 0f, 10f, 10f }, new[] { along[0], along[1], along[4], along[5] });
        Assert.InRange(along[2], 4f, 6f);
        Assert.Equal(new Vector3(0f, 0f, 10f), arrow.transform.localPosition);
        // The arrow sits at the ribbon's end, and its triangle spans the width of 2 across x and
        // the length of 1 forward.
        Assert.Equal(new[] { new Vector3(-1f, 0f, 0f), new Vector3(0f, 0f, 1f), new Vector3(1f, 0f, 0f) }, arrow.GetComponent<MeshFilter>().mesh.vertices);
        Assert.Empty(errors);
    }

    [Fact]
    public void SplineRendererWithoutAnArrowBuildsItsRibbon()
    {
        SplineRenderer path = null;
        Host.Build(() =>
        {
            SplineBehaviour spline = Place<SplineBehaviour>("Path");
            foreach (float z in new[] { 0f, 10f })
            {
                Transform node = new GameObject("Node").transform;
                node.parent = spline.transform;
                node.position = new Vector3(0f, 0f, z);
            }
            path = spline.gameObject.AddComponent<SplineRenderer>();
            path.SplineBehaviour = spline;
            path.Segments = 2;
        });
        Host.Step();

        // Without an arrow the vertex count is the same six.
        Assert.Equal(6, path.GetComponent<MeshFilter>().mesh.vertices.Length);
        Assert.Empty(errors);
    }
}
