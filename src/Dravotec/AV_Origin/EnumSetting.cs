/*
 * Wraps an enum as a stepped setting. It stores the current and saved values as indices clamped to
 * 0..count−1 and converts between enum and int by boxing. The mapping holds only for int-based
 * enums whose values run from 0 to count−1. With saveOnChange, every assignment saves at once.
 * Save raises changedEvent only when the current value differs from the saved one. Without
 * saveOnChange, callers commit with Save or discard with Revert. Increase and Decrease move one
 * step and throw at the ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    public class EnumSetting<TEnum> : ISequentialSetting where TEnum : struct
    {
        private readonly List<IString> valueNames;
        private readonly Func<bool> enabledFunction;
        private int currentValue;
        private int savedValue;
        /// <summary>
        /// The constructor always overwrites this initializer.
        /// </summary>
        private readonly bool saveOnChange = true;
        
        public EnumSetting(IString name, bool saveOnChange, TEnum startValue, List<IString> valueNames, Func<bool> enabledFunction = null)
        {
            if (!typeof(TEnum).IsEnum)
            {
                throw new ArgumentException("TEnum must be an enumerated type");
            }

            // MaxValue is count−1, so a five-member enum needs exactly five names.
            if (valueNames.Count - 1 != this.MaxValue)
            {
                throw new ArgumentException("valueNames.Count must equal Enum.GetValues(typeof(TEnum)).Length.");
            }
            
            this.Name = name;
            this.valueNames = valueNames;
            this.saveOnChange = saveOnChange;
            // Goes through the setter. With saveOnChange and a non-zero start index, Save raises
            // the event during construction, before anyone can subscribe.
            this.CurrentValue = startValue;
            this.SavedValue = startValue;
            this.enabledFunction = enabledFunction;
        }

        public event EventHandler<EventArgs> changedEvent;

        // ISetting
        public IString Name { get; private set; }

        public IString CurrentValueName
        {
            get
            {
                return this.valueNames[this.GetIntValue(this.CurrentValue)];
            }
        }

        public bool Enabled
        {
            get { return this.enabledFunction == null || this.enabledFunction(); }
        }

        public bool Changed
        {
            get { return this.currentValue != this.savedValue; }
        }

        // ISequentialSetting
        public bool CanIncrease
        {
            get { return this.currentValue < this.MaxValue; }
        }

        public bool CanDecrease
        {
            get { return this.currentValue > this.MinValue; }
        }

        public int MinValue
        {
            get { return 0; }
        }

        public int MaxValue
        {
            // Recomputed through reflection on every call.
            get { return System.Enum.GetValues( typeof(TEnum) ).Length - 1; }
        }

        public TEnum CurrentValue
        {
            set
            {
                // Values outside the range are clamped, not rejected.
                this.currentValue = GetIntValue(value);
                if (saveOnChange)
                {
                    Apply();
                    Save();
                }
            }

            get { return this.GetValue(this.currentValue); }
        }

        public TEnum SavedValue
        {
            private set { this.savedValue = GetIntValue(value); }
            get { return this.GetValue(this.savedValue); }
        }

        public void Apply()
        {

        }
        
        public void Save()
        {
            if (Changed)
            {
                this.SavedValue = this.CurrentValue;
                EventHelper.RaiseEvent(this, this.changedEvent);
            }
        }

        /// <summary>
        /// Goes through the setter, so with saveOnChange it saves again. That save changes nothing
        /// because the values are already equal.
        /// </summary>
        public void Revert() { this.CurrentValue = this.SavedValue; }

        public void Increase()
        {
            if (!CanIncrease) { throw new InvalidOperationException("Cannot Increase() when !CanIncrease"); }
            // The cast through object works only if the enum's underlying type is int.
            this.CurrentValue = (TEnum)(object)(this.currentValue + 1);
        }
        
        public void Decrease()
        {
            if (!CanDecrease) { throw new InvalidOperationException("Cannot Decrease() when !CanDecrease"); }
            this.CurrentValue = (TEnum)(object)(this.currentValue - 1);
        }

        public TEnum GetValue(int value)
        {
            return (TEnum)(object)Mathf.Clamp(value, this.MinValue, this.MaxValue);
        }

        public int GetIntValue(TEnum value)
        {
            return Mathf.Clamp((int)(object)value, this.MinValue, this.MaxValue);
        }
    }
}
