/*
 * Applies the language stored in a LanguageSetting to a LanguageSelector. UpdateLanguage sets the
 * language only when the value is non-empty and supported, and otherwise logs a warning. Between
 * SubscribeChanges and UnsubscribeChanges, every change of the setting calls UpdateLanguage again.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class LanguageSelectorController
    {
        private LanguageSetting languageSetting;
        private LanguageSelector languageSelector;

        public LanguageSelectorController(LanguageSelector languageSelector, LanguageSetting languageSetting)
        {
            // Both arguments are required. The setting is checked first, so if both are null the
            // exception names languageSetting.
            if (languageSetting == null) {
                throw new ArgumentNullException("languageSetting");
            }

            if (languageSelector == null) {
                throw new ArgumentNullException("languageSelector");
            }

            this.languageSetting = languageSetting;
            this.languageSelector = languageSelector;
        }

        public void SubscribeChanges()
        {
            // Calling this twice attaches the handler twice, and each change would then update
            // twice. Each call needs a matching UnsubscribeChanges.
            languageSetting.changedEvent += LanguageSettingChangedEvent;
        }

        public void UnsubscribeChanges()
        {
            languageSetting.changedEvent -= LanguageSettingChangedEvent;
        }

        /// <summary>
        /// Subscribing does not apply the current value, so this must be called once to apply it.
        /// An empty or unsupported value leaves the selector's language unchanged.
        /// </summary>
        public void UpdateLanguage()
        {
            if(string.IsNullOrEmpty(languageSetting.CurrentValue) == false && languageSelector.LanguageSupported(languageSetting.CurrentValue))
            {
                languageSelector.SetLanguage(languageSetting.CurrentValue);
            }
            else
            {
                Debug.LogWarning("Failed to set the language; language is not supported in the language selector: " + languageSetting.CurrentValue);
            }
        }

        private void LanguageSettingChangedEvent(object sender, EventArgs e)
        {
            UpdateLanguage();
        }
    }
}
