/*
 * Plain data copy of the user settings. One constructor snapshots the current values from a
 * UserSettings, and ApplySettings writes them back. Enum settings are stored as ints. The field
 * initializers are the defaults, kept only when the parameterless constructor is used.
 */
namespace Dravotec.AV_Origin
{
    public class UserSettingsTO
    {
        public float MasterVolume = 1.0f;
        public float AmbienceVolume = 1.0f;
        public float MusicVolume = 1.0f;
        public float VoiceVolume = 1.0f;
        public bool InvertY;
        public bool Subtitles;
        public int AudioLanguage;
        public float Gamma;
        public float LookSensitivity;
        public string Language;
        public bool VSync;
        public int Quality = 3;
        public int AntiAliasing = 4;
        public int ImageEffects = 2;

        public UserSettingsTO()
        {
        }

        public UserSettingsTO(UserSettings settings)
        {
            // Gameplay
            InvertY = settings.InvertYAxis.CurrentValue;
            Subtitles = settings.EnableSubtitles.CurrentValue;
            // The property name AudioLanguge is used as it stands on UserSettings.
            AudioLanguage = (int) settings.AudioLanguge.CurrentValue;

            // Graphics
            Gamma = settings.Gamma.CurrentValue;
            LookSensitivity = settings.LookSensitivity.CurrentValue;

            // Sound
            MasterVolume = settings.MasterVolume.CurrentValue;
            AmbienceVolume = settings.AmbienceVolume.CurrentValue;
            MusicVolume = settings.MusicVolume.CurrentValue;
            VoiceVolume = settings.VoiceVolume.CurrentValue;

            // Language
            Language = settings.Language.CurrentValue;

            // Screen
            VSync = settings.VSync.CurrentValue;
            Quality = (int)settings.Quality.CurrentValue;
            AntiAliasing = (int)settings.AntiAliasing.CurrentValue;
            ImageEffects = (int)settings.ImageEffects.CurrentValue;
        }

        /// <summary>
        /// Each assignment goes through the setting's own setter. Settings that save on change
        /// therefore save and raise their events one by one, in the order written.
        /// </summary>
        public void ApplySettings(UserSettings settings)
        {
            // Gameplay
            settings.InvertYAxis.CurrentValue = InvertY;
            settings.EnableSubtitles.CurrentValue = Subtitles;
            settings.AudioLanguge.CurrentValue = (EAudioLanguage) AudioLanguage;

            // Graphics
            settings.Gamma.CurrentValue = Gamma;
            settings.LookSensitivity.CurrentValue = LookSensitivity;

            // Sound
            settings.MasterVolume.CurrentValue = MasterVolume;
            settings.AmbienceVolume.CurrentValue = AmbienceVolume;
            settings.MusicVolume.CurrentValue = MusicVolume;
            settings.VoiceVolume.CurrentValue = VoiceVolume;

            // Language
            settings.Language.CurrentValue = Language;
		    // A null or empty language leaves the setting marked as not set.
		    settings.Language.IsSet = !string.IsNullOrEmpty(Language);

            // Screen
            settings.VSync.CurrentValue = VSync;
            // The stored ints are cast to the enums here without any range check.
            settings.Quality.CurrentValue = (E5QualitySetting)Quality;
            settings.AntiAliasing.CurrentValue = (EOff4QualitySetting)AntiAliasing;
            settings.ImageEffects.CurrentValue = (E5QualitySetting)ImageEffects;
        }
    }
}
