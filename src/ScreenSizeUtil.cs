/*
 * Measures how large a BoxCollider appears through a camera. GetCorners gives its eight
 * world-space corners, GetViewportCorners projects them into viewport space, and GetScreenSize
 * reduces them to one size and an on-screen flag.
 */
using System;
using UnityEngine;

public static class ScreenSizeUtil
{
    /// <summary>
    /// Needs a non-empty array, since element 0 seeds the bounds. A point counts as off-screen when
    /// it is behind the camera (z &lt; 0) or outside 0 to 1 in x or y. screenSize is the diagonal
    /// of the 2D bounding rectangle and is set even when false is returned: x 0.2 to 0.5 and y 0.1
    /// to 0.5 give sides 0.3 and 0.4 and size 0.5.
    /// </summary>
    public static bool GetScreenSize(Vector3[] viewportCorners, out float screenSize)
    {
        int numPointsOutsideScreen = 0;
        Vector3 minViewport = viewportCorners[0];
        Vector3 maxViewport = viewportCorners[0];
        foreach (Vector3 viewportPoint in viewportCorners) {
            if (viewportPoint.z < 0 || viewportPoint.x < 0 || viewportPoint.x > 1 || viewportPoint.y < 0 || viewportPoint.y > 1) {
                ++numPointsOutsideScreen;
            }

            minViewport = Vector3.Min(minViewport, viewportPoint);
            maxViewport = Vector3.Max(maxViewport, viewportPoint);
        }

        Rect viewport = Rect.MinMaxRect(minViewport.x, minViewport.y, maxViewport.x, maxViewport.y);
        screenSize = viewport.size.magnitude;

        return (numPointsOutsideScreen == 0);
    }

    public static Vector3[] GetCorners(BoxCollider collider)
    {
        if (collider == null) {
            throw new System.ArgumentNullException("collider");
        }

        Vector3 center = collider.center;
        Vector3 size = collider.size;
        Vector3[] corners = new Vector3[8];
        // Bits 0, 1 and 2 of i pick the sign for x, y and z; i = 5 (binary 101) gives (-, +, -),
        // so the eight values of i cover every corner once.
        for (int i = 0; i < 8; ++i) {
            Vector3 signedSize = size;
            signedSize.Scale(new Vector3((i & (1 << 0)) == 0 ? 1 : -1,
                                         (i & (1 << 1)) == 0 ? 1 : -1,
                                         (i & (1 << 2)) == 0 ? 1 : -1));

            // Half the signed size offsets the local center to a corner; TransformPoint then
            // applies the collider transform's position, rotation and scale.
            Vector3 localCorner = center + signedSize * 0.5f;
            corners[i] = collider.transform.TransformPoint(localCorner);
        }

        return corners;
    }

    public static Vector3 GetCenter(BoxCollider boxCollider)
    {
        return boxCollider.transform.TransformPoint(boxCollider.center);
    }

    public static Vector3[] GetViewportCorners(Vector3[] globalCorners, Camera camera)
    {
        if (globalCorners == null) {
            throw new System.ArgumentNullException("globalCorners");
        }

        if (camera == null) {
            throw new System.ArgumentNullException("camera");
        }

        Vector3[] corners = new Vector3[globalCorners.Length];

        for (int i = 0; i < globalCorners.Length; ++i) {
            // WorldToViewportPoint gives x and y in 0 to 1 across the visible view and z as the
            // distance in front of the camera, which GetScreenSize uses for its behind-camera
            // test.
            corners[i] = camera.WorldToViewportPoint(globalCorners[i]);
        }

        return corners;
    }

    /// <summary>
    /// Throws on a null or empty array; the minimum is taken per component, so the result need not
    /// equal any single input vector.
    /// </summary>
    public static Vector3 GetMinVectorValue(Vector3[] vectorList)
    {
        if (vectorList == null) {
            throw new System.ArgumentNullException("vectorList");
        }

        if (vectorList.Length <= 0) {
            throw new System.ArgumentOutOfRangeException("vectorList");
        }

        Vector3 minVector = vectorList[0];
        foreach (Vector3 vector in vectorList) {
            minVector = Vector3.Min(minVector, vector);
        }

        return minVector;
    }

    public static Vector3 GetMaxVectorValue(Vector3[] vectorList)
    {
        if (vectorList == null) {
            throw new System.ArgumentNullException("vectorList");
        }

        if (vectorList.Length <= 0) {
            throw new System.ArgumentOutOfRangeException("vectorList");
        }

        Vector3 maxVector = vectorList[0];
        foreach (Vector3 vector in vectorList) {
            maxVector = Vector3.Max(maxVector, vector);
        }

        return maxVector;
    }
}
