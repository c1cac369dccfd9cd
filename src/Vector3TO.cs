/*
 * Holds a Vector3's components in public fields; they are copied in and rebuilt by GetVector.
 */
using UnityEngine;

public class Vector3TO {
    public float x;
    public float y;
    public float z;

    public Vector3TO() {
    }

    public Vector3TO(Vector3 vector) {
        this.x = vector.x;
        this.y = vector.y;
        this.z = vector.z;
    }

    public Vector3 GetVector() {
        return new Vector3(x, y, z);
    }
}
