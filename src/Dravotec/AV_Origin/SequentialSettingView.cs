/*
 * Shows an ISequentialSetting's current value as a localized label, with left and right buttons
 * that step the value. Initialize binds the setting, fills the label and wires both buttons. Axis
 * input calls the same button handlers, so button presses and left/right moves share one path.
 * Submit does nothing, and the label is refreshed only on Initialize and after a step, not on
 * enable.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
    public class SequentialSettingView : MonoBehaviour, ISettingsView
    {
        [SerializeField]
        private Button leftButton;
        [SerializeField]
        private Button rightButton;
        [SerializeField]
        private LocalizedText localizedText;

        private ISequentialSetting sequentialSetting;

        private void Awake()
        {
        }

        private void OnDestroy()
        {
            leftButton.onClick.RemoveListener(OnLeftButton);
            rightButton.onClick.RemoveListener(OnRightButton);
        }

        private void SetCorrectValue()
        {
            if (sequentialSetting != null)
            {
                localizedText.SetLocalization(sequentialSetting.CurrentValueName);
            }
        }

        public void Initialize(ISetting setting)
        {
            if (setting == null)
            {
                throw new ArgumentNullException("setting");
            }

            if ((setting is ISequentialSetting) == false)
            {
                throw new ArgumentException("Setting needs to be an ISequentialSetting.");
            }

            sequentialSetting = (ISequentialSetting)setting;

            SetCorrectValue();

            // Listeners are added only here, so the buttons do nothing before Initialize;
            // OnDestroy removes them.
            leftButton.onClick.AddListener(OnLeftButton);
            rightButton.onClick.AddListener(OnRightButton);
        }

        /// <summary>
        /// At the lowest value CanDecrease is false and only the label is refreshed, so repeated
        /// presses at an end leave the value as it is.
        /// </summary>
        private void OnLeftButton()
        {
            if (sequentialSetting.CanDecrease)
            {
                sequentialSetting.Decrease();
            }
            SetCorrectValue();
        }

        private void OnRightButton()
        {
            if (sequentialSetting.CanIncrease)
            {
                sequentialSetting.Increase();
            }
            SetCorrectValue();
        }

        public void OnLeft(AxisEventData eventData)
        {
            OnLeftButton();
        }

        public void OnRight(AxisEventData eventData)
        {
            OnRightButton();
        }

        public void OnSubmit(BaseEventData eventData)
        {
        }
    }
}
