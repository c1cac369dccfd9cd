using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for classes that manage the different settings sections
    /// </summary>
    public interface ISettingManager : IDisposable
    {
        /// <summary>
        /// Called if the player has exited a category, so categories can reset view states
        /// </summary>
        void OnCloseOptionsCategory();

        /// <summary>
        /// Called if the player has exited the option screen.
        /// </summary>
        void OnCloseOptions();

        /// <summary>
        /// Called every frame. Can be used to update.
        /// </summary>
        void OnUpdate();
    }
}
