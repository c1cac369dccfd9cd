using System;
using Dravotec;

namespace Dravotec
{
    /// <summary>
    /// A settings manager for a string setting.
    /// </summary>
    public class StringSetting : IStringSetting {

        /// <summary>
        /// Called when this setting is changed and saved at the same time. (Like with a setting toggle confirm dialog.)
        /// </summary>
        public event System.EventHandler<EventArgs> changedEvent;

        private readonly Func<bool> enabledFunction;
        private string currentValue;
        private readonly bool saveOnChange = true;

        /// <summary>
        /// currentValue and SavedValue start equal, so Changed is false until a different value is
        /// assigned.
        /// </summary>
        public StringSetting(IString name, bool saveOnChange, string startValue, Func<bool> enabledFunction = null) {
            this.Name = name;
            this.saveOnChange = saveOnChange;
            this.currentValue = startValue;
            this.SavedValue = startValue;
            this.enabledFunction = enabledFunction;
        }

        #region ISetting

        /// <summary>
        /// Name of this setting.
        /// </summary>
        /// <value>Name of this setting.</value>
        public IString Name { get; private set; }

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
        /// Determines whether this setting differs from its saved value.
        /// </summary>
        /// <value><c>true</c> if this setting's current value differs from its saved value; otherwise, <c>false</c>.</value>
        public bool Changed {
            get {
                return CurrentValue != SavedValue;
            }
        }

        /// <summary>
        /// Saved value of this setting.
        /// </summary>
        /// <value>Last saved value of this setting.</value>
        public string SavedValue { get; private set; }

        /// <summary>
        /// Current value of this setting.
        /// </summary>
        /// <value>Current value of this setting.</value>
        public string CurrentValue {
            get {
                return currentValue;
            }
            set {
                // Unlike the language setting, any value is accepted, including null or a repeat
                // of the current one.
                currentValue = value;
                if (saveOnChange) {
                    this.Apply();
                    // Save raises changedEvent only if the value differs from the saved one, so
                    // assigning the same string raises nothing.
                    this.Save();
                }
            }
        }

        /// <summary>
        /// Applies the current value to the application.
        /// </summary>
        public void Apply() {
        }

        /// <summary>
        /// Saves the current value.
        /// </summary>
        public void Save() {
            if (Changed) {
                SavedValue = currentValue;
                EventHelper.RaiseEvent(this, changedEvent);
            }
        }

        /// <summary>
        /// Reverts to the saved value.
        /// </summary>
        public void Revert() {
            // Writes the field directly, so a revert never applies, saves or raises changedEvent,
            // even with saveOnChange.
            currentValue = SavedValue;
        }

        #endregion
    }//class
}
