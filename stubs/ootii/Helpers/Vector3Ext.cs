// Stand-in for ootii Vector3Ext: the Vector3 extension, real math (NumberHelper's).
using UnityEngine;

namespace com.ootii.Helpers
{
    public static class Vector3Ext
    {
        /// <summary>The signed horizontal angle from this direction to rTo, as NumberHelper.GetHorizontalAngle.</summary>
        public static float GetHorizontalAngle(this Vector3 rFrom, Vector3 rTo)
        {
            return NumberHelper.GetHorizontalAngle(rFrom, rTo);
        }
    }
}
