using System;
using System.Collections.Generic;
using UnityEngine;
using Dravotec;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// The resolution setting. Note that resolutions smaller than the minimum resolution width and/or height are not accepted.
    /// </summary>
    public class ResolutionSetting : ISequentialSetting {

        /// <summary>
        /// Called when this setting is changed and saved at the same time. (Like when the user accepts a resolution change in the options dialog.)
        /// </summary>
        public event System.EventHandler<EventArgs> changedEvent;

        /// <summary>
        /// Resolutions below either minimum are dropped from AvailableResolutions and can never
        /// become current.
        /// </summary>
        private readonly int minResolutionWidth;
        private readonly int minResolutionHeight;
        private readonly Func<bool> enabledFunction;
        private ResolutionSettingValue currentValue;
        private ResolutionSettingValue savedValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResolutionSetting"/> class.
        /// </summary>
        /// <param name="name">Name of the Setting.</param>
        /// <param name="minResolutionWidth">Minimum resolution width.</param>
        /// <param name="minResolutionHeight">Minimum Resolution height.</param>
        /// <param name="enabledFunction">Determines if this setting is enabled.</param>
        public ResolutionSetting(IString name, int minResolutionWidth, int minResolutionHeight, Func<bool> enabledFunction = null) {
            this.Name = name;
            this.minResolutionWidth = minResolutionWidth;
            this.minResolutionHeight = minResolutionHeight;
            this.enabledFunction = enabledFunction;
            // Starting from the live screen size means the first saved value matches what is on
            // screen, so Changed starts false.
            Set(Screen.width, Screen.height);
            savedValue = currentValue;
        }

        #region ISetting

        /// <summary>
        /// Name of the setting.
        /// </summary>
        /// <value>Name of the setting.</value>
        public IString Name { get; private set; }

        /// <summary>
        /// The setting's current value name.
        /// </summary>
        /// <value>Name of the current value.</value>
        public IString CurrentValueName {
            get {
                return new StaticString(currentValue.width.ToString() + "x" + currentValue.height.ToString());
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
        /// Determines whether this setting differs from its saved value.
        /// </summary>
        /// <value><c>true</c> if this setting's current value differs from its saved value; otherwise, <c>false</c>.</value>
        public bool Changed {
            get {
                // Both sides are clamped, so two stored values mapping to the same available
                // resolution count as unchanged.
                return ! GetClampedValue(currentValue).Equals(SavedValue);
            }
        }

        /// <summary>
        /// Gets the saved value.
        /// </summary>
        /// <value>The saved value.</value>
        public ResolutionSettingValue SavedValue {
            get {
                return GetClampedValue(savedValue);
            }
        }

        /// <summary>
        /// Determines whether this setting's current value can be decreased.
        /// </summary>
        /// <value><c>true</c> if this setting's current value can be decreased; otherwise, <c>false</c>.</value>
        public bool CanDecrease {
            get {
                // FindIndex returns -1 when the value is not listed, which also gives false here.
                var index = AvailableResolutions.FindIndex((resolution) => resolution.Equals(CurrentValue));
                return index > 0;
            }
        }

        /// <summary>
        /// Gets the width of the saved resolution.
        /// </summary>
        /// <value>The saved width.</value>
        public int SavedWidth {
            get {
                return SavedValue.width;
            }
        }

        /// <summary>
        /// Gets the height of the saved resolution.
        /// </summary>
        /// <value>The saved height.</value>
        public int SavedHeight {
            get {
                return SavedValue.height;
            }
        }

        /// <summary>
        /// Gets the width of the resolution.
        /// </summary>
        /// <value>The current width.</value>
        public int CurrentWidth {
            get {
                return CurrentValue.width;
            }
        }
        
        /// <summary>
        /// Gets the height of the resolution.
        /// </summary>
        /// <value>The current height.</value>
        public int CurrentHeight {
            get {
                return CurrentValue.height;
            }
        }

        private ResolutionSettingValue CurrentValue {
            get {
                return GetClampedValue(currentValue);
            }
            set {
                currentValue = GetClampedValue(value);
            }
        }

        /// <summary>
        /// Determines whether this setting's current value can be increased.
        /// </summary>
        /// <value><c>true</c> if this setting's current value can be increased; otherwise, <c>false</c>.</value>
        public bool CanIncrease {
            get {
                var index = AvailableResolutions.FindIndex((resolution) => resolution.Equals(CurrentValue));
                return index >= 0 && index < AvailableResolutions.Count - 1;
            }
        }

        /// <summary>
        /// The resolutions that this player's graphics card supports (and that are at or above the minimum resolutions of this setting).
        /// </summary>
        /// <value>The available resolutions.</value>
        public List<ResolutionSettingValue> AvailableResolutions {
            get {
                List<ResolutionSettingValue> availableResolutions = new List<ResolutionSettingValue>();
                // Rebuilt from Screen.resolutions on every access; callers that index into it
                // several times each rebuild the list.
                foreach (var res in Screen.resolutions) {
                    if (res.width >= minResolutionWidth && res.height >= minResolutionHeight
                        && ! availableResolutions.Contains(new ResolutionSettingValue(res.width, res.height))) {
                        availableResolutions.Add(new ResolutionSettingValue(res.width, res.height));
                    }
                }
                return availableResolutions;
            }
        }

        /// <summary>
        /// Sets the current resolution values.
        /// </summary>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        public void Set(int width, int height) {
            if (AvailableResolutions.Count > 0) {
                // An unknown size maps to index 0, the first available resolution. With no
                // available resolutions the current value is left unchanged.
                CurrentValue = AvailableResolutions[
                    Math.Max(0, AvailableResolutions.FindIndex((res) => res.width == width && res.height == height))
                ];
            }
        }

        /// <summary>
        /// Applies the current value to the application.
        /// </summary>
        public void Apply() {
            // handled in app
        }
        
        /// <summary>
        /// Saves the current value.
        /// </summary>
        public void Save() {
            if (Changed) {
                savedValue = currentValue;
                EventHelper.RaiseEvent(this, changedEvent);
            }
        }
        
        /// <summary>
        /// Reverts to the saved value.
        /// </summary>
        public void Revert() {
            if (! SavedValue.Equals(currentValue)) {
                CurrentValue = SavedValue;
            }
        }
        
        /// <summary>
        /// Increases the current value.
        /// </summary>
        public void Increase() {
            if (! CanIncrease) {
                throw new InvalidOperationException("Cannot Increase() when !CanIncrease");
            }
            // The raw field is valid here, because every assignment goes through the clamping
            // CurrentValue setter.
            var currentIndex = AvailableResolutions.FindIndex((resolution) => resolution.Equals(currentValue));
            CurrentValue = AvailableResolutions[currentIndex + 1];
        }
        
        /// <summary>
        /// Decreases the current value.
        /// </summary>
        public void Decrease() {
            if (! CanDecrease) {
                throw new InvalidOperationException("Cannot Decrease() when !CanDecrease");
            }
            var currentIndex = AvailableResolutions.FindIndex((resolution) => resolution.Equals(currentValue));
            CurrentValue = AvailableResolutions[currentIndex - 1];
        }

        #endregion

        /// <summary>
        /// Determines the value clamped at an available resolution;
        /// </summary>
        /// <returns>The clamped value.</returns>
        /// <param name="value">Value.</param>
        private ResolutionSettingValue GetClampedValue(ResolutionSettingValue value) {
            // A value missing from the list clamps to the first entry. When the list is empty,
            // index 0 is not below Count, so the live screen size is used.
            var index = Math.Max(0, AvailableResolutions.FindIndex((res) => res.Equals(value)));
            return index < AvailableResolutions.Count ? AvailableResolutions[index] : new ResolutionSettingValue(Screen.width, Screen.height);
        }

        /// <summary>
        /// Stores a resolution setting value.
        /// </summary>
        public struct ResolutionSettingValue {
            public int width;
            public int height;

            /// <summary>
            /// Initializes a new instance of the <see cref="ResolutionSetting+ResolutionSettingValue"/> struct.
            /// </summary>
            /// <param name="width">Width.</param>
            /// <param name="height">Height.</param>
            public ResolutionSettingValue(int width, int height) {
                this.width = width;
                this.height = height;
            }

            /// <summary>
            /// Determines whether the specified <see cref="object"/> is equal to the current <see cref="ResolutionSetting+ResolutionSettingValue"/>.
            /// </summary>
            /// <param name="obj">The <see cref="object"/> to compare with the current <see cref="ResolutionSetting+ResolutionSettingValue"/>.</param>
            /// <returns><c>true</c> if the specified <see cref="object"/> is equal to the current
            /// <see cref="ResolutionSetting+ResolutionSettingValue"/>; otherwise, <c>false</c>.</returns>
            public override bool Equals(object obj) {
                if (! (obj is ResolutionSettingValue)) {
                    return false;
                }
                var other = (ResolutionSettingValue) obj;
                return other.width == width && other.height == height;
            }

            /// <summary>
            /// Serves as a hash function for a <see cref="ResolutionSetting+ResolutionSettingValue"/> object.
            /// </summary>
            /// <returns>A hash code for this instance that is suitable for use in hashing algorithms and data structures such as a hash table.</returns>
            public override int GetHashCode() {
                // Equals compares width and height, but the hash comes from the base struct
                // implementation.
                return base.GetHashCode();
            }

        }
    }
}
