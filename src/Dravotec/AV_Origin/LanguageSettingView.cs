/*
 * Shows a LanguageSetting's current value as a text label and an image, and lets left and right
 * input step through its values. Initialize binds the setting and subscribes to its changedEvent,
 * so the display refreshes whether the change comes from this view or from elsewhere; OnDestroy
 * drops that subscription. Submit input does nothing here.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
    public class LanguageSettingView : MonoBehaviour, ISettingsView
    {
        [SerializeField]
        private Text _valueText;

        [SerializeField]
        private Image _valueImage;

        private LanguageSetting _languageSetting;

        private void Awake()
        {
        }

        private void OnEnable()
        {
            SetCorrectValue();
        }

        private void OnDestroy()
        {
            if (_languageSetting != null)
            {
                _languageSetting.changedEvent -= LanguageSettingChangedEvent;
            }
        }

        private void SetCorrectValue()
        {
            if (_languageSetting != null)
            {
                _valueText.text = _languageSetting.CurrentValueName.Text;
                _valueImage.sprite = _languageSetting.CurrentTexture;
            }
        }

        public void Initialize(ISetting setting)
        {
            if (setting == null)
            {
                throw new ArgumentNullException("setting");
            }

            if ((setting is LanguageSetting) == false)
            {
                throw new ArgumentException("Setting needs to be a LanguageSetting.");
            }

            _languageSetting = (LanguageSetting)setting;
            // Subscribed here and removed in OnDestroy; the null check there covers a view that is
            // destroyed before Initialize ran.
            _languageSetting.changedEvent += LanguageSettingChangedEvent;
            SetCorrectValue();            
        }

        public void OnSubmit(BaseEventData eventData)
        {
        }

        /// <summary>
        /// Initialize must run first, since _languageSetting is dereferenced without a check. At
        /// the first value CanDecrease is false and nothing happens. The refresh after Decrease
        /// updates the display even if no changed event is raised.
        /// </summary>
        public void SelectLeft()
        {
            if (_languageSetting.CanDecrease)
            {
                _languageSetting.Decrease();
                SetCorrectValue();
            }
        }

        public void SelectRight()
        {
            if (_languageSetting.CanIncrease)
            {
                _languageSetting.Increase();
                SetCorrectValue();
            }
        }

        public void OnLeft(AxisEventData eventData)
        {
            SelectLeft();
        }

        public void OnRight(AxisEventData eventData)
        {
            SelectRight();
        }

        private void LanguageSettingChangedEvent(object sender, EventArgs e)
        {
            SetCorrectValue();
        }
    }
}
