/*
 * Float version of the lerper. With smoothing on, the blend fraction is first remapped through
 * SmoothInterpolate.interpolate before lerping.
 */
using UnityEngine;

namespace Dravotec.Common.ValueLerpers
{
    public class FloatLerper : BaseValueLerper<float>
    {
        private readonly bool _smoothInterpolate;

        public FloatLerper(bool smoothInterpolate)
            : this(0f, smoothInterpolate)
        { }

        public FloatLerper(float startValue, bool smoothInterpolate)
            : base(startValue)
        {
            _smoothInterpolate = smoothInterpolate;
        }

        protected override float Lerp(float a, float b, float t)
        {
            if (_smoothInterpolate)
            {
                t = SmoothInterpolate.interpolate(t);
            }

            // Mathf.Lerp clamps t to the range 0 to 1, whatever the remap returns.
            return Mathf.Lerp(a, b, t);
        }
    }
}
