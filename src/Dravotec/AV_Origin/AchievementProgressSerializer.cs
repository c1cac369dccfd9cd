/*
 * Keeps the set of distinct globe IDs the player has spun and persists it through the save game
 * manager. It unlocks the globe achievement once enough of them have been spun. The constructor
 * registers the instance as savable and Dispose unregisters it. The manager drives OnLoadData,
 * OnSaveData and OnClearData, while AddGlobeSpin records spins and raises RequestSaving when a new
 * ID appears. Both loading and saving merge IDs without duplicates instead of replacing them.
 */
using System;
using System.Collections.Generic;
using Dravotec.Achievements;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Serializes the different achievement and their progress
    /// </summary>
    public class AchievementProgressSerializer: IDisposable, ISavable<AVSaveGameTO> 
    {
        readonly SavegameManager<AVSaveGameTO> saveGameManager;

        /// <summary>
        /// Holds distinct IDs; its count is what gets compared with the required number.
        /// </summary>
        List<int> _spinnedGlobeIDs;
        readonly int _spinnedGlobeRequired;

        public AchievementProgressSerializer(SavegameManager<AVSaveGameTO> saveGameManager, int numberOfGlobeSpinsRequiered)
        {
            this.saveGameManager = saveGameManager;

            _spinnedGlobeIDs = new List<int>();
            _spinnedGlobeRequired = numberOfGlobeSpinsRequiered;
            
            // Registration happens at construction, so the instance takes part in saves until
            // Dispose removes it.
            this.saveGameManager.AddSavable(this);
        }

        #region ISavable implementation
        public event EventHandler RequestSaving;
        #endregion

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            saveGameManager.RemoveSavable(this);
        }

        /// <summary>
        /// Saves the data and serializes it to the savegame
        /// </summary>
        /// <param name="data">The AVSavegame data.</param>
        public void OnSaveData(AVSaveGameTO data)
        {
            // A progress object is created on first save for save data that has none.
            if (data.AchievementProgress == null)
            {
                data.AchievementProgress = new AchievementProgressTO();
            }

            // Only missing IDs are added; IDs already in the save data stay even if they were
            // cleared in memory.
            for (int i = 0; i  < _spinnedGlobeIDs.Count; i++)
            {
                int spinnedGlobeID = _spinnedGlobeIDs[i];

                if (!data.AchievementProgress.spinnedGlobeIDs.Contains(spinnedGlobeID))
                {
                    data.AchievementProgress.spinnedGlobeIDs.Add(spinnedGlobeID);
                }
            }
        }

        /// <summary>
        /// Loads the savegamedata from the AVSavegame
        /// </summary>
        /// <param name="data">The AVGameSave data.</param>
        public void OnLoadData(AVSaveGameTO data)
        {
            // With no data, or no progress section, the in-memory list is left as it is.
            if(data == null)
            {
                UnityEngine.Debug.Log("[AchievementProgressSerializer.OnLoadData] - data is null");
                return;
            }

            if (data.AchievementProgress == null)
            {
                UnityEngine.Debug.Log("[AchievementProgressSerializer.OnLoadData] - no achievement progress data found");
                return;
            }

            // Loaded IDs are merged, so spins recorded before loading are kept.
            for (int i = 0; i < data.AchievementProgress.spinnedGlobeIDs.Count; i++)
            {
                var spinnedGlobeID = data.AchievementProgress.spinnedGlobeIDs[i];

                if (_spinnedGlobeIDs.Contains(spinnedGlobeID) == false)
                {
                    _spinnedGlobeIDs.Add(spinnedGlobeID);
                }
            }
        }

        /// <summary>
        /// Clears the savegame data
        /// </summary>
        public void OnClearData()
        {
            // Clears only the in-memory list, not any save data object.
            _spinnedGlobeIDs.Clear();
        }

        public void AddGlobeSpin(int globeID)
        {
            // Spinning an already recorded globe again adds nothing and does not request a save.
            if(_spinnedGlobeIDs.Contains(globeID) == false)
            {
                _spinnedGlobeIDs.Add(globeID);

                EventHelper.RaiseEvent(this, RequestSaving);
            }

            // This check runs on every call, including repeats. Example: with 3 required, spinning
            // globes 1, 2 and 3 unlocks on the third, and spinning globe 1 again runs the unlock
            // command again.
            if(_spinnedGlobeIDs.Count >= _spinnedGlobeRequired)
            {
                UnlockAchievementCommand unlockAchievementCommand = new UnlockAchievementCommand("ACH_GLOBE");
                unlockAchievementCommand.Execute();
            }
        }
    }
}
