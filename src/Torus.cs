/*
 * Generates a torus mesh into this object's MeshFilter, once on Awake and, outside play mode,
 * every frame so that edits to the fields show immediately. Vertices form a grid of rings around
 * the main circle, each with points around the tube. A duplicated seam row and column let the UVs
 * run from 0 to 1. Normals point from each ring's centre to its vertices.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
public class Torus : MonoBehaviour {
  public float radius = 1;
  public float size = 0.3f;
  public int segments = 24;
  public int sidesPerSegment = 18;

  void Awake() {
    CreateTorus();
  }

  void Update() {
    // Force update every frame if not playing
    if (!Application.isPlaying) {
      CreateTorus();
    }
  }

  void CreateTorus()
  {
    var meshFilter = GetComponent<MeshFilter>();
    // An existing shared mesh is cleared and refilled rather than replaced.
    var mesh = meshFilter.sharedMesh;

    if (mesh == null)
    {
      mesh = new Mesh();
    }

    mesh.Clear();

    var vertices = new Vector3[(segments + 1) * (sidesPerSegment + 1)];
    const float twopi = Mathf.PI * 2.0f;

    for (var i = 0; i <= segments; i++)
    {
      var ii = i == segments ? 0 : i; // make sure that last ring joins up with first ring
      var angle = (ii / (float)segments) * twopi;
      var circlePoint = new Vector3(Mathf.Cos(angle) * radius, 0.0f, Mathf.Sin(angle) * radius);
      for (var j = 0; j <= sidesPerSegment; j++)
      {
        var jj = j == sidesPerSegment ? 0 : j; // make sure that last side joins up with first side
        var phi = (jj / (float)sidesPerSegment) * twopi;             
        // Rotating by -angle about Y turns the offset's X component outward along the radius at
        // this ring, so sin(phi) moves the point outward and cos(phi) moves it up.
        var sizedMat = Quaternion.AngleAxis(-angle * Mathf.Rad2Deg, Vector3.up) * new Vector3(Mathf.Sin(phi) * size, Mathf.Cos(phi) * size);
        vertices[j + i * (sidesPerSegment + 1)] = circlePoint + sizedMat;
      }
    }

    var normales = new Vector3[vertices.Length];
    for (var i = 0; i <= segments; i++)
    {
      var ii = i == segments ? 0 : i;
      var angle = (ii / (float) segments)* twopi;     
      var circlePoint = new Vector3( Mathf.Cos( angle )* radius, 0.0f, Mathf.Sin( angle )* radius);
      for (var j = 0; j <= sidesPerSegment; j++)
      {
        normales[j + i * (sidesPerSegment + 1)] = (vertices[j + i *(sidesPerSegment + 1)] - circlePoint).normalized;
      }
    }

    var uv = new Vector2[vertices.Length];
    for (var i = 0; i <= segments; i++)
    {
      for (var j = 0; j <= sidesPerSegment; j++)
      {
        uv[j + i * (sidesPerSegment + 1)] = new Vector2(i / (float)segments, j / (float)sidesPerSegment);
      }
    }

    var nofVertices = vertices.Length;
    // The index array is sized for two triangles per vertex, more than the loops fill. Example: 24
    // segments and 18 sides give 475 vertices and 2850 indices; 25 * 18 quads fill 2700, leaving
    // 150 zeros that form degenerate triangles at vertex 0.
    var nofTriangles = nofVertices * 2;
    var nofIndices = nofTriangles * 3;
    var indices = new int[nofIndices];
    var index = 0;
    for (var i = 0; i <= segments; i++)
    {
      for (var j = 0; j <= sidesPerSegment - 1; j++)
      {
        var start = j + i * (sidesPerSegment + 1);
        // For i == segments, end wraps to ring 0, which has the same positions as that ring, so
        // those quads have no area.
        var end = j + (i < segments ? (i + 1) * (sidesPerSegment + 1) : 0);
        if (index >= indices.Length - 6) continue;
        indices[index++] = start;
        indices[index++] = end;
        indices[index++] = end + 1;
        indices[index++] = start;
        indices[index++] = end + 1;
        indices[index++] = start + 1;
      }
    }

    mesh.vertices = vertices;
    mesh.normals = normales;
    mesh.uv = uv;
    mesh.triangles = indices;

    mesh.RecalculateBounds();
    mesh.Optimize();

    meshFilter.sharedMesh = mesh;
  }
}
