namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for settings that have a sequence of options
    /// </summary>
    public interface ISequentialSetting : ISetting
    {
        /// <summary>
        /// Gets a value indicating whether the setting can be increased to a next value
        /// </summary>
        bool CanIncrease { get; }

        /// <summary>
        /// Gets a value indicating whether the setting can be decreased to a previous value
        /// </summary>
        bool CanDecrease { get; }

        /// <summary>
        /// Gets the name/displayname of the current value
        /// </summary>
        IString CurrentValueName { get; }

        /// <summary>
        /// Tell the setting it should move to the next value.
        /// </summary>
        void Increase();

        /// <summary>
        /// Tell the setting it should move to the previous value.
        /// </summary>
        void Decrease();
    }
}
