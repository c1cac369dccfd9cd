using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// An object that handles communications about the quality settings between the UserSettings and the platform.
    /// </summary>
    public class QualitySettingsController : IDisposable{

        private readonly UserSettings userSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="QualitySettingsController"/> class.
        /// </summary>
        /// <param name="userSettings">User settings.</param>
        /// <exception cref="ArgumentNullException">Thrown if the userSettings is null.</exception>
        public QualitySettingsController(UserSettings userSettings) {
            if (userSettings == null) {
                throw new ArgumentNullException("userSettings");
            }

            this.userSettings = userSettings;
            // Vsync follows the setting on change, reset and load; each subscription must be
            // removed in Dispose to avoid stale handlers.
            userSettings.VSync.changedEvent += HandleVSyncChangedEvent;
            userSettings.settingsResetEvent += HandleReloadSettingsEvent;
            userSettings.settingsLoadedEvent += HandleReloadSettingsEvent;
        }

        /// <summary>
        /// Performs any destruction that might be required by the system.
        /// </summary>
        public void Dispose() {
            userSettings.VSync.changedEvent -= HandleVSyncChangedEvent;
            userSettings.settingsResetEvent -= HandleReloadSettingsEvent;
            userSettings.settingsLoadedEvent -= HandleReloadSettingsEvent;
        }

        private void ApplyVSync() {
            // 1 syncs to every vertical blank; 0 turns vsync off.
            QualitySettings.vSyncCount = userSettings.VSync.CurrentValue ? 1 : 0;
        }

        private void HandleVSyncChangedEvent(object sender, System.EventArgs e) {
            ApplyVSync();
        }

        private void HandleReloadSettingsEvent(object sender, System.EventArgs e) {
            ApplyVSync();
        }
    
    }//class
}
