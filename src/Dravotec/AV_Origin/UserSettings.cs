/*
 * Holds every user-adjustable game setting as a typed setting object and moves their values to and
 * from storage as a UserSettingsTO. The constructor builds the settings, groups them into per-type
 * lists and AllSettings, and applies defaults read from a JSON resource. Only then does it
 * subscribe to each setting's changed event, which marks the set dirty. Saving and loading go
 * through an IDataStorageStrategy with result callbacks. isSaving and isLoading keep at most one
 * operation of each kind in flight, and a save requested during a save runs again when the first
 * one finishes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Handles reading and saving user defined settings.
    /// </summary>
    public class UserSettings
    {
        #region Constants

        /// <summary>
        /// This storage key is used by every HasData, Load and Save call here; the title is passed
        /// only with Save.
        /// </summary>
        public const String _savedUserSettingsKey = "AVUserSettings";
        private const String _savedUserSettingsTitle = "User settings";

        private const String _defaultSettingsResourcePath = "DefaultSettings";

        #endregion

        #region Events

        /// <summary>
        /// settingsChangedEvent fires on every change of any subscribed setting. The others report
        /// resets to defaults, successful loads with data, and save outcomes.
        /// </summary>
        public event EventHandler<EventArgs> settingsChangedEvent;
        public event EventHandler<EventArgs> settingsSavedEvent;
        public event EventHandler<EventArgs> settingsLoadedEvent;
        public event EventHandler<EventArgs> settingsResetEvent;
        public event EventHandler<EventArgs> settingsSaveFailedEvent;

        #endregion

        #region Variables

        /// <summary>
        /// _defaultUserSettingsTO is read once in the constructor and reapplied on a reset or a
        /// failed load. _currentUserSettingsTO holds the last applied or saved snapshot.
        /// </summary>
        private UserSettingsTO _defaultUserSettingsTO;
        private UserSettingsTO _currentUserSettingsTO;

        private IDataStorageStrategy _dataStorageStrategy;
        /// <summary>
        /// A single container is reused for both saving and loading; Load fills its Data, which
        /// OnDataStorageLoadResult then applies.
        /// </summary>
        private JsonUtilityStorableData<UserSettingsTO> _storableData;

        private Boolean isLoading = false;
        private Boolean isSaving = false;
        /// <summary>
        /// Set when SaveCurrentSettings is called while a save is in flight, so
        /// OnDataStorageSaveResult starts one more save after that save finishes.
        /// </summary>
        private Boolean initiateNewSaveDirectly = false;
    
        /// <summary>
        /// Callback of the current LoadSavedSettings call. It gets (true, true) when saved data was
        /// applied, (true, false) when none was found or the load failed, and (false, false) when
        /// the existence check failed.
        /// </summary>
        private OnUserSettingsLoaded _onLoadedCallback = null;

        private SavegameManager<AVSaveGameTO> _savegameManager = null;

        /// <summary>
        /// Dirty flag: it is set by any setting change and cleared when a save starts, so a
        /// non-forced save only writes after something has changed.
        /// </summary>
        private bool settingsChanged = false;

        #endregion

        #region Properties

        public BooleanSetting InvertYAxis { get; private set; }
        public BooleanSetting EnableSubtitles { get; private set; }

        public EnumSetting<EAudioLanguage> AudioLanguge { get; private set; }
        public FloatSetting Gamma { get; private set; }
        public FloatSetting LookSensitivity { get; private set; }

        public FloatSetting MasterVolume { get; private set; }
        public FloatSetting AmbienceVolume { get; private set; }
        public FloatSetting MusicVolume { get; private set; }
        public FloatSetting VoiceVolume { get; private set; }

        public LanguageSetting Language { get; private set; }
        public ResolutionSetting Resolution { get; private set; }

        public BooleanSetting Fullscreen { get; private set; }
        public BooleanSetting VSync { get; private set; }
        public EnumSetting<E5QualitySetting> Quality { get; private set; }
        public EnumSetting<EOff4QualitySetting> AntiAliasing { get; private set; }
        public EnumSetting<E5QualitySetting> ImageEffects { get; private set; }

        /// <summary>
        /// Collection of all the boolean settings.
        /// </summary>
        public List<IBooleanSetting> BooleanSettings { get; private set; }

        /// <summary>
        /// Collection of all the float settings.
        /// </summary>
        public List<IFloatSetting> FloatSettings { get; private set; }

        /// <summary>
        /// Collection of all the sequential settings.
        /// </summary>
        public List<ISequentialSetting> SequentialSettings { get; private set; }

        /// <summary>
        /// Collection of all the settings.
        /// </summary>
        public List<ISetting> AllSettings { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// All three arguments are checked before any state is set; languageSelector goes only to
        /// the LanguageSetting.
        /// </summary>
        public UserSettings(IDataStorageStrategy storageStrategy, LanguageSelector languageSelector, SavegameManager<AVSaveGameTO> savegameManager)
        {
            if (storageStrategy == null)
            {
                throw new ArgumentNullException("storageStrategy");
            }
            if (languageSelector == null)
            {
                throw new ArgumentNullException("languageSelector");
            }

            if (savegameManager == null)
            {
                throw new ArgumentNullException("savegameManager");
            }

            _dataStorageStrategy = storageStrategy;
            _savegameManager = savegameManager;

            _storableData = new JsonUtilityStorableData<UserSettingsTO>();

            //Loading default settings file
            TextAsset defaultSettingsJSON = Resources.Load(_defaultSettingsResourcePath) as TextAsset;
            // Resources.Load with an as cast yields null when the resource is missing or is not a
            // TextAsset. Construction stops with InvalidOperationException when no defaults come
            // back, because resets and failed loads fall back to them.
            _defaultUserSettingsTO = JSonLoader.LoadFile<UserSettingsTO>(defaultSettingsJSON);

            if (_defaultUserSettingsTO == null)
            {
                throw new InvalidOperationException("Failed to load default settings");
            }

            #region Boolean settings

            InvertYAxis = new BooleanSetting(new LocalizedString("OPTION_INVERT_Y_AXIS", "interface"), true, false);
            EnableSubtitles = new BooleanSetting(new LocalizedString("OPTION_SUBTITLES", "interface"), true, true);

            // The final argument is a callback that returns true only while the game state reports
            // IsLoaded as false.
            AudioLanguge = new EnumSetting<EAudioLanguage>(new LocalizedString("OPTION_AUDIO_LANGUAGE", "interface"),
                true,
                EAudioLanguage.INT,
                new List<IString>()
                {
                    new LocalizedString("LANGUAGE_INT", "interface")
                },
                () => !GameBehaviour.GetGameBehaviour().GameState.IsLoaded);

            #endregion

            #region Float settings

            Gamma = new FloatSetting(new LocalizedString("OPTION_BRIGHTNESS", "interface"), true, 1.0f, 0.5f, 1.5f, 0.05f);
            LookSensitivity = new FloatSetting(new LocalizedString("OPTION_LOOK_SENSITIVITY", "interface"), true, 1.0f, 0.1f, 3.0f, 0.2f);

            MasterVolume = new FloatSetting(new LocalizedString("OPTION_MASTER_VOLUME", "interface"), true, 1.0f, 0.0f, 1.0f, 0.1f);
            AmbienceVolume = new FloatSetting(new LocalizedString("OPTION_AMBIENCE_VOLUME", "interface"), true, 1.0f, 0.0f, 1.0f, 0.1f);
            MusicVolume = new FloatSetting(new LocalizedString("OPTION_MUSIC_VOLUME", "interface"), true, 0.7f, 0.0f, 1.0f, 0.1f);
            VoiceVolume = new FloatSetting(new LocalizedString("OPTION_VOICE_VOLUME", "interface"), true, 1.0f, 0.0f, 1.0f, 0.1f);

            #endregion

            #region Sequential settings

            Language = new LanguageSetting(new LocalizedString("OPTIONS_LANGUAGE", "interface"), true, languageSelector);
            Resolution = new ResolutionSetting(new LocalizedString("OPTION_RESOLUTION", "interface"), 1280, 720);
            Fullscreen = new BooleanSetting(new LocalizedString("OPTION_FULLSCREEN", "interface"), false, true);
            VSync = new BooleanSetting(new LocalizedString("OPTION_VSYNC", "interface"), true, false);
            Quality = new EnumSetting<E5QualitySetting>(new LocalizedString("OPTION_QUALITY_LEVEL", "interface"),
                false,
                E5QualitySetting.High,
                new List<IString>()
                {
                    new LocalizedString("VERY_LOW", "interface"),
                    new LocalizedString("LOW", "interface"),
                    new LocalizedString("MEDIUM", "interface"),
                    new LocalizedString("HIGH", "interface"),
                    new LocalizedString("VERY_HIGH", "interface")
                });
            AntiAliasing = new EnumSetting<EOff4QualitySetting>(new LocalizedString("OPTION_ANTIALIASING", "interface"),
                true,
                EOff4QualitySetting.Very_High,
                new List<IString>()
                {
                    new LocalizedString("OFF", "interface"),
                    new LocalizedString("LOW", "interface"),
                    new LocalizedString("MEDIUM", "interface"),
                    new LocalizedString("HIGH", "interface"),
                    new LocalizedString("VERY_HIGH", "interface")
                });
            ImageEffects = new EnumSetting<E5QualitySetting>(new LocalizedString("OPTION_IMAGE_EFFECTS", "interface"),
                true,
                E5QualitySetting.Medium,
                new List<IString>()
                {
                    new LocalizedString("VERY_LOW", "interface"),
                    new LocalizedString("LOW", "interface"),
                    new LocalizedString("MEDIUM", "interface"),
                    new LocalizedString("HIGH", "interface"),
                    new LocalizedString("VERY_HIGH", "interface"),
                });

            #endregion

            #region Settings lists

            // Fullscreen and VSync are created among the sequential settings but, being
            // BooleanSettings, go in this list. MenuOptionView picks a setting's view by its type,
            // not by which list holds it.
            BooleanSettings = new List<IBooleanSetting>() 
            {
                InvertYAxis,
                EnableSubtitles,
                Fullscreen,
                VSync
            };

            FloatSettings = new List<IFloatSetting>() 
            {
                Gamma,
                LookSensitivity,
                MasterVolume,
                AmbienceVolume,
                MusicVolume,
                VoiceVolume
            };

            SequentialSettings = new List<ISequentialSetting>() 
            {
                AudioLanguge,
                Language,
                Resolution,
                Quality,
                AntiAliasing,
                ImageEffects
            };

            #endregion

            #region All settings

            // Built as booleans, then floats, then sequential settings: 4 + 6 + 6 = 16 entries.
            // ConvertAll only widens each element to ISetting.
            AllSettings = new List<ISetting>();
            AllSettings.AddRange(BooleanSettings.ConvertAll<ISetting>((IBooleanSetting setting) => { return setting; }));
            AllSettings.AddRange(FloatSettings.ConvertAll<ISetting>((IFloatSetting setting) => { return setting; }));
            AllSettings.AddRange(SequentialSettings.ConvertAll<ISetting>((ISequentialSetting setting) => { return setting; }));

            #endregion

            // Defaults are applied before subscribing, so any changed events raised while they are
            // applied don't set settingsChanged or raise settingsChangedEvent.
            LoadDefaultSettings();
            SubscribeToSettingChangedEvents();
        }

        #endregion

        #region Private methods

        private void SubscribeToSettingChangedEvents()
        {
            // Both methods walk AllSettings, so a setting missing from that list would not set
            // settingsChanged when it changes.
            AllSettings.ForEach((ISetting setting) => { setting.changedEvent += HandleSettingChangedEvent; });
        }

        private void UnsubscribeFromSettingChangedEvents()
        {
            AllSettings.ForEach((ISetting setting) => { setting.changedEvent -= HandleSettingChangedEvent; });
        }

        #endregion Private methods

        #region Public methods

        /// <summary>
        /// Public reset: unlike the call in the constructor, it runs with change handlers attached,
        /// so any changed events raised while applying mark the settings dirty. settingsResetEvent
        /// follows.
        /// </summary>
        public void LoadDefaultSettings()
        {
            ApplySettings(_defaultUserSettingsTO);
            EventHelper.RaiseEvent(this, settingsResetEvent);
        }

        /// <summary>
        /// Applies the specified settings as current settings.
        /// </summary>
        /// <param name="settings">The settings to apply.</param>
        private void ApplySettings(UserSettingsTO settings)
        {
            // The reference itself is stored, so after a reset _currentUserSettingsTO is the
            // defaults object until the next save builds a fresh snapshot. settings.ApplySettings
            // then receives this object, and Save is called on every setting in AllSettings.
            _currentUserSettingsTO = settings;
            settings.ApplySettings(this);
            AllSettings.ForEach((ISetting setting) => setting.Save());
        }

        /// <summary>
        /// Saves the current settings to disk.
        /// </summary>
        /// <param name="forceSaving">Always save, even if settings seem to be unchanged.</param>
        public void SaveCurrentSettings(Boolean forceSaving = false)
        {
            // When the savegame manager disables saving, the call returns before touching any
            // flag, so settingsChanged stays set and a later save still writes.
            if (_savegameManager.SavingDisabled)
            {
                Debug.LogWarning("SaveCurrentSettings skipped; saving has been disabled");
                return;
            }

            if (isSaving == false)
            {
                // The dirty flag is cleared when the save starts, not when it ends, so changes
                // made during the save set it again for the follow-up save.
                if (settingsChanged || forceSaving)
                {
                    settingsChanged = false;
                    isSaving = true;
                    // A fresh snapshot is built from the settings' current values and placed in
                    // the shared container before Save is handed the result callback.
                    _currentUserSettingsTO = new UserSettingsTO(this);

                    _storableData.Data = _currentUserSettingsTO;

                    _dataStorageStrategy.Save(_savedUserSettingsKey, _savedUserSettingsTitle, _storableData, OnDataStorageSaveResult);
                }
                else
                {
                    Debug.Log("[UserSettings] No changes detected so we refrain from saving");
                }
            }
            else
            {
                // Requests made during a save are merged into one follow-up, and repeated calls
                // only set the same flag. A forceSaving argument passed here is not remembered.
                initiateNewSaveDirectly = true;
                Debug.Log("[UserSettings] A save was scheduled and not finished yet, as soon as that one is done we will save again!");
            }

        }

        /// <summary>
        /// Loads and applies the saved settings file from disk.
        /// </summary>
        /// <param name="callback">The method to invoke when the settings have been loaded.</param>
        public void LoadSavedSettings(OnUserSettingsLoaded callback)
        {
            // A call made while a load is in progress is ignored, and its callback is never
            // invoked.
            if (isLoading == false)
            {
                isLoading = true;
                _onLoadedCallback = callback;

                Debug.Log("[UserSettings] Checking if datastorage has AVUserSettings");
            
                // Loading has two steps: HasData first, then Load only when data exists; each
                // answer arrives in its callback below.
                _dataStorageStrategy.HasData(_savedUserSettingsKey, OnDataStorageHasDataResult);
            }
        }

        private void OnDataStorageSaveResult(Boolean success)
        {
            // Cleared before the follow-up check, so the nested SaveCurrentSettings call is not
            // turned into yet another deferred save.
            isSaving = false;

            if (success)
            {
                EventHelper.RaiseEvent(this, settingsSavedEvent);
            }
            else
            {
                Debug.LogError("[UserSettings] Failed to save current usersettings");
                EventHelper.RaiseEvent(this, settingsSaveFailedEvent);
            }

            if (initiateNewSaveDirectly)
            {
                // The follow-up is not forced, so it writes only if settings changed after the
                // previous save started; otherwise it just logs that nothing changed.
                SaveCurrentSettings();
                initiateNewSaveDirectly = false;
            }
        }

        /// <summary>
        /// Both early outcomes end loading here: (true, false) when storage holds no settings, and
        /// (false, false) when the check itself failed. The settings are left as they were.
        /// </summary>
        private void OnDataStorageHasDataResult(Boolean success, Boolean hasData)
        {
            if (success)
            {
                if (hasData)
                {
                    Debug.Log("[UserSettings] AVUserSettings found attempting load");

                    _dataStorageStrategy.Load(_savedUserSettingsKey, _storableData, OnDataStorageLoadResult);
                }
                else
                {
                    isLoading = false;

                    _onLoadedCallback(true, false); //Success, but no data found
                }
            }
            else
            {
                isLoading = false;

                Debug.LogError("[UserSettings] Failed to check if user settings were available.");
                _onLoadedCallback(false, false);
            }
        }

        private void OnDataStorageLoadResult(Boolean success, Boolean hasData)
        {
            // Handlers are detached while applying, so any changed events from the loaded or
            // default values don't mark the settings dirty or raise settingsChangedEvent. They are
            // reattached at the end.
            isLoading = false;

            UnsubscribeFromSettingChangedEvents();
        
            if (success && hasData)
            {
                // The callback runs before settingsLoadedEvent, and both run after the values are
                // applied.
                ApplySettings(_storableData.Data);
                _onLoadedCallback(true, true);
                EventHelper.RaiseEvent(this, settingsLoadedEvent);

                Debug.Log("[UserSettings] Succesfully loaded user settings");
            }
            else
            {
                Debug.LogError("[UserSettings] Failed to load user settings from file.");
                // A failed or empty load falls back to the defaults but still reports (true,
                // false), the same as when nothing was stored.
                ApplySettings(_defaultUserSettingsTO);
                _onLoadedCallback(true, false);
            }

            SubscribeToSettingChangedEvents();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// One shared handler for every setting; sender is not checked, so any change makes the
        /// next non-forced save write.
        /// </summary>
        private void HandleSettingChangedEvent(object sender, EventArgs e)
        {
            settingsChanged = true;
            EventHelper.RaiseEvent(this, settingsChangedEvent);
        }

        public Boolean HasConfiguredGamma()
        {
            throw new NotImplementedException("This function was intentionally removed, we can not store data in the usersettings before startup, we need a active user to save data here");
        }

        public void SetConfiguredGamma(Boolean configured)
        {
            throw new NotImplementedException("This function was intentionally removed, we can not store data in the usersettings before startup, we need a active user to save data here");
        }

        #endregion
    }
}
