// Stand-in for UnityEngine.UI.Slider: real, value is clamped to [minValue, maxValue], a change invokes onValueChanged, and a new range re-clamps the value.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        float min;
        float max = 1f;
        float current;

        public SliderEvent onValueChanged { get; } = new SliderEvent();

        public float minValue
        {
            get { return min; }
            set
            {
                if (min == value) return;
                min = value;
                Set(current);
            }
        }

        public float maxValue
        {
            get { return max; }
            set
            {
                if (max == value) return;
                max = value;
                Set(current);
            }
        }

        public float value
        {
            get { return current; }
            set { Set(value); }
        }

        void Set(float input)
        {
            float clamped = Mathf.Clamp(input, min, max);
            if (current == clamped) return;
            current = clamped;
            onValueChanged.Invoke(clamped);
        }
    }
}
