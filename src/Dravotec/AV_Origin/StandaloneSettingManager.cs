/*
 * Confirms screen resolution and fullscreen changes with a timed keep-or-revert dialog, and saves
 * the other user settings when an options category closes. When either value changed,
 * OnCloseOptionsCategory applies it at once, starts a ten-second countdown and opens a dialog
 * whose message embeds the countdown text; Yes saves and No reverts. OnUpdate must run every frame
 * to tick the countdown, and when it runs out it closes the dialog and reverts. Both the save and
 * revert paths first save a changed quality setting and show a restart notice. VSync is left to an
 * owned QualitySettingsController, which Dispose releases.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dravotec;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A standalone settings manager.
    /// </summary>
    public class StandaloneSettingManager : System.IDisposable, ISettingManager {
        
        private readonly UserSettings userSettings;
        private readonly IDialogController dialogController;
        private readonly QualitySettingsController qualitySettingsController;

        /// <summary>
        /// The same instance is embedded in the dialog message, so SetResolutionTimer changes its
        /// Text rather than replacing the object.
        /// </summary>
        private StaticString timerString = new StaticString(string.Empty);

        /// <summary>
        /// A negative value means no countdown is running; OnUpdate only ticks while it is zero or
        /// above, and both save and revert set it back to -1.
        /// </summary>
        private float resolutionTimer = -1f;
        /// <summary>
        /// Initializes a new instance of the <see cref="StandaloneSettingManager"/> class.
        /// </summary>
        /// <param name="userSettings">User settings.</param>
        /// <param name="dialogController">Dialog controller.</param>
        public StandaloneSettingManager(UserSettings userSettings, 
                                        IDialogController dialogController) {
            if (userSettings == null) {
                throw new ArgumentNullException("userSettings");
            }
            if (dialogController == null) {
                throw new ArgumentNullException("dialogController");
            }

            this.userSettings = userSettings;
            this.dialogController = dialogController;
            this.qualitySettingsController = new QualitySettingsController(userSettings);
        }

#region IDisposable

        /// <summary>
        /// Performs any destruction that might be required by the system.
        /// </summary>
        public void Dispose() {
            qualitySettingsController.Dispose();
        }

#endregion

#region ISettingManager

        /// <summary>
        /// Called when closing an options category.
        /// </summary>
        public void OnCloseOptionsCategory() {
            // Confirm resolution and fullscreen.
            if (userSettings.Resolution.Changed || userSettings.Fullscreen.Changed) {
                // The new resolution is applied before asking, so the player sees it while
                // deciding; if it is declined, RevertResolution applies the saved values again.
                ApplyResolution();
                SetResolutionTimer(10f);
                Dictionary<IString, Action> dict = new Dictionary<IString, Action>{
                    { AVLocalization.YesString, () => { SaveSettings(); } },
                    { AVLocalization.NoString, () => { RevertResolution(); } }
                };
                dialogController.OpenDialog(new DialogInfo(null, CompositeString.Create("{0} ({1})", new LocalizedString("DIALOG_KEEP_CHANGES_MESSAGE", "interface"),
                                                                                                     timerString),
                                                               null,
                                                               dict));
                                          
            } else {
                SaveSettings();
            }
        }

        /// <summary>
        /// Called when closing the Options menu as a whole.
        /// NOTE: This is always called, even when the player hit the "Back" button and changed no settings.
        /// </summary>
        public void OnCloseOptions() { }
        /// <summary>
        /// Handles system behaviour.
        /// </summary>
        public void OnUpdate() {
            // Example: with 10 seconds left and a deltaTime of 0.016, the timer drops to 9.984 and
            // the text still shows 10; once the timer goes below zero, any open dialog is closed
            // and the resolution reverted.
            if (resolutionTimer >= 0f) {
                SetResolutionTimer(resolutionTimer - Time.deltaTime);
                if (resolutionTimer < 0f) {
                    if (dialogController.IsOpen) {
                        dialogController.CloseDialog();
                    }
                    RevertResolution();
                }
            }
        }
        
        private void ApplyResolution() {
            Screen.SetResolution(userSettings.Resolution.CurrentWidth, userSettings.Resolution.CurrentHeight, userSettings.Fullscreen.CurrentValue);
        }
        
        private void SaveSettings() {
            ApplyQualityChanged();
            // Clearing the timer here stops OnUpdate from reverting after the player has accepted.
            this.resolutionTimer = -1f;
            userSettings.Resolution.Save();
            userSettings.Fullscreen.Save();
            userSettings.SaveCurrentSettings(false);
        }
        
        private void RevertResolution() {
            ApplyQualityChanged();
            this.resolutionTimer = -1f;
            userSettings.Resolution.Revert();
            userSettings.Fullscreen.Revert();
            // Revert only resets the stored values, so the screen has to be set again to the saved
            // resolution and fullscreen mode.
            ApplyResolution();
        }
        
        private void ApplyQualityChanged() {
            // A changed quality setting is saved on both paths, and the player is then told by a
            // dialog that a restart is needed.
            if (userSettings.Quality.Changed) {
                userSettings.Quality.Save();
                Dictionary<IString, Action> dict = new Dictionary<IString, Action> { { new LocalizedString("OK", "interface"), () => { } } };
                dialogController.OpenDialog(new DialogInfo(null, new LocalizedString("DIALOG_OPTIONS_RESTART", "interface"), null, dict));
            }
        }

        private void SetResolutionTimer(float time) {
            resolutionTimer = time;
            // The value is rounded up, so 0.3 seconds left still shows 1, and a time between -1
            // and 0 shows 0.
            timerString.Text = ((int) System.Math.Ceiling(time)).ToString();
        }

#endregion
    }//class
}//Dravotec.AV_Origin
