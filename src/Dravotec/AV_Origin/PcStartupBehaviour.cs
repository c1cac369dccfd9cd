/*
 * Before the menu scene loads, looks up stored user settings under the AVUserSettings key, in
 * Steam Cloud or, without Steam, in PlayerPrefs, and applies their quality level. The callbacks
 * chain HasData, then Load, then LoadMenu. Every path, including failures and missing data, ends
 * by asynchronously loading the scene named in levelToLoadNext.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Dravotec.AV_Origin
{
    public class PcStartupBehaviour : MonoBehaviour
    {
        [SerializeField]
        private string levelToLoadNext;

        private IDataStorageStrategy dataStorageStrategy;
        /// <summary>
        /// Filled by Load and read by ApplyStartupSettings; its Data is read only after a load that
        /// succeeded and returned data.
        /// </summary>
        JsonUtilityStorableData<UserSettingsTO> _storableData = new JsonUtilityStorableData<UserSettingsTO>();

        /// <summary>
        /// Check if there are any stored userSettings and apply them before loading the menuscene
        /// </summary>
        void Start()
        {
            if (SteamManager.Initialized)
            {
                dataStorageStrategy = new SteamCloudDataStorageStrategy();
            }
            else
            {
                dataStorageStrategy = new PlayerPrefsDataStorageStrategy();
            }
            // Both storage backends use the same key, and the answer arrives in
            // OnDataStorageHasDataResult.
            dataStorageStrategy.HasData("AVUserSettings", OnDataStorageHasDataResult);
        }

        private void OnDataStorageHasDataResult(bool success, bool hasData)
        {
            if (success)
            {
                if (hasData)
                {
                    Debug.Log("[PcStartupBehaviour] AVUserSettings found attempting load");
                    dataStorageStrategy.Load("AVUserSettings", _storableData, OnDataStorageLoadResult);
                }
                else
                {
                    LoadMenu();
                }
            }
            else
            {
                Debug.LogError("[PcStartupBehaviour] Failed to check if user settings were available.");
                LoadMenu();
            }
        }

        private void OnDataStorageLoadResult(bool success, bool hasData)
        {
            // Settings are applied only when the load succeeded and returned data; otherwise the
            // scene's own quality level is kept.
            if (success && hasData)
            {
                ApplyStartupSettings();
                Debug.Log("[UserSettings] Succesfully loaded user settings");
            }
            else
            {
                Debug.LogError("[UserSettings] Failed to load user settings from file.");
            }
            // The menu is loaded whether or not the settings could be read, so startup never stops
            // here.
            LoadMenu();
        }

        /// <summary>
        /// Apply quality settings from userSetting instead of always loading quality level of scene.
        /// </summary>
        private void ApplyStartupSettings()
        {
            // Only the quality level is applied here, before the menu scene loads.
            QualitySettings.SetQualityLevel(_storableData.Data.Quality );
        }

        /// <summary>
        /// Async load the scene
        /// </summary>
        private void LoadMenu()
        {
            SceneManager.LoadSceneAsync(levelToLoadNext);
        }
    }
}
