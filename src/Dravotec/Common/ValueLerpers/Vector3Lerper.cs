/*
 * Vector3 version of the lerper. With smoothing on, the blend fraction is first remapped through
 * SmoothInterpolate.interpolate before lerping.
 */
using UnityEngine;

namespace Dravotec.Common.ValueLerpers
{
    public class Vector3Lerper : BaseValueLerper<Vector3>
    {
        private readonly bool _smoothInterpolate;

        public Vector3Lerper(bool smoothInterpolate)
            : this(Vector3.zero, smoothInterpolate)
        { }

        public Vector3Lerper(Vector3 startValue, bool smoothInterpolate)
            : base(startValue)
        {
            _smoothInterpolate = smoothInterpolate;
        }

        protected override Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            if (_smoothInterpolate)
            {
                t = SmoothInterpolate.interpolate(t);
            }

            // Vector3.Lerp clamps t to the range 0 to 1, whatever the remap returns.
            return Vector3.Lerp(a, b, t);
        }
    }
}
