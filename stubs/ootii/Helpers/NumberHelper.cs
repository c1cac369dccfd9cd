// Stand-in for ootii NumberHelper: the angle helpers, real math. Horizontal means on the ground plane (y left out); an
// angle is in degrees and positive when turning right, clockwise about up as Unity turns.
using UnityEngine;

namespace com.ootii.Helpers
{
    public static class NumberHelper
    {
        /// <summary>The signed angle from rFrom to rTo seen from above, in -180..180; 0 when either has no horizontal length.</summary>
        public static float GetHorizontalAngle(Vector3 rFrom, Vector3 rTo)
        {
            return Mathf.Atan2(rFrom.z * rTo.x - rFrom.x * rTo.z, rFrom.x * rTo.x + rFrom.z * rTo.z) * Mathf.Rad2Deg;
        }

        /// <summary>The horizontal offset from rFrom to rTo, written to rResult.</summary>
        public static void GetHorizontalDifference(Vector3 rFrom, Vector3 rTo, ref Vector3 rResult)
        {
            rResult.x = rTo.x - rFrom.x;
            rResult.y = 0f;
            rResult.z = rTo.z - rFrom.z;
        }

        /// <summary>The same angle in -180..180: 350 gives -10.</summary>
        public static float NormalizeAngle(float rAngle)
        {
            rAngle %= 360f;
            if (rAngle > 180f) rAngle -= 360f;
            else if (rAngle < -180f) rAngle += 360f;
            return rAngle;
        }
    }
}
