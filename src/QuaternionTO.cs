/*
 * Holds a Quaternion's four components in public fields; they are copied in by the constructor and
 * rebuilt unchanged by GetQuaternion.
 */
using UnityEngine;

public class QuaternionTO {
    public float x;
    public float y;
    public float z;
    public float w;

    public QuaternionTO() {
    }

    public QuaternionTO(Quaternion quaternion) {
        this.x = quaternion.x;
        this.y = quaternion.y;
        this.z = quaternion.z;
        this.w = quaternion.w;
    }

    public Quaternion GetQuaternion() {
        return new Quaternion(x, y, z, w);
    }
}
