/*
 * Loads, versions and saves one savegame object of type T through an asynchronous storage
 * strategy, and hands that object to registered ISavable participants. LoadSavegame checks whether
 * data exists, loads it, and rejects newer versions or converts older ones; on success each
 * savable receives the result. A savable's RequestSaving only sets a flag, and the save itself
 * starts from Update, so Update has to be called repeatedly. A save lets every savable write into
 * the shared object, then stores it, and repeats while new requests arrive during a successful
 * save.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Dravotec {
    public class SavegameManager<T> where T : class, IVersionable, new() {
        //============================================================================================================================================
        // Private member variables
        #region Private member variables

        protected readonly IDataStorageStrategy dataStorageStrategy;

        protected readonly string dataName;
        protected readonly string dataSubtitle;

        protected readonly JsonUtilityStorableData<T> storableData;
        /// <summary>
        /// Loaded data below this version goes through saveDataConverter, and data above it is
        /// rejected.
        /// </summary>
        protected readonly int saveDataVersion;
        protected readonly ConvertSaveData<T> saveDataConverter;

        /// <summary>
        /// This is the one shared object: loaded data, its converted form, or a new T made by the
        /// first save. Savables write into it on every save.
        /// </summary>
        private T lastSavegame;

        private bool isLoading;
        private bool isSaving;

        /// <summary>
        /// Several requests raised before the next Update coalesce into a single save.
        /// </summary>
        private bool requestSaving;

        private List<ISavable<T>> savables = new List<ISavable<T>>();

        #endregion
        //============================================================================================================================================

        //============================================================================================================================================
        // Event definition
        #region Event definition

        public event EventHandler<EventArgs> LoadingStateChangedEvent;
        public event EventHandler<EventArgs> SavingStateChangedEvent;

        public event EventHandler<LoadingCompletedEventArgs> LoadingCompletedEvent;

        public event EventHandler<EventArgs> SavingStartedEvent;
        public event EventHandler<SavingCompletedEventArgs> SavingCompletedEvent;

        public event EventHandler<EventArgs> SavegameClearedEvent;

        #endregion
        //============================================================================================================================================

        //============================================================================================================================================
        // Public member functions
        #region Public member functions

        public SavegameManager(IDataStorageStrategy dataStorageStrategy, string dataName, string dataSubtitle,
                JsonUtilityStorableData<T> storableData, int saveDataVersion, ConvertSaveData<T> saveDataConverter) {
            if (dataStorageStrategy == null) {
                throw new ArgumentNullException("dataStorageStrategy");
            }
            if (string.IsNullOrEmpty(dataName)) {
                throw new ArgumentNullException("dataName");
            }
            if (string.IsNullOrEmpty(dataSubtitle)) {
                throw new ArgumentNullException("dataSubtitle");
            }
            if (storableData == null) {
                throw new ArgumentNullException("storableData");
            }
            if (saveDataVersion <= 0) {
                throw new ArgumentOutOfRangeException("saveDataVersion must be bigger than 0");
            }
            if (saveDataConverter == null) {
                throw new ArgumentNullException("saveDataConverter");
            }

            this.dataStorageStrategy = dataStorageStrategy;
            this.dataName = dataName;
            this.dataSubtitle = dataSubtitle;
            this.storableData = storableData;
            this.saveDataVersion = saveDataVersion;
            this.saveDataConverter = saveDataConverter;
        }

        /// <summary>
        /// The private setters raise their state events only on an actual change, and only load and
        /// save code changes them.
        /// </summary>
        public bool IsLoading {
            get {
                return isLoading;
            }
            private set {
                if (isLoading != value) {
                    isLoading = value;
                    EventHelper.RaiseEvent(this, LoadingStateChangedEvent);
                }
            }
        }

        public bool IsSaving {
            get {
                return isSaving;
            }
            private set {
                if (isSaving != value) {
                    isSaving = value;
                    EventHelper.RaiseEvent(this, SavingStateChangedEvent);
                }
            }
        }

        public bool HasLoadedSavegame {
            // This is also true once a save has created a fresh object, not only after a load.
            get { return lastSavegame != null; }
        }

        /// <summary>
        /// Can be used to disable saving.
        /// </summary>
        public bool SavingDisabled { get; set; }

        /// <summary>
        /// Each call starts at most one save. A request made while a save is running is handled in
        /// that save's callback instead.
        /// </summary>
        public void Update() {
            if (requestSaving && !IsSaving) {
                EventHelper.RaiseEvent(this, SavingStartedEvent);
                SaveData();
            }
        }

        public void LoadSavegame() {
            // Savables get OnClearData before any new data arrives.
            if (HasLoadedSavegame) {
                ClearLoadedSavegame();
            }

            IsLoading = true;
            // The storage callbacks can run later. IsLoading stays true until one of the two
            // completion paths raises LoadingCompletedEvent.
            dataStorageStrategy.HasData(dataName, delegate (bool success, bool hasData) {
                if (success && hasData) {
                    dataStorageStrategy.Load(dataName, storableData, delegate (bool success2, bool found) {
                        if (success2 && found) {
                            lastSavegame = storableData.Data;
                            // For example, with saveDataVersion 3, stored version 4 fails, version
                            // 2 is converted toward 3, and version 3 is used as it is.
                            if (lastSavegame.Version > saveDataVersion) {
                                Debug.LogError("[SavegameManager.LoadSavegame] Savedata version inside loaded save-data is bigger than required saveDataVersion version. This is invalid.");
                                success2 = false;
                            } else if (lastSavegame.Version < saveDataVersion) {
                                Debug.Log("[SavegameManager.LoadSavegame] Converting Savedata because version inside loaded save-data is lower than required saveDataVersion version.");
                                T convertedSaveData;
                                success2 = saveDataConverter(lastSavegame, saveDataVersion, out convertedSaveData);
                                if (success2) {
                                    lastSavegame = convertedSaveData;
                                    // After a successful conversion the version is set to the
                                    // current one, whatever the converter left in it.
                                    lastSavegame.Version = saveDataVersion;
                                } else {
                                    Debug.LogWarning("[SavegameManager.LoadSavegame] Failed converting Savedata because the converter returned false. This means the old save-game format cannot be used");
                                }
                            }
                        } else {
                            Debug.Log("[SavegameManager.LoadSavegame] Failed to load the savedata. Disabling saving");
                        }

                        // Savables are notified only when the load and any needed conversion both
                        // succeeded.
                        if (success2) {
                            foreach (ISavable<T> savable in savables) {
                                savable.OnLoadData(lastSavegame);
                            }
                        }

                        IsLoading = false;
                        // SavegameFound reports the result of the existence check, even when the
                        // load itself failed.
                        EventHelper.RaiseEvent(this, LoadingCompletedEvent, new LoadingCompletedEventArgs(success2, hasData));
                    });
                } else {
                    // This path is reached when the check failed or when no data is stored. Only
                    // the failed check is logged; the other case completes with success true and
                    // SavegameFound false.
                    if (!success) {
                        Debug.Log("[SavegameManager.LoadSavegame] Failed to check if savedata exists. Disabling saving");
                    }

                    IsLoading = false;
                    EventHelper.RaiseEvent(this, LoadingCompletedEvent, new LoadingCompletedEventArgs(success, hasData));
                }
            });
        }

        /// <summary>
        /// Clearing lastSavegame means the next save starts from a new T.
        /// </summary>
        public void ClearLoadedSavegame() {
            lastSavegame = null;

            foreach (ISavable<T> savable in savables) {
                savable.OnClearData();
            }

            EventHelper.RaiseEvent(this, SavegameClearedEvent);
        }

        public void AddSavable(ISavable<T> savable) {
            if (savable == null) {
                throw new ArgumentNullException("savable");
            }

            // A savable can be registered only once, so it is subscribed to RequestSaving once and
            // gets each callback once.
            if (savables.Contains(savable)) {
                throw new ArgumentException("savable already added");
            }

            savable.RequestSaving += HandleRequestSaving;
            savables.Add(savable);
        }

        public void RemoveSavable(ISavable<T> savable) {
            if (savable == null) {
                throw new ArgumentNullException("savable");
            }

            if (!savables.Contains(savable)) {
                throw new ArgumentException("savable not contained");
            }

            // Unsubscribing before removal keeps a removed savable from triggering saves.
            savable.RequestSaving -= HandleRequestSaving;
            savables.Remove(savable);
        }

        public bool HasSavable(ISavable<T> savable) {
            if (savable == null) {
                throw new ArgumentNullException("savable");
            }

            return savables.Contains(savable);
        }
        #endregion
        //============================================================================================================================================

        //============================================================================================================================================
        // Private member functions
        #region Private member functions

        private void HandleRequestSaving(object sender, EventArgs e) {
            requestSaving = true;
        }

        private void SaveData() {
            // The flag is cleared before the savables run, so a request raised during OnSaveData
            // or during the storage call is kept for the next round.
            requestSaving = false;
            IsSaving = true;

            // Without loaded data, a new T stamped with the current version is created and kept
            // for later saves.
            if (!HasLoadedSavegame) {
                lastSavegame = new T();
                lastSavegame.Version = saveDataVersion;
            }

            foreach (ISavable<T> savable in savables) {
                savable.OnSaveData(lastSavegame);
            }

            // The savables have already written into lastSavegame, so the in-memory data is
            // updated even though nothing is stored.
            if (SavingDisabled) {
                Debug.LogWarning("[SavegameManager.SaveData] Saving data to data storage aborted because saving has been disabled");
                // No SavingCompletedEvent is raised; the next request saves once saving is enabled again.
                IsSaving = false;
                return;
            }

            // storableData is shared with loading and is pointed at the current object before
            // every save.
            storableData.Data = lastSavegame;
            // After a successful store, a pending request starts SaveData again directly. IsSaving
            // stays true, and SavingCompletedEvent waits until a round ends with no request
            // pending. On failure, pending requests are dropped and the failure is reported.
            dataStorageStrategy.Save(dataName, dataSubtitle, storableData, delegate (bool success) {
                if (success) {
                    Debug.Log("[SavegameManager.SaveData] Saving has completed successfully");
                } else {
                    Debug.LogWarning("[SavegameManager.SaveData] Saving has failed");
                    requestSaving = false;
                }

                if (requestSaving) {
                    SaveData();
                } else {
                    IsSaving = false;
                    EventHelper.RaiseEvent(this, SavingCompletedEvent, new SavingCompletedEventArgs(success));
                }
            });
        }

        #endregion
        //============================================================================================================================================
    }
}
