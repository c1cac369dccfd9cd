using System;

namespace Dravotec
{
    /// <summary>
    /// Interface for a setting of the game that can be stored and loaded.
    /// </summary>
    public interface ISetting
    {
        /// <summary>
        /// Raised whenever the setting's value changes.
        /// </summary>
        event System.EventHandler<System.EventArgs> changedEvent;

        /// <summary>
        /// Gets the display name of the setting
        /// </summary>
        IString Name { get; }

        /// <summary>
        /// Gets whether the value of the setting has changed since the last save/load
        /// </summary>
        bool Changed { get; }

        /// <summary>
        /// Gets whether the setting is currently enabled or not
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Tells the setting to apply its current value
        /// </summary>
        void Apply();

        /// <summary>
        /// Tells the setting to save to its current value
        /// </summary>
        void Save();

        /// <summary>
        /// Tells the setting to revert to its last saved value
        /// </summary>
        void Revert();
    }
}
