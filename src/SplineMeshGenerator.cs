/*
 * Turns an ISpline into a flat ribbon mesh. The curve is sampled at Segments + 1 evenly spaced
 * fractions, each sample gets a left and a right vertex offset by half Width, and consecutive
 * pairs are joined into two triangles. Spline must be assigned before GenerateMesh, which replaces
 * Mesh with a new object on each call.
 */
using System;
using UnityEngine;

public class SplineMeshGenerator : IMeshGenerator
{
    private Mesh generatedMesh;

    public SplineMeshGenerator()
    {
        Width = 1.0f;
        Segments = 15;
    }

    public float Width { get; set; }

    public int Segments { get; set; }

    public ISpline Spline { get; set; }

    public Mesh Mesh
    {
        get { return generatedMesh; }
    }

    /// <summary>
    /// Direction of the last chord, from fraction (Segments - 1) / Segments to 1; with 15 segments
    /// that runs from about 0.933 to 1.
    /// </summary>
    public Vector3 DirectionOfLastVertex()
    {
        const float t = 1f;
        float previousT = (1.0f / Segments) * (Segments - 1);

        Vector3 v = Spline.InterpolatePosition(t);
        Vector3 vPrevious = Spline.InterpolatePosition(previousT);

        return (v - vPrevious).normalized;
    }

    public void GenerateMesh()
    {
        if (Spline == null)
        {
            throw new ArgumentNullException("Assign a spline before calling generate mesh");
        }

        //verts
        Vector3[] vertices = new Vector3[(Segments + 1) * 2];

        //normals
        Vector3[] normals = new Vector3[vertices.Length];

        //UVs
        Vector2[] uvs = new Vector2[vertices.Length];

        //tris
        int[] tris = new int[(vertices.Length / 2 - 1) * 6];
        {
            // Even vertex indices lie on the +binormal side and odd ones on the -binormal side, so
            // ring k holds vertices 2k and 2k + 1; each segment writes two triangles, giving
            // Segments × 6 indices.
            Vector3 direction, position, nextPosition;
            float t, nextT;
            for (int i = 0; i < Segments; i++)
            {
                t = (1.0f / Segments) * i;
                nextT = (1.0f / Segments) * (i + 1);

                position = Spline.InterpolatePosition(t);
                nextPosition = Spline.InterpolatePosition(nextT);
                // The direction is the chord between samples, not the curve tangent. Its cross
                // product with up has length equal to the sine of the angle to up, so the ribbon
                // is full width only where the chord is level.
                direction = (nextPosition - position).normalized;

                //left and right dir's from direction
                Vector3 binormal = Vector3.Cross(direction, Vector3.up);

                // The first segment writes both of its rings; later segments reuse the previous
                // ring and add only the ring at nextT.
                if (i == 0)
                { //special case first run
                    vertices[0] = position + (binormal * Width * 0.5f);
                    vertices[1] = nextPosition + (binormal * Width * 0.5f);
                    vertices[2] = position - (binormal * Width * 0.5f);
                    vertices[3] = nextPosition - (binormal * Width * 0.5f);

                    //uvs
                    uvs[0] = new Vector2(1, 1);
                    uvs[1] = new Vector2(1, 0);
                    uvs[2] = new Vector2(0, 1);
                    uvs[3] = new Vector2(0, 0);

                    //first tri
                    tris[0] = 0;
                    tris[1] = 1;
                    tris[2] = 2;
                    tris[3] = 2;
                    tris[4] = 1;
                    tris[5] = 3;
                }
                else
                { //normal geometry setup
                    int p = (i);
                    vertices[(p + 1) * 2] = nextPosition + (binormal * Width * 0.5f);
                    vertices[(p + 1) * 2 + 1] = nextPosition - (binormal * Width * 0.5f);

                    //uvs
                    uvs[(p + 1) * 2] = ((p) % 2 == 0) ? new Vector2(1, 0) : new Vector2(1, 1);
                    // V alternates between 1 and 0 ring by ring, so the texture runs once along
                    // each segment and reverses on the next; U is 1 on the + side and 0 on the -
                    // side.
                    uvs[(p + 1) * 2 + 1] = ((p) % 2 == 0) ? new Vector2(0, 0) : new Vector2(0, 1);

                    tris[p * 6] = (p == 1) ? 1 : (p * 2);
                    tris[p * 6 + 1] = (p + 1) * 2;
                    tris[p * 6 + 2] = (p + 1) * 2 - 1;
                    tris[p * 6 + 3] = (p + 1) * 2 - 1;
                    tris[p * 6 + 4] = (p + 1) * 2;
                    tris[p * 6 + 5] = (p + 1) * 2 + 1;

                }
            }
        }

        for (int i = 0; i < normals.Length; i++)
        {
            // All normals point up, treating the ribbon as lying flat.
            normals[i] = Vector3.up;
        }


        generatedMesh = new Mesh();
        generatedMesh.name = "Generated Spline Mesh";
        generatedMesh.vertices = vertices;
        generatedMesh.triangles = tris;
        generatedMesh.normals = normals;
        generatedMesh.uv = uvs;
    }
}
