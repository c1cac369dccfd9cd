namespace Dravotec
{
    /// <summary>
    /// Interface for float settings
    /// </summary>
    public interface IFloatSetting : ISetting
    {
        /// <summary>
        /// Gets or sets the minimum value the setting should support
        /// </summary>
        float MinValue { get; set; }

        /// <summary>
        /// Gets or sets the maximum value the setting should support
        /// </summary>
        float MaxValue { get; set; }

        /// <summary>
        /// Gets or sets the increase/decrease every time the setting value is changed
        /// </summary>
        float StepDelta { get; set; }

        /// <summary>
        /// Gets the Saved float value
        /// </summary>
        float SavedValue { get; }

        /// <summary>
        /// Gets or sets the currently displayed value of the setting
        /// </summary>
        float CurrentValue { get; set; }
    }
}
