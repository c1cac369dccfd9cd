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

        // Measured from minAngle the way the range turns, 0 to 360, so spans of 180 or more work.
        // Example: min 0, max 360 and angle 90 give 0.25.
        var fromMin = Mathf.Repeat(angle - minAngle, 360.0f);
        var span = maxAngle - minAngle;

        // Outside the range the value holds at the nearer end, the short way round. Example: min
        // 10, max 90 and angle 350 give 0.
        if (fromMin > span) {
            bool nearerMin = 360.0f - fromMin < fromMin - span;
            return nearerMin == inverse ? 1 : 0;
        }

        var angleFraction = fromMin / span;

        return inverse ? 1.0f - angleFraction : angleFraction;
    }
}
