/* This class is for quick debugging with dashed lines (useful for debugging object trajectories for example)
 * To use it, you should add a function called OnDrawGizmos() to your MonoBehaviour you want to debug
 * with it. From there, you can use GizmoUtils.DrawDashedLine(), which has the following parameters:
 * 
 * - Vector3 startPoint: The line origin in world coordinates
 * - Vector3 direction: The normalized direction of the line
 * - float length: The amount of units the line should span
 * - int segments; The amount of short lines to split the whole line up into */

using UnityEngine;

public static class GizmoUtils {
    // Used to debug lines
    public static void DrawDashedLine(Vector3 startPoint, Vector3 Direction, float length, int segments) {
        // Each requested segment becomes 10 pieces, of which only every other one is drawn. The
        // loop steps i by 3 (i += 2 and then i++), so only a third of the pieces are drawn, at a
        // spacing of three piece lengths.
        int numGizmoSegments = segments * 10;
        float gizmoSegmentLength = (length / (float)numGizmoSegments);
        for (int i = 0; i < numGizmoSegments; i += 2, i++) {
            Gizmos.DrawLine(startPoint + Direction * (i * gizmoSegmentLength), startPoint + Direction * ((i + 1) * gizmoSegmentLength));
        }
    }

    // Used to visualize camera variables (has to be called once for a camera)
    public static void DrawFrustum(Vector3 position, Quaternion rotation, float fov, float far, float aspectRatio) {
        Vector3 forward = (rotation * Vector3.forward);
        Vector3 right = (rotation * Vector3.right);
        Vector3 up = (rotation * Vector3.up);

        // fov is in degrees, for the full vertical angle. height and width are half-extents of the
        // far plane.
        float halfFov = fov * 0.5f;
        float tangent = Mathf.Tan((halfFov * Mathf.Deg2Rad));
        float height = tangent * far;
        // Width is the height divided by aspectRatio, so aspectRatio here is height over width.
        float width = height / aspectRatio;

        Vector3 farCenter = position + (forward * far);
        Vector3 vertex0 = farCenter - (right * width) + (up * height);
        Vector3 vertex1 = farCenter + (right * width) + (up * height);
        Vector3 vertex2 = farCenter - (right * width) - (up * height);
        Vector3 vertex3 = farCenter + (right * width) - (up * height);

        // Draws the far rectangle, then the four edges from the eye to its corners. No near plane
        // is drawn.
        Gizmos.DrawLine(vertex0, vertex1);
        Gizmos.DrawLine(vertex0, vertex2);
        Gizmos.DrawLine(vertex1, vertex3);
        Gizmos.DrawLine(vertex2, vertex3);

        Gizmos.DrawLine(position, vertex0);
        Gizmos.DrawLine(position, vertex1);
        Gizmos.DrawLine(position, vertex2);
        Gizmos.DrawLine(position, vertex3);
    }
}
