/*
 * Holds a float setting clamped to MinValue..MaxValue, with a current value and a saved value.
 * With saveOnChange, each assignment saves at once, and Save raises changedEvent when the value
 * differs from the saved one. StepDelta is only stored here for callers. Enabled comes from an
 * optional function and is true when none is given.
 */
using UnityEngine;
using System;

namespace Dravotec
{
    public class FloatSetting : IFloatSetting
    {
        private readonly Func<bool> enabledFunction;
        private float currentValue;
        
        private readonly bool saveOnChange = true;

        public FloatSetting(IString name, bool saveOnChange, float startValue, float minValue, float maxValue, float stepDelta, Func<bool> enabledFunction = null)
        {
            this.Name = name;
            this.saveOnChange = saveOnChange;
            // The start value is stored unclamped. Only later assignments through CurrentValue are
            // clamped.
            this.currentValue = startValue;
            this.SavedValue = startValue;
            this.MinValue = minValue;
            this.MaxValue = maxValue;
            this.StepDelta = stepDelta;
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
            // Exact float comparison, so any difference at all counts as changed.
            get { return this.CurrentValue != this.SavedValue; }
        }
        
        public float SavedValue { get; private set; }

        // IFloatSetting
        public float CurrentValue {
            set
            {
                // Example: with bounds 0..1, assigning 1.5 stores 1. Changing MinValue or MaxValue
                // later does not re-clamp the stored value.
                this.currentValue = Mathf.Clamp(value, this.MinValue, this.MaxValue);
                if (saveOnChange)
                {
                    Apply();
                    Save();
                }
            }
            get { return this.currentValue; }
        }
        public float MinValue { set; get; }
        public float MaxValue { set; get; }
        public float StepDelta { set; get; }

        public void Apply()
        {

        }
        
        public void Save()
        {
            if (Changed)
            {
                this.SavedValue = this.currentValue;
                EventHelper.RaiseEvent(this, this.changedEvent);
            }
        }

        /// <summary>
        /// Writes the field directly: no clamp, no event and no save.
        /// </summary>
        public void Revert() { this.currentValue = this.SavedValue; }
    }
}
