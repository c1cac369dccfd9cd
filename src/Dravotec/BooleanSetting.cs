/*
 * Holds a boolean setting with a current value and a saved value. With saveOnChange, each
 * assignment saves at once, and Save raises changedEvent only when the value actually changed.
 * Otherwise callers commit with Save or restore with Revert. Enabled comes from an optional
 * function and is true when none is given.
 */
using UnityEngine;
using System;

namespace Dravotec
{
    public class BooleanSetting : IBooleanSetting
    {
        private readonly Func<bool> enabledFunction;
        private bool currentValue;
        private readonly bool saveOnChange = true;
        
        public BooleanSetting(IString name, bool saveOnChange, bool startValue, Func<bool> enabledFunction = null)
        {
            Name = name;
            this.saveOnChange = saveOnChange;
            // Writes the field directly, so construction neither saves nor raises an event.
            this.currentValue = startValue;
            this.SavedValue = startValue;
            this.enabledFunction = enabledFunction;
        }

        public event EventHandler<EventArgs> changedEvent;

        // ISetting
        public IString Name { get; private set; }
        public bool Enabled
        {
            get { return enabledFunction == null || enabledFunction(); }
        }

        public bool Changed
        {
            get { return this.CurrentValue != this.SavedValue; }
        }

        public bool SavedValue { get; private set; }

        // IBooleanSetting
        public bool CurrentValue
        {
            set
            {
                this.currentValue = value;
                if (saveOnChange)
                {
                    Apply();
                    Save();
                }
            }
            get { return this.currentValue; }
        }

        public void Apply()
        {

        }
        
        public void Save()
        {
            if (Changed)
            {
                SavedValue = this.currentValue;
                EventHelper.RaiseEvent(this, this.changedEvent);
            }
        }

        /// <summary>
        /// Writes the field directly: no event, and no save even when saveOnChange is set.
        /// </summary>
        public void Revert() { this.currentValue = this.SavedValue; }

    }
}
