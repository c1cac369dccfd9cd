using UnityEngine;
/// <summary>
/// A simple datatype for a point in a grid
/// </summary>
public struct Point
{
    public int x;
    /// <summary>
    /// The second axis is named z, matching a grid laid on the ground plane.
    /// </summary>
    public int z;

    /// <summary>
    /// Creates a new point on the grid
    /// </summary>
    /// <param name="x"></param>
    /// <param name="z"></param>
    public Point(int x, int z)
    {
        this.x = x;
        this.z = z;
    }
}
