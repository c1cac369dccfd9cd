using System;
using Dravotec;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Manages the current language.
    /// </summary>
    public class LanguageSetting : ISequentialSetting {

        /// <summary>
        /// Called when this setting is changed and saved at the same time. (Like when the user accepts a language change in the languages setting category.)
        /// </summary>
        public event System.EventHandler<EventArgs> changedEvent;

        /// <summary>
        /// The selector's supported-language list is read live on every call, so indices stay valid
        /// only while that list is unchanged.
        /// </summary>
        private readonly LanguageSelector languageSelector;
        private readonly Func<bool> enabledFunction;
        private readonly string defaultLanguage;
        private string currentValue;
        private string savedValue;
        /// <summary>
        /// Kept in step with currentValue; every index lookup assumes it points into the supported
        /// list.
        /// </summary>
        private int currentIndex;
        private readonly bool saveOnChange = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageSetting"/> class.
        /// </summary>
        /// <param name="name">Name of the Setting.</param>
        /// <param name="saveOnChange">Whether a change of the current value is applied and saved immediately.</param>
        /// <param name="languageSelector">Language selector. (Its default language is used in case the system language cannot be determined or is not supported.)</param>
        /// <param name="enabledFunction">Determines if this setting is enabled.</param>
        public LanguageSetting(IString name, bool saveOnChange, LanguageSelector languageSelector, Func<bool> enabledFunction = null) {
            if (name == null) {
                throw new System.ArgumentNullException("name");
            }
            if (languageSelector == null) {
                throw new ArgumentNullException("languageSelector");
            }
            if (string.IsNullOrEmpty(languageSelector.DefaultLanguage)) {
                throw new ArgumentNullException("languageSelector.DefaultLanguage");
            }

            this.Name = name;
            this.enabledFunction = enabledFunction;
            this.saveOnChange = saveOnChange;

            this.languageSelector = languageSelector;
            this.defaultLanguage = languageSelector.DefaultLanguage;
            // Setting CurrentValue with saveOnChange and a non-empty value is the only place in
            // this class that flips IsSet to true.
            this.IsSet = false; // Language is only set after user has been in the Options menu, to force the player to pick a language in that menu.

            // set initial language
            if (HasLanguage(languageSelector.Language)) {
                this.currentValue = languageSelector.Language;
                Debug.Log("Initial LanguageSetting set to " + currentValue);
            } else {
                // Throws InvalidOperationException if neither the provider's language nor the
                // selector default is supported.
                this.currentValue = GetDefaultSupportedLanguage();
                Debug.Log("Initial language not found in Supported languages, using default language: " + currentValue);
            }

            // Cannot be -1 here, because currentValue was chosen only from supported languages.
            this.currentIndex = GetIndexForLanguage(currentValue);
        }

#region ISetting

        /// <summary>
        /// Name of the setting.
        /// </summary>
        /// <value>Name of the setting.</value>
        public IString Name {
            get;
            private set;
        }

        /// <summary>
        /// Determines whether this setting differs from its saved value.
        /// </summary>
        /// <value><c>true</c> if this setting's current value differs from its saved value; otherwise, <c>false</c>.</value>
        public bool Changed {
            get {
                return CurrentValue != SavedValue;
            }
        }

        /// <summary>
        /// Determines whether this setting can currently be displayed and manipulated by UI elements.
        /// </summary>
        /// <value><c>true</c> if this setting should be shown; otherwise, <c>false</c>.</value>
        public bool Enabled {
            get {
                return enabledFunction == null || enabledFunction();
            }
        }

        /// <summary>
        /// The minimum value that this setting can be set to. In this case, 0.
        /// </summary>
        /// <value>The minimum setting value.</value>
        public int MinValue {
            get {
                return 0;
            }
        }

        /// <summary>
        /// The maximum value that this setting can be set to.
        /// </summary>
        /// <value>The maximum setting value.</value>
        public int MaxValue {
            get {
                // With an empty supported list this is -1, and CanIncrease and CanDecrease both
                // become false.
                return languageSelector.SupportedLanguages.Count - 1;
            }
        }

        /// <summary>
        /// Determines whether this setting's current value can be increased.
        /// </summary>
        /// <value><c>true</c> if this setting's current value can be increased; otherwise, <c>false</c>.</value>
        public bool CanIncrease {
            get { return currentIndex < MaxValue; }
        }

        /// <summary>
        /// Determines whether this setting's current value can be decreased.
        /// </summary>
        /// <value><c>true</c> if this setting's current value can be decreased; otherwise, <c>false</c>.</value>
        public bool CanDecrease {
            get { return currentIndex > MinValue; }
        }

        /// <summary>
        /// The name of the currently set language.
        /// </summary>
        /// <value>Name of the current language.</value>
        public IString CurrentValueName {
            get {
                return languageSelector.SupportedLanguages[currentIndex].LanguageString;
            }
        }

        /// <summary>
        /// The current language's associated texture.
        /// </summary>
        /// <value>Flag of the current language.</value>
        public Sprite CurrentTexture {
            get {
                return languageSelector.SupportedLanguages[currentIndex].Flag;
            }
        }


        /// <summary>
        /// Gets or sets the current value.
        /// </summary>
        /// <value>The current value.</value>
        public string CurrentValue {
            get { return currentValue; }
            set {
                // Assigning the same value again does nothing, so it neither saves nor raises
                // changedEvent.
                if (currentValue != value) {
                    if (HasLanguage(value)) {
                        this.currentValue = value;
                        this.currentIndex = GetIndexForLanguage(value);
                    } else {
                        // An unsupported or null value falls back to the default language instead
                        // of throwing.
                        currentValue = GetDefaultSupportedLanguage();
                        currentIndex = GetIndexForLanguage(currentValue);
                        Debug.Log("!HasLanguage(), currentValue = GetDefaultSupportedLanguage(): " + currentValue);
                    }

                    // hack for startup
                    if (saveOnChange && !string.IsNullOrEmpty(value)) {
                        IsSet = true;
                        this.Apply();
                        this.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the saved value.
        /// </summary>
        /// <value>The saved value.</value>
        public string SavedValue {
            get { return savedValue; }
            private set { savedValue = value; }
        }

        /// <summary>
        /// Determines whether the language has been set by the player.
        /// </summary>
        /// <value><c>true</c> if the language has been set; otherwise, <c>false</c>.</value>
        public bool IsSet {
            get;
            set;
        }

        /// <summary>
        /// Applies the current value to the application.
        /// </summary>
        public void Apply() {
            // the Language Setting does not require any additional apply functionality
        }

        /// <summary>
        /// Saves the current value.
        /// </summary>
        public void Save() {
            // changedEvent is raised only when the saved value actually moves, so repeated saves
            // stay silent.
            if (Changed) {
                SavedValue = CurrentValue;
                EventHelper.RaiseEvent(this, changedEvent);
            }
        }

        /// <summary>
        /// Reverts to the saved value.
        /// </summary>
        public void Revert() {
            // Goes through the CurrentValue setter, so with saveOnChange the revert is applied and
            // saved at once. With no prior save, SavedValue is null and the setter falls back to
            // the default language.
            CurrentValue = SavedValue;
        }

        /// <summary>
        /// Increases the current value.
        /// </summary>
        public void Increase() {
            currentIndex += 1;
            // Clamping keeps the index valid, so Increase at the last language reassigns the same
            // value and changes nothing.
            currentIndex = Mathf.Clamp(currentIndex, 0, MaxValue);
            CurrentValue = GetLanguageForIndex(currentIndex);
        }

        /// <summary>
        /// Decreases the current value.
        /// </summary>
        public void Decrease() {
            currentIndex -= 1;
            // The upper bound here is Count, not MaxValue; only the lower bound of 0 matters when
            // decreasing.
            currentIndex = Mathf.Clamp(currentIndex, 0, languageSelector.SupportedLanguages.Count);
            CurrentValue = GetLanguageForIndex(currentIndex);
        }

#endregion

        private string GetDefaultSupportedLanguage() {
            // if the default language provider's language is supported, then return that
            string test = languageSelector.DefaultLanguageProvider.Language;
            if (HasLanguage(test)) {
                return test;
            }

            // otherwise use the language selector's default language
            test = defaultLanguage;
            if (!HasLanguage(test)) {
                throw new InvalidOperationException("DefaultLanguage not found in Language Settings");
            }

            return test;
        }

        /// <summary>
        /// Determines whether this instance has the specified language by comparing them to the supported languages.
        /// </summary>
        /// <returns><c>true</c> if this instance has the language; otherwise, <c>false</c>.</returns>
        /// <param name="language">Language to check.</param>
        public bool HasLanguage(string language) {
            // Comparison is exact string equality against each entry's Language.
            return languageSelector.SupportedLanguages.ExistsUnsafe((set) => set.Language == language);
        }

        /// <summary>
        /// Gets the index for language, if exists; otherwise returns -1.
        /// </summary>
        /// <returns>The index for language.</returns>
        /// <param name="language">Language.</param>
        public int GetIndexForLanguage(string language) {
            var found = languageSelector.SupportedLanguages.FindUnsafe((set) => set.Language == language);
            if (found != null) {
                return languageSelector.SupportedLanguages.IndexOf(found);
            };
            return -1;
        }

        /// <summary>
        /// Gets the language setting at index.
        /// </summary>
        /// <returns>The language for index.</returns>
        /// <param name="index">Index.</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if index is out of range.</exception>
        public LanguageConfigurationSetting GetLanguageSettingForIndex(int index) {
            // Index-based lookup that throws instead of returning null for an index outside the
            // list.
            if (index < 0 || index >= languageSelector.SupportedLanguages.Count) {
                throw new ArgumentOutOfRangeException("index is out of range");
            }
			
			return languageSelector.SupportedLanguages[index];
		}

        /// <summary>
        /// Gets supported language list index for language.
        /// </summary>
        /// <returns>The language for index.</returns>
        /// <param name="index">Index.</param>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if index is out of range.</exception>
        public string GetLanguageForIndex(int index) {
            if (index < 0 || index >= languageSelector.SupportedLanguages.Count) {
                throw new ArgumentOutOfRangeException("index is out of range");
            }

            return GetLanguageSettingForIndex(index).Language;
        }
    }//class
}
