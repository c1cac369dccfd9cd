/*
 * Builds a single flat triangle in the XZ plane, with its base centred on the origin along X and
 * its tip along +Z, every normal pointing up; each call replaces Mesh.
 */
using UnityEngine;

public class TriangleMeshGenerator : IMeshGenerator
{
    private Mesh generatedMesh;

    public TriangleMeshGenerator()
    {
        Width = 1.0f;
        Length = 1.0f;
    }

    public float Width { get; set; }

    public float Length { get; set; }

    public Mesh Mesh
    {
        get { return generatedMesh; }
    }

    public void GenerateMesh()
    {
        Vector3[] vertices = new Vector3[3];
        Vector3[] normals = new Vector3[vertices.Length];
        int[] tris = new int[vertices.Length];

        // With Width 1 and Length 1, the corners are (-0.5, 0, 0), (0, 0, 1) and (0.5, 0, 0).
        vertices[0] = Vector3.left * Width * 0.5f;
        vertices[1] = Vector3.forward * Length;
        vertices[2] = Vector3.right * Width * 0.5f;

        tris[0] = 0;
        tris[1] = 1;
        tris[2] = 2;

        for (int i = 0; i < normals.Length; i++)
        {
            normals[i] = Vector3.up;
        }


        generatedMesh = new Mesh();
        generatedMesh.name = "Generated Triangle Mesh";
        generatedMesh.vertices = vertices;
        generatedMesh.triangles = tris;
        generatedMesh.normals = normals;
    }
}
