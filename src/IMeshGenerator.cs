using UnityEngine;

/// <summary>
/// Builds a mesh on request and keeps the last one built.
/// </summary>
public interface IMeshGenerator
{
    Mesh Mesh { get; }

    void GenerateMesh();
}
