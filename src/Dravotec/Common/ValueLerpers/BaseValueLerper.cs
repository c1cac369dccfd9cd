/*
 * Moves Value from its current value to a target over a set duration, advanced only by the time
 * passed to OnUpdate; subclasses supply the actual interpolation.
 */
namespace Dravotec.Common.ValueLerpers
{
    /// <summary>
    /// Lerps between values independently of time.
    /// </summary>
    public abstract class BaseValueLerper<T> : IValueLerper<T>
    {
        private const float _defaultBlendTime = 0.5f; // Actually half of a second

        private bool _isBlending;
        private float _blendProgress;
        private float _blendDuration;
        private T _blendFrom;
        private T _blendTo;

        public BaseValueLerper(T startValue)
        {
            SetValue(startValue);
        }

        #region Public calculated properties

        public T Value { get; private set; }

        public T Target
        {
            get { return _blendTo; }
        }

        public bool IsBlending
        {
            get { return _isBlending; }
        }

        #endregion

        public void BlendTo(T value)
        {
            BlendTo(value, _defaultBlendTime);
        }

        public void BlendTo(T value, float time)
        {
            _isBlending = true;
            _blendProgress = 0;
            _blendDuration = time;
            // Starting from the current Value lets a new blend begin partway through an old one
            // without a jump.
            _blendFrom = Value;
            _blendTo = value;
        }

        public void SetValue(T value)
        {
            // Cancels any running blend, so the value stays where it is until the next BlendTo.
            _isBlending = false;
            Value = value;
        }

        public void OnUpdate(float dTime)
        {
            if (_isBlending)
            {
                // Progress is a fraction of the duration: steps of 0.1 s over 0.5 s finish after
                // five calls, and a duration of 0 jumps to the target on the first positive step.
                _blendProgress += dTime/_blendDuration;

                if (_blendProgress >= 1f)
                {
                    _blendProgress = 1f;
                    _isBlending = false;
                }

                Value = Lerp(_blendFrom, _blendTo, _blendProgress);
            }
        }

        protected abstract T Lerp(T a, T b, float t);
    }
}
