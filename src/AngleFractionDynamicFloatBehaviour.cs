using System;
using UnityEngine;

public class AngleFractionDynamicFloatBehaviour : DynamicFloatBehaviour {
    public enum EAxis {
        X = 0,
        Y,
        Z,
    }

    public DynamicTransformBehaviour angleTransform;
    public EAxis axis;
    public float minAngle = 0.0f;
    public float maxAngle = 360.0f;
    public bool inverse = false;

    public override float Value {
        get {
            // Uses the implicit conversion, which reads angleTransform.Value.
            var t = (Transform)angleTransform;

            if (t != null) {
                switch (axis) {
                    case EAxis.X:
                        return GetAngleFraction(t.eulerAngles.x, minAngle, maxAngle);

                    case EAxis.Y:
                        return GetAngleFraction(t.eulerAngles.y, minAngle, maxAngle);

                    case EAxis.Z:
                        return GetAngleFraction(t.eulerAngles.z, minAngle, maxAngle);

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return 0.0f;
        }
    }

    void Start() {
        if (angleTransform == null) {
            throw new ArgumentNullException("angleTransform");
        }

        // The range has to increase. This check runs only in Start, so later edits in the
        // Inspector are not checked again.
        if(maxAngle <= minAngle) {
            throw new ArgumentOutOfRangeException();
        }
    }

    private float GetAngleFraction(float angle, float minAngle, float maxAngle) {
        if (minAngle == maxAngle) {
            return 0.5f;
        }

        // DeltaAngle wraps into the range from -180 to 180, so angles are compared the short way
        // round. Example: min 350 and angle 10 give +20.
        if(Mathf.DeltaAngle(minAngle, angle) <= 0) {
            return inverse ? 1 : 0;
        }

        if(Mathf.DeltaAngle(angle, maxAngle) <= 0) {
            return inverse ? 0 : 1;
        }

        // Example: min 0, max 90 and angle 45 give 45 / 90 = 0.5. A span of 180 or more wraps, so
        // the default of 0 to 360 gives a divisor of 0.
        var angleFraction = Mathf.DeltaAngle(minAngle, angle) / Mathf.DeltaAngle(minAngle, maxAngle);

        return inverse ? 1.0f - angleFraction : angleFraction;
    }
}
