using UnityEngine;

public class VRGUIObject : MonoBehaviour
{
    public Transform topLeft;
    public Transform topRight;
    public Transform bottomLeft;

    public Vector3 TopLeft { get { return topLeft.position; } }

    public Vector3 TopRight { get { return topRight.position; } }
    
    public Vector3 BottomLeft { get { return bottomLeft.position; } }

    /// <summary>
    /// Assumes the three corners form a rectangle, with the bottom-right corner inferred rather
    /// than stored.
    /// </summary>
    public Vector3 Center
    {
        get
        {
            // Add half of the width and height to the position of the top left corner
            return TopLeft + ((TopRight - TopLeft) * 0.5f) + ((BottomLeft - TopLeft) * 0.5f);
        }
    }

    /*
     * Takes a hit point in World coordinates
     * Returns a point in viewport screen coordinates
     * Last element in Vector3 is a boolean z value true=hit false=no hit
    */
    public Vector3 GetScreenCoordinates(Vector3 guiObjectHitPoint)
    {
        //Using V = hit IJ Vectors. These Vectors are in 3D always. We simplify the VX Vector to be a length. VP is the ProjectOnto(VX).magnitude
        Vector3 VH = guiObjectHitPoint - TopLeft;
        Vector3 VI = TopRight-TopLeft;
        Vector3 VJ = BottomLeft - TopLeft;

        // Projection length over edge length gives 0..1 along each edge; the magnitude discards
        // the sign, so points before the top-left edge mirror back inside.
        float xScreenCoordinate = Vector3.Project(VH, VI).magnitude / VI.magnitude;
        float yScreenCoordinate = Vector3.Project(VH, VJ).magnitude / VJ.magnitude;

        float xScreenCoordinateProcessed = xScreenCoordinate*Screen.width;
        // The y axis is flipped so the top edge maps to Screen.height, as screen coordinates start
        // at the bottom.
        float yScreenCoordinateProcessed = Screen.height - (yScreenCoordinate * Screen.height);

        Vector3 topLeftLocalSpace = transform.InverseTransformPoint(TopLeft);
        Vector3 topRightLocalSpace = transform.InverseTransformPoint(TopRight);
        Vector3 bottomLeftLocalSpace = transform.InverseTransformPoint(BottomLeft);
        Vector3 guiObjectHitPointLocalSpace = transform.InverseTransformPoint(guiObjectHitPoint);

        // A hit counts only within 0.05 local units of the panel's y=0 plane and between the
        // corners on x and z; the corners' local positions must match these comparisons.
        bool hitGUIObject =
            (guiObjectHitPointLocalSpace.y > -0.05f && guiObjectHitPointLocalSpace.y < 0.05f) &&
            (guiObjectHitPointLocalSpace.x >= topRightLocalSpace.x && guiObjectHitPointLocalSpace.x <= topLeftLocalSpace.x) &&
            (guiObjectHitPointLocalSpace.z >= topLeftLocalSpace.z && guiObjectHitPointLocalSpace.z <= bottomLeftLocalSpace.z);

        // z is 1 for a hit and -1 for a miss; x and y are filled in either way.
        return new Vector3(xScreenCoordinateProcessed, 
                           yScreenCoordinateProcessed, 
                           hitGUIObject ? 1f:-1f);
    }

    void Awake()
    {
        if (topLeft == null) {
            throw new System.NullReferenceException("topLeft");
        }

        if (topRight == null) {
            throw new System.NullReferenceException("topRight");
        }

        if (bottomLeft == null) {
            throw new System.NullReferenceException("bottomLeft");
        }
    }
}
