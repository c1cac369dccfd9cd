using System;
using UnityEngine;
using UnityEngine.Audio;
using Dravotec.Common.ValueLerpers;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Handles everything related to the AudioMixer groups
    /// </summary>
    public class AudioMixerController : IDisposable
    {
        private readonly AudioMixer _audioMixer;

        private readonly AudioMixerGroupController _masterController;
        private readonly AudioMixerGroupController _musicController;
        private readonly AudioMixerGroupController _menuMusicController;
        private readonly AudioMixerGroupController _ambientController;
        private readonly AudioMixerGroupController _sfxController;
        private readonly AudioMixerGroupController _speechController;

        /// <summary>
        /// Main constructor
        /// </summary>
        /// <param name="mixer">The mixer that this controller controls</param>
        /// <param name="settings">The user settings that has the volume setting values</param>
        public AudioMixerController(AudioMixer mixer, UserSettings settings)
        {
            if (mixer == null)
            {
                throw new ArgumentNullException("mixer");
            }
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            _audioMixer = mixer;

            // Each group's exposed mixer parameter follows one user setting. The menu music shares
            // MusicVolume, and the sfx group follows AmbienceVolume.
            _masterController = new AudioMixerGroupController(mixer, "MasterVol", settings.MasterVolume);
            _musicController = new AudioMixerGroupController(mixer, "MusicVol", settings.MusicVolume);
            _menuMusicController = new AudioMixerGroupController(mixer, "MenuVol", settings.MusicVolume);
            _ambientController = new AudioMixerGroupController(mixer, "AmbientVol", settings.AmbienceVolume);
            _sfxController = new AudioMixerGroupController(mixer, "SfxVol", settings.AmbienceVolume);
            _speechController = new AudioMixerGroupController(mixer, "SpeechVol", settings.VoiceVolume);
        }

        /// <summary>
        /// Destructor; This is an AudioMixerController thing, not a Unity thing.
        /// </summary>
        public void Dispose()
        {
            // This unsubscribes every group from its setting's changedEvent, so disposed
            // controllers stop writing to the mixer.
            _masterController.Dispose();
            _musicController.Dispose();
            _menuMusicController.Dispose();
            _ambientController.Dispose();
            _sfxController.Dispose();
            _speechController.Dispose();
        }

        private void Awake()
        {
            
        }

        /// <summary>
        /// Main Unity Update function.
        /// </summary>
        public void OnUpdate()
        {
            _masterController.OnUpdate();
            _musicController.OnUpdate();
            _menuMusicController.OnUpdate();
            _ambientController.OnUpdate();
            _sfxController.OnUpdate();
            _speechController.OnUpdate();
        }

        /// <summary>
        /// Make all of the transitions to the in-game state.
        /// </summary>
        public void TransitionToInGame()
        {
            // The menu music fades out faster (1.5 s) than the game groups fade in (2.5 s), while
            // speech comes back almost at once.
            _menuMusicController.FadeOut(1.5f);
            _musicController.FadeIn(2.5f);
            _ambientController.FadeIn(2.5f);
            _sfxController.FadeIn(2.5f);
            _speechController.FadeIn(0.25f);
        }

        /// <summary>
        /// Make all of the transitions to the in-menu state.
        /// </summary>
        public void TransitionToMenu()
        {
            _menuMusicController.FadeIn(1.5f);
            _musicController.FadeOut(1.5f);
            _ambientController.FadeOut(1.5f);
            _sfxController.FadeOut(1.5f);
            _speechController.FadeOut(1.5f);
        }

        /// <summary>
        /// Make all of the transitions to the loading state.
        /// </summary>
        /// <param name="duration">The duration to fade all of the sounds down for</param>
        public void TransitionToLoading(float duration)
        {
            _musicController.FadeOut(duration);
            _menuMusicController.FadeOut(duration);
            _ambientController.FadeOut(duration);
            _sfxController.FadeOut(duration);
            _speechController.FadeOut(duration);
        }

        /// <summary>
        /// A blend time of 0 silences every group except master right away.
        /// </summary>
        public void SetToToLoading()
        {
            _musicController.FadeOut(0);
            _menuMusicController.FadeOut(0);
            _ambientController.FadeOut(0);
            _sfxController.FadeOut(0);
            _speechController.FadeOut(0);
        }
    }

    /// <summary>
    /// Handles AudioMixer groups' volume
    /// </summary>
    public class AudioMixerGroupController : IDisposable
    {
        private readonly AudioMixer _mixer;
        private readonly string _volumeParamName;
        private readonly FloatSetting _volumeSetting;

        private FloatLerper _fadeLerper;

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="mixer">The mixer owning this group</param>
        /// <param name="volumeParamName">The name of the volume parameter of this group within the mixer</param>
        /// <param name="volumeSetting">The volume setting of the group</param>
        public AudioMixerGroupController(AudioMixer mixer, string volumeParamName, FloatSetting volumeSetting)
        {
            if (mixer == null)
            {
                throw new ArgumentNullException("mixer");
            }
            if (volumeParamName == null)
            {
                throw new ArgumentNullException("volumeParamName");
            }

            _mixer = mixer;
            _volumeParamName = volumeParamName;
            _volumeSetting = volumeSetting;
            // The fade factor starts at 1, so a new group is at full setting volume.
            _fadeLerper = new FloatLerper(1.0f, false);

            if (_volumeSetting != null)
            {
                _volumeSetting.changedEvent += HandleVolumeChangedEvent;
            }

            // Applies the volume right away so the mixer matches the setting before the first
            // update.
            UpdateVolume();
        }

        /// <summary>
        /// Destructor; this is an AudioMixer thing, not a Unity thing.
        /// </summary>
        public void Dispose()
        {
            if (_volumeSetting != null)
            {
                _volumeSetting.changedEvent -= HandleVolumeChangedEvent;
            }
        }

        /// <summary>
        /// Update function, to be called every frame.
        /// </summary>
        public void OnUpdate()
        {
            float oldValue = _fadeLerper.Value;

            // Unscaled time keeps fades running while the game is paused or time is scaled.
            _fadeLerper.OnUpdate(Time.unscaledDeltaTime);

            // The mixer is only written while the fade value is changing.
            if (oldValue != _fadeLerper.Value)
            {
                UpdateVolume();
            }
        }

        /// <summary>
        /// Fade in over time.
        /// </summary>
        /// <param name="blendTime">The blend time to fade in over</param>
        public void FadeIn(float blendTime)
        {
            _fadeLerper.BlendTo(1.0f, blendTime);
        }

        /// <summary>
        /// Fade out over time.
        /// </summary>
        /// <param name="blendTime">The blend time to fade out over</param>
        public void FadeOut(float blendTime)
        {
            _fadeLerper.BlendTo(0.0f, blendTime);
        }

        private void UpdateVolume()
        {
            // Without a setting, the group uses only the fade factor.
            float linearVolume = _volumeSetting == null ? 1.0f : _volumeSetting.CurrentValue;
            linearVolume *= _fadeLerper.Value;

            _mixer.SetFloat(_volumeParamName, LinearToDecibel(linearVolume));
        }

        private float LinearToDecibel(float linear)
        {
            // For example, 1 gives 0 dB and 0.5 gives about -6 dB. Zero is mapped to -144 dB,
            // because Log10(0) would be negative infinity.
            return (linear != 0) ? 20.0f * Mathf.Log10(linear) : -144.0f;
        }

        private void HandleVolumeChangedEvent(object sender, EventArgs e)
        {
            UpdateVolume();
        }
    }
}
