/*
 * Keeps a UI Toggle and an IBooleanSetting in step both ways. Initialize copies the setting's
 * value onto the toggle and then listens for toggle changes, which write back into the setting.
 * Submit flips the toggle, which reaches the setting through that listener; left and right input
 * do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
    public class BooleanSettingView : MonoBehaviour, ISettingsView
    {
        [SerializeField]
        private Toggle _toggle;

        private IBooleanSetting _booleanSetting;

        private void Awake()
        {
        }

        private void OnEnable()
        {
            SetCorrectValue();
        }

        private void OnDestroy()
        {
            _toggle.onValueChanged.RemoveListener(OnToggleChanged);
        }

        private void SetCorrectValue()
        {
            if (_booleanSetting != null)
            {
                _toggle.isOn = _booleanSetting.CurrentValue;
            }
        }

        public void Initialize(ISetting setting)
        {
            if (setting == null)
            {
                throw new ArgumentNullException("setting");
            }

            if ((setting is IBooleanSetting) == false)
            {
                throw new ArgumentException("Setting needs to be an IBooleanSetting.");
            }

            _booleanSetting = (IBooleanSetting)setting;

            // The value is copied before the listener is added, so this first sync doesn't write
            // the value straight back into the setting.
            SetCorrectValue();

            _toggle.onValueChanged.AddListener(OnToggleChanged);
        }

        public void OnSubmit(BaseEventData eventData)
        {
            // Goes through the toggle rather than the setting, so onValueChanged fires and
            // OnToggleChanged stores the flipped value.
            _toggle.isOn = !_toggle.isOn;
        }

        public void OnLeft(AxisEventData eventData)
        {
        }

        public void OnRight(AxisEventData eventData)
        {
        }

        private void OnToggleChanged(Boolean toggleValue)
        {
            _booleanSetting.CurrentValue = toggleValue;
        }
    }
}
