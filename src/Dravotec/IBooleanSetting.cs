namespace Dravotec
{
    /// <summary>
    /// Interface for boolean settings
    /// </summary>
    public interface IBooleanSetting : ISetting
    {
        /// <summary>
        /// Gets the saved boolean value
        /// </summary>
        bool SavedValue { get; }

        /// <summary>
        /// Gets the currently displayed value of the setting
        /// </summary>
        bool CurrentValue { get; set; }
    }
}
