/*
 * Binds a UI Slider to an IFloatSetting: the setting's range and value are copied onto the slider,
 * and each slider change writes back into the setting. Left and right input step the value by the
 * setting's StepDelta through the slider, so those steps reach the setting via the same
 * onValueChanged listener as dragging.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
    public class SliderSettingView : MonoBehaviour, ISettingsView
    {
        [SerializeField]
        private Slider _slider;
        
        private IFloatSetting _floatSetting;

        private void Awake()
        {
        }

        private void OnEnable()
        {
            SetCorrectValue();
        }

        private void OnDestroy()
        {
            _slider.onValueChanged.RemoveListener(OnSliderValueChanged);
        }

        private void SetCorrectValue()
        {
            if (_floatSetting != null)
            {
                _slider.value = _floatSetting.CurrentValue;
            }
        }

        public void Initialize(ISetting setting)
        {
            if (setting == null)
            {
                throw new ArgumentNullException("setting");
            }

            if ((setting is IFloatSetting) == false)
            {
                throw new ArgumentException("Setting needs to be an IFloatSetting.");
            }

            _floatSetting = (IFloatSetting)setting;            
            // The range is set before the value, so the slider doesn't clamp the value against an
            // earlier range; for example, a value of 1.2 would become 1 under a 0 to 1 range.
            _slider.minValue = _floatSetting.MinValue;
            _slider.maxValue = _floatSetting.MaxValue;

            SetCorrectValue();

            _slider.onValueChanged.AddListener(OnSliderValueChanged);
        }

        public void OnSubmit(BaseEventData eventData)
        {
        }

        public void OnLeft(AxisEventData eventData)
        {
            // Steps from the setting's value, clamped to its range: with CurrentValue 0.05,
            // StepDelta 0.1 and MinValue 0, the result is 0.
            _slider.value = Mathf.Clamp(_floatSetting.CurrentValue - _floatSetting.StepDelta, _floatSetting.MinValue, _floatSetting.MaxValue);
        }

        public void OnRight(AxisEventData eventData)
        {
            _slider.value = Mathf.Clamp(_floatSetting.CurrentValue + _floatSetting.StepDelta, _floatSetting.MinValue, _floatSetting.MaxValue);
        }

        /// <summary>
        /// Callback for when the slider's value has changed.
        /// </summary>
        private void OnSliderValueChanged(Single sliderValue)
        {
            _floatSetting.CurrentValue = sliderValue;
        }
    }
}
