/*
 * Holds inspector-configured groups of audio clips for each animation event and hands one chosen
 * clip per activating group to a caller's callback. Awake initializes every group, which draws
 * each randomness counter and builds each surface-keyed dictionary, so it must run before any
 * Handle method. Handle methods loop over their groups, ask each group whether it plays this time,
 * then pick a random clip from either a flat array or the array stored for a surface name. Landing
 * first chooses one of three group arrays by fall speed and falls back to a "Default" surface
 * entry when the given surface has no clips.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class AnimEventSettings : MonoBehaviour
    {
        /// <summary>
        /// Called once for every group that activates, so a single event can produce several clips;
        /// FireAudioSettingCallbacks may pass null when a group has no clips.
        /// </summary>
        public delegate void OnAudioSetting(AudioClip clip);

        /// <summary>
        /// Base group whose only job is gating playback through its RandomnessSettings; subclasses
        /// add how a clip is chosen.
        /// </summary>
        [System.Serializable]
        private class BaseEventSettings
        {
            [SerializeField]
            private RandomnessSettings _randomnessSettings;

            public virtual void Initialize()
            {
                _randomnessSettings.Initialize();
            }

            public virtual bool ShouldActivate()
            {
                return _randomnessSettings.ShouldActivate();
            }
        }

        [System.Serializable]
        private class AudioEventSettings : BaseEventSettings
        {
            [SerializeField]
            private AudioClip[] _audioClips;

            /// <summary>
            /// Returns null for a missing or empty array; the integer Random.Range excludes its
            /// upper bound, so the index stays within 0 to Length - 1.
            /// </summary>
            public AudioClip GetRandomAudioClip()
            {
                if (_audioClips == null)
                {
                    return null;
                }

                if (_audioClips.Length == 0)
                {
                    return null;
                }

                return _audioClips[Random.Range(0, _audioClips.Length)];
            }
        }

        [System.Serializable]
        private class SurfaceAudioEventSettings : BaseEventSettings
        {
            /// <summary>
            /// One inspector row pairing a surface name with the clips for that surface.
            /// </summary>
            [System.Serializable]
            private class SurfaceSettingsObject
            {
                [SerializeField]
                public string surface;
                [SerializeField]
                public AudioClip[] _settings;
            }
            [SerializeField]
            private SurfaceSettingsObject[] _settings;

            /// <summary>
            /// Built by Initialize and null until it runs, so GetSettingsForSurface depends on
            /// Awake having run first.
            /// </summary>
            private Dictionary<string, AudioClip[]> _settingsPerSurface;

            /// <exception cref="System.ArgumentException">Thrown when key already exists.</exception>
            public override void Initialize()
            {
                base.Initialize();

                _settingsPerSurface = new Dictionary<string, AudioClip[]>();

                for (int i = 0; i < _settings.Length; i++)
                {
                    // Dictionary.Add throws on a duplicate surface name, as documented above, and
                    // also throws on a null surface name.
                    _settingsPerSurface.Add(_settings[i].surface, _settings[i]._settings);
                }
            }

            public AudioClip[] GetSettingsForSurface(string surface)
            {
                AudioClip[] settings = null;

                // An unknown surface yields null, which the callers treat the same as an empty
                // clip array; a null surface argument makes TryGetValue throw.
                if (_settingsPerSurface.TryGetValue(surface, out settings)) 
                {
                    return settings;
                }

                return null;
            }
        }

        /// <summary>
        /// When _playAlways is false, the group activates once every N calls, where N is redrawn
        /// from _minCall to _maxCall inclusive after each activation.
        /// </summary>
        [System.Serializable]
        private class RandomnessSettings
        {
            [SerializeField]
            private bool _playAlways = true;
            [SerializeField]
            private int _minCall = 3;
            [SerializeField]
            private int _maxCall = 5;

            private int _callsLeft;

            public void Initialize()
            {
                // The +1 makes _maxCall reachable because the integer Random.Range excludes its
                // maximum; the defaults 3 and 5 give N of 3, 4 or 5.
                _callsLeft = Random.Range(_minCall, _maxCall + 1);
            }

            public bool ShouldActivate()
            {
                if (_playAlways)
                {
                    return true;
                }

                // With _callsLeft at 3, the first two calls reach 2 and 1 and return false, and
                // the third reaches 0, returns true and draws a new count. A minimum of 0 or less
                // can draw a count that fires on the next call.
                _callsLeft--;
                if (_callsLeft <= 0)
                {
                    _callsLeft = Random.Range(_minCall, _maxCall + 1);
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Each array element is an independent group with its own randomness, so several groups
        /// can play together on one event.
        /// </summary>
        [SerializeField]
        private AudioEventSettings[] _startJumpSettings;
        [SerializeField]
        private AudioEventSettings[] _hangPullUpSettings;
        [SerializeField]
        private AudioEventSettings[] _hangReleaseSettings;
        [SerializeField]
        private AudioEventSettings[] _pullFinishSettings;

        [SerializeField]
        private SurfaceAudioEventSettings[] _hangStartShimmySettings;
        [SerializeField]
        private SurfaceAudioEventSettings[] _hangImpactEvent;

        [Header("Landing Settings")]
        [SerializeField]
        private SurfaceAudioEventSettings[] _landSoftSettings; // 0.5 - 1.0
        [SerializeField]
        private SurfaceAudioEventSettings[] _landMediumSettings; // 1.0 - 2.0
        [SerializeField]
        private SurfaceAudioEventSettings[] _landHardSettings; // > 2.0

        [SerializeField]
        private AudioEventSettings[] _landPostZiplineSettings;

        /// <summary>
        /// Initialization is per group so every group gets its own call counter and surface
        /// dictionary; a null array here would throw before later arrays are initialized.
        /// </summary>
        private void Awake()
        {
            for (int i = 0; i < _startJumpSettings.Length; i++)
            {
                _startJumpSettings[i].Initialize();
            }

            for (int i = 0; i < _hangPullUpSettings.Length; i++)
            {
                _hangPullUpSettings[i].Initialize();
            }

            for (int i = 0; i < _hangReleaseSettings.Length; i++)
            {
                _hangReleaseSettings[i].Initialize();
            }

            for (int i = 0; i < _pullFinishSettings.Length; i++)
            {
                _pullFinishSettings[i].Initialize();
            }

            for (int i = 0; i < _hangStartShimmySettings.Length; i++)
            {
                _hangStartShimmySettings[i].Initialize();
            }

            for (int i = 0; i < _hangImpactEvent.Length; i++)
            {
                _hangImpactEvent[i].Initialize();
            }

            for (int i = 0; i < _landSoftSettings.Length; i++)
            {
                _landSoftSettings[i].Initialize();
            }

            for (int i = 0; i < _landMediumSettings.Length; i++)
            {
                _landMediumSettings[i].Initialize();
            }

            for (int i = 0; i < _landHardSettings.Length; i++)
            {
                _landHardSettings[i].Initialize();
            }

            for (int i = 0; i < _landPostZiplineSettings.Length; i++)
            {
                _landPostZiplineSettings[i].Initialize();
            }
        }

        public void HandleStartJumpSettings(OnAudioSetting onAudioCallback)
        {
            FireAudioSettingCallbacks(_startJumpSettings, onAudioCallback);
        }

        public void HandleHangPullUpSettings(OnAudioSetting onAudioCallback)
        {
            FireAudioSettingCallbacks(_hangPullUpSettings, onAudioCallback);
        }

        public void HandleHangReleaseSettings(OnAudioSetting onAudioCallback)
        {
            FireAudioSettingCallbacks(_hangReleaseSettings, onAudioCallback);
        }

        public void HandlePullFinishSettings(OnAudioSetting onAudioCallback)
        {
            FireAudioSettingCallbacks(_pullFinishSettings, onAudioCallback);
        }

        public void HandleLandPostZiplineSettings(OnAudioSetting onAudioCallback)
        {
            FireAudioSettingCallbacks(_landPostZiplineSettings, onAudioCallback);
        }

        /// <summary>
        /// With playAlways true, ShouldActivate is skipped entirely, so the groups' call counters
        /// do not advance for that call.
        /// </summary>
        public void HandleHangStartShimmySettings(string surface, bool playAlways, OnAudioSetting onAudioCallback)
        {
            FireAudioSettingPerSurfaceCallbacks(surface, playAlways, _hangStartShimmySettings, onAudioCallback);
        }

        public void HandleHangImpactSettings(string surface, OnAudioSetting onAudioCallback)
        {
            // Impacts always pass through the randomness gate, unlike shimmy starts, which the
            // caller can force.
            FireAudioSettingPerSurfaceCallbacks(surface, false, _hangImpactEvent, onAudioCallback);
        }

        /// <summary>
        /// Picks one tier by fall speed: 2.5 gives hard, 1.5 gives medium, 0.7 gives soft, and 0.5
        /// or below plays nothing and returns early.
        /// </summary>
        public void HandleFallLandSettings(string surface, float fallSpeed, OnAudioSetting onAudioCallback)
        {
            SurfaceAudioEventSettings[] settings = null;

            if (fallSpeed > 2)
            {
                settings = _landHardSettings;
            }
            else if (fallSpeed > 1)
            {
                settings = _landMediumSettings;
            }
            else if (fallSpeed > .5f)
            {
                settings = _landSoftSettings;
            }

            if (settings == null)
            {
                return;
            }

            for (int i = 0; i < settings.Length; i++)
            {
                if (settings[i].ShouldActivate())
                {
                    var audioSettings = settings[i].GetSettingsForSurface(surface);
                    if (audioSettings != null && audioSettings.Length > 0)
                    {
                        onAudioCallback(audioSettings[Random.Range(0, audioSettings.Length)]);
                    }
                    else
                    {
                        // Only the landing path retries with the "Default" surface key; the shimmy
                        // and impact path plays nothing for an unknown surface.
                        audioSettings = settings[i].GetSettingsForSurface("Default");

                        if (audioSettings != null && audioSettings.Length > 0)
                        {
                            onAudioCallback(audioSettings[Random.Range(0, audioSettings.Length)]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The callback is invoked even when the group yields a null clip, so the receiver must
        /// tolerate null.
        /// </summary>
        private void FireAudioSettingCallbacks(AudioEventSettings[] audioSettings, OnAudioSetting onAudioCallback)
        {
            if (audioSettings == null)
            {
                return;
            }

            for (int i = 0; i < audioSettings.Length; i++)
            {
                if (audioSettings[i].ShouldActivate())
                {
                    onAudioCallback(audioSettings[i].GetRandomAudioClip());
                }
            }
        }

        private void FireAudioSettingPerSurfaceCallbacks(string surface, bool playAlways, SurfaceAudioEventSettings[] audioSettings, OnAudioSetting onAudioCallback)
        {
            if (audioSettings == null)
            {
                return;
            }

            for (int i = 0; i < audioSettings.Length; i++)
            {
                // The short-circuit means ShouldActivate, and with it the counter update, runs
                // only when playAlways is false.
                if (playAlways || audioSettings[i].ShouldActivate())
                {
                    var settings = audioSettings[i].GetSettingsForSurface(surface);
                    if (settings != null && settings.Length > 0)
                    {
                        onAudioCallback(settings[Random.Range(0, settings.Length)]);
                    }
                }
            }
        }
    }
}
