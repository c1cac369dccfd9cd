using System;
namespace Dravotec.AV_Origin
{
    /// <summary>
    /// An empty setting manager, used mainly in test scenes.
    /// </summary>
    public class EmptySettingManager : System.IDisposable, ISettingManager {

        private readonly UserSettings userSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="EmptySettingManager"/> class.
        /// </summary>
        /// <param name="userSettings">User settings.</param>
        /// <exception cref="ArgumentNullException">Thrown when any of the paramters are null.</exception>
        public EmptySettingManager(UserSettings userSettings) {
            if (userSettings == null) {
                throw new ArgumentNullException("userSettings");
            }

            this.userSettings = userSettings;
        }

#region IDisposable

        /// <summary>
        /// Performs any destruction that might be required by the system.
        /// </summary>
        public void Dispose() {
            // no vars used in EmptySettingManager to dispose
        }

#endregion

#region ISettingManager

        /// <summary>
        /// Called when closing an options category.
        /// </summary>
        public void OnCloseOptionsCategory() { 
            // Saves on every category close, with no confirmation step for any setting.
            userSettings.SaveCurrentSettings(false);
        }

        /// <summary>
        /// Called when closing the Options menu as a whole.
        /// NOTE: This is always called, even when the player hit the "Back" button and changed no settings.
        /// </summary>
        public void OnCloseOptions() { }
        /// <summary>
        /// Handles system behaviour.
        /// </summary>
        public void OnUpdate() { }

#endregion
    }//class
}
