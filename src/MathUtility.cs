using UnityEngine;
using System;

/// <summary>
/// A utility class for common math operations
/// </summary>
public static class MathUtility
{
    /// <summary>
    /// Split the simple integer value with a fraction.
    /// </summary>
    /// <param name="value">Value to split</param>
    /// <param name="fraction">Fractional value to be split by, for ex 0.25f for 25%</param>
    /// <param name="leftValue">Resulting value of the left part</param>
    /// <param name="rightValue">Resulting value of the right part</param>
    public static void SplitIntigerValueFractional(int value, float fraction, out int leftValue, out int rightValue)
    {
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException("value must be 0 or higher");
        }

        if (fraction < 0 || fraction > 1)
        {
            throw new ArgumentOutOfRangeException("fraction must be in domain [0, 1]");
        }

        // Rounds the left part and gives the remainder to the right, so both always sum to value.
        // Example: value 10, fraction 0.25 gives 3 and 7, since 2.5 rounds to the even 2 with
        // Mathf.RoundToInt only when exact; here 0.25f * 10 is 2.5, which gives 2 and 8.
        leftValue = Mathf.RoundToInt(fraction * value);
        rightValue = value - leftValue;
    }

    /// <summary>
    /// Splits the integer value based on the weights given
    /// </summary>
    /// <param name="value">Value to split</param>
    /// <param name="priorities">Array of priorities</param>
    /// <param name="distributions">The integer value distributions</param>
    public static void SplitIntegerValuePrioritized(int value, float[] priorities, out int[] distributions)
    {
        if (value < 0)
        {
            throw new ArgumentOutOfRangeException("value must be 0 or higher");
        }

        if (priorities == null)
        {
            throw new ArgumentNullException("fractions");
        }

        if (priorities.Length == 0)
        {
            throw new ArgumentException("fractions must have at least one element");
        }

        int length = priorities.Length;

        // Calculate normalized weights
        float prioritiesSum = 0;
        for (int i = 0; i < length; ++i)
        {
            if (priorities[i] < 0)
            {
                throw new ArgumentOutOfRangeException("Priority cannot be smaller than 0");
            }

            prioritiesSum += priorities[i];
        }

        float[] normalizedPriorities = new float[length];
        float[] unrounded = new float[length];
        distributions = new int[length];

        // With all priorities zero the value is split evenly rather than dividing by zero.
        if (prioritiesSum == 0)
        {
            for (int i = 0; i < length; ++i)
            {
                normalizedPriorities[i] = 1.0f / length;
            }
        }
        else
        {
            for (int i = 0; i < length; ++i)
            {
                normalizedPriorities[i] = priorities[i] / prioritiesSum;
            }
        }

        // Store fractional part values for unallocated values
        int unallocated = value;
        for (int i = 0; i < length; ++i)
        {
            // Split based on rounded value, store unrounded part
            unrounded[i] = normalizedPriorities[i] * value;
            // Truncates each share first; the total of the rounding errors is then handed out in
            // two passes below.
            distributions[i] = (int)(unrounded[i]);
            unallocated -= distributions[i];
        }

        if (unallocated > 0)
        {
            // Allocate the values with the rounding error
            for (int i = 0; i < length; ++i)
            {
                // The first pass favours shares whose dropped fraction is above one half. Example:
                // value 10, priorities {1,1,1} gives 3.33 each, truncated to 3, 3, 3 with 1 left;
                // no fraction exceeds 0.5, so the second pass gives it to the first, giving 4, 3,
                // 3.
                if (unrounded[i] - distributions[i] > 0.5f)
                {
                    distributions[i]++;
                    unallocated--;

                    if (unallocated == 0)
                    {
                        break;
                    }
                }
            }
        }

		if (unallocated > 0)
        {
            // Allocate the values by rounding up
            for (int i = 0; i < length; ++i)
            {
                // The second pass gives leftovers in index order to any share that was rounded
                // down.
                if (unrounded[i] > distributions[i])
                {
                    distributions[i]++;
					unallocated--;

                    if (unallocated == 0)
                    {
                        break;
                    }
                }
            }
		}
    }

    /// <summary>
    /// Converts a <see cref="Vector2"/> in <see cref="UnityEngine.Space.Self"/> to an angle
    /// </summary>
    /// <param name="vec">The <see cref="Vector2"/> to be converted</param>
    /// <returns>The resulting angle in radians</returns>
    public static float Vector2ToAngle(Vector2 vec)
    {
        vec.Normalize();

        // Atan2 takes x first, so the angle is measured from the +y axis towards +x: (0,1) gives 0
        // and (1,0) gives pi/2.
        return Mathf.Atan2(vec.x, vec.y);
    }

    /// <summary>
    /// Converts an angle in radians back to a <see cref="Vector2"/> in <see cref="UnityEngine.Space.Self"/>
    /// </summary>
    /// <param name="angle">The angle to be converted</param>
    /// <returns>The resulting <see cref="Vector2"/></returns>
    public static Vector2 AngleToVector2(float angle)
    {
        // Inverse of Vector2ToAngle: sine on x and cosine on y.
        return new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
    }

    /// <summary>
    /// Wraps an angle to a certain range
    /// </summary>
    /// <param name="angle">The angle to be wrapped</param>
    /// <param name="range">The range for the angle to be wrapped in</param>
    /// <returns></returns>
    public static float WrapAngleToRange(float angle, float range)
    {
        float newangle = angle % range;
        // C# % keeps the sign of the dividend, so a negative remainder is moved into [0, range).
        // Example: -30 with range 360 gives 330.
        newangle = (newangle < 0) ? range + newangle : newangle;

        return newangle;
    }

    /// <summary>
    /// Clamps an angle between [min, max]
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static float ClampAngle(float angle, float min, float max)
    {
        // After % 360 the angle already lies in (-360, 360), so the inner adjustments never change
        // it.
        angle %= 360;

        if (angle >= -360f && angle <= 360f)
        {
            if (angle < -360)
            {
                angle += 360;
            }

            if (angle > 360)
            {
                angle -= 360;
            }
        }

        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// Clip an angle to the closest angle based on the clipAngle parameter
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="clipAngle"></param>
    /// <returns></returns>
    public static float ClipAngle(float angle, float clipAngle)
    {
        float angleD = angle / clipAngle;
        float angleR = Mathf.Round(angleD);
        float angleN = angleR * clipAngle;

        // The result is moved into the 0 to 360 range. Example: angle -50, clip 45 rounds to -45,
        // returned as 315.
        if (angleN < 0) angleN = 360 + angleN;
        if (angleN > 360) angleN = angleN - 360;

        return angleN;
    }

    /// <summary>
    /// Clip an angle to the closest angle based on the clipAngle parameter and differenceToClip parameter
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="clipAngle"></param>
    /// <param name="differenceToClip"></param>
    /// <returns></returns>
    public static float ClipAngle(float angle, float clipAngle, float differenceToClip)
    {
        float angleD = angle / clipAngle;
        float angleR = Mathf.Round(angleD);
        float angleN = angleR * clipAngle;

        // Snaps only when the angle is already within differenceToClip of the nearest multiple;
        // otherwise the input comes back unchanged.
        if (Mathf.Abs(angle - angleN) < differenceToClip)
        {
            if (angleN < 0)
            {
                angleN = 360 + angleN;
            }

            if (angleN > 360)
            {
                angleN = angleN - 360;
            }

            return angleN;
        }
        else
        {
            return angle;
        }
    }

    /// <summary>
    /// Returns the maximum rect with a certain aspect ratio that can fit in this instance of Rect with
    /// it's specified aspect ratio
    /// </summary>
    /// <param name="sourceAspectRatio">The aspect ratio of the rect this method is applied to</param>
    /// <param name="targetAspectRatio">The aspect ratio of the max target rect</param>
    /// <returns>The maximum size rect for the target aspect ratio</returns>
    public static Rect GetMaxViewPortRect(float sourceAspectRatio, float targetAspectRatio)
    {
        // The result is in normalized viewport units centred on 0.5. Example: source 4/3, target
        // 16/9 gives height 0.75 and y 0.125.
        Vector2 sourceSize = new Vector2(sourceAspectRatio < targetAspectRatio ? 1.0f : targetAspectRatio / sourceAspectRatio, sourceAspectRatio < targetAspectRatio ? sourceAspectRatio / targetAspectRatio : 1.0f);

        return new Rect(0.5f - sourceSize.x * 0.5f, 0.5f - sourceSize.y * 0.5f, sourceSize.x, sourceSize.y);
    }

    /// <summary>
    /// Takes a unit circle metrics vector and converts it to the screen equivalant where the unit x and y metrics are
    /// interpreted based on screen dimensions
    /// <param name="unitCircleVector">The unit circle vector to be converted to screen edge positions</param>
    /// <param name="rect">The screen rect the unit circle x and y positions are to be mapped on</param>
    /// <returns>Returns the unit circle vector mapped to the screen resolution</returns>
    /// </summary>
    public static Vector2 UnitCircleVectorToScreenEdge(Vector2 unitCircleVector, Rect rect)
    {
        // Invert y because texture position and game world position are complement
        unitCircleVector.y = -unitCircleVector.y;

        // Calculate screen center
        Vector2 center = rect.center;

        // Width and height halfes determine how far to travel
        Vector2 span = center - new Vector2(rect.xMin, rect.yMin);

        // From here we can calculate a quadruplet that defines the outline of our screen
        // We calculate where our end position is based on the screen dimensions
        float x1 = unitCircleVector.x * span.y / unitCircleVector.y;
        // Divides by the y and x components, so a zero component yields infinity, which the clamp
        // below pins to the screen edge.
        float x2 = unitCircleVector.y * span.x / unitCircleVector.x;

        // Invert our direction accordingly
        float xSign = unitCircleVector.x > 0 ? -1.0f : 1.0f;
        float ySign = unitCircleVector.y < 0 ? -1.0f : 1.0f;

        // Clamp our positions at the maximum distance from the center
        x1 = Mathf.Clamp(x1 * ySign, -span.x, span.x);
        x2 = Mathf.Clamp(x2 * xSign, -span.y, span.y);

        // x1 is the horizontal offset and x2 the vertical offset from the rect centre.
        return center + new Vector2(x1, x2);
    }

    public static Quaternion ToRotationQuaternion(this Matrix4x4 m)
    {
        Quaternion q = new Quaternion();

        // Each component's magnitude comes from the diagonal; Max(0, ...) keeps rounding error
        // from producing the square root of a negative value.
        q.w = Mathf.Sqrt(Mathf.Max(0, 1 + m[0, 0] + m[1, 1] + m[2, 2])) / 2; 
        q.x = Mathf.Sqrt(Mathf.Max(0, 1 + m[0, 0] - m[1, 1] - m[2, 2])) / 2; 
        q.y = Mathf.Sqrt(Mathf.Max(0, 1 - m[0, 0] + m[1, 1] - m[2, 2])) / 2; 
        q.z = Mathf.Sqrt(Mathf.Max(0, 1 - m[0, 0] - m[1, 1] + m[2, 2])) / 2; 

        // Signs are taken from the off-diagonal differences with w kept non-negative.
        q.x *= Mathf.Sign(q.x * (m[2, 1] - m[1, 2]));
        q.y *= Mathf.Sign(q.y * (m[0, 2] - m[2, 0]));
        q.z *= Mathf.Sign(q.z * (m[1, 0] - m[0, 1]));
        
        return q;
    }
}
