/*
 * Records the most recently reached checkpoint as an AVSavedCheckpointTO, writes it into save
 * data, and replays it when a checkpoint load is requested. When a registered checkpoint fires,
 * HandleCheckpointReached builds a record holding the active level ID. It lets the checkpoint and
 * then OnSaveGatherData listeners fill that record, stores it in lastCheckpointTO and raises
 * RequestSaving. OnSaveData and OnLoadData convert that record to and from its serializable form
 * when the save game manager calls them. LoadCheckpoint caches the record, raises the load events,
 * then waits for the game state to finish loading before placing the player and handing the record
 * to the checkpoint with the matching name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
    public class AVCheckpointManager : IDisposable, ISavable<AVSaveGameTO>, ICheckpointManager<AVSavedCheckpointTO>
    {
        private GameBehaviour _gameBehaviour;
        private GameInfo _gameInfo;
        private SavegameManager<AVSaveGameTO> saveGameManager;
        /// <summary>
        /// Most recent checkpoint record, from a reached checkpoint or from loaded save data; null
        /// until then and after OnClearData, which is what HasLastCheckpoint reports.
        /// </summary>
        private AVSavedCheckpointTO lastCheckpointTO;
        /// <summary>
        /// Registered checkpoints; HandleGameLevelDoneLoading searches this list by unique name to
        /// pick the one that restores its own state.
        /// </summary>
        private List<ICheckpoint<AVSavedCheckpointTO>> _checkpoints = new List<ICheckpoint<AVSavedCheckpointTO>>();
        /// <summary>
        /// Set by LoadCheckpoint and cleared only at the end of HandleGameLevelDoneLoading; while
        /// it is non-null IsLoading is true.
        /// </summary>
        private AVSavedCheckpointTO _cachedCheckpointTO;

        /// <summary>
        /// Raised at the end of HandleCheckpointReached, after lastCheckpointTO already holds the
        /// new record, so a save run in response writes it.
        /// </summary>
        public event EventHandler RequestSaving;
        /// <summary>
        /// Raised after the checkpoint's own Save, so listeners add their state to the same record
        /// object that becomes lastCheckpointTO.
        /// </summary>
        public event EventHandler<SaveDataEventArgs<AVSavedCheckpointTO>> OnSaveGatherData;
        /// <summary>
        /// Raised inside LoadCheckpoint, before the level has finished loading.
        /// </summary>
        public event EventHandler<SaveDataEventArgs<AVSavedCheckpointTO>> OnLoadCheckpointData;
        /// <summary>
        /// Raised once the game state reports done loading, before the player is moved and before
        /// the matching checkpoint's Load.
        /// </summary>
        public event EventHandler<SaveDataEventArgs<AVSavedCheckpointTO>> OnLoadCheckpointDataPostLevelLoad;
        public event EventHandler<EventArgs> OnCheckpointStartLoading;
        public event EventHandler<EventArgs> OnCheckpointLoaded;
        /// <summary>
        /// Raised when the game state unloads before it reported done loading for a pending
        /// checkpoint load.
        /// </summary>
        public event EventHandler<EventArgs> OnCheckpointLoadingGameExited;

        /* has at least 1 checkpoint */
        public bool HasLastCheckpoint
        {
            get { return lastCheckpointTO != null; }
        }

        public bool IsLoading
        {
            get { return _cachedCheckpointTO != null; }
        }

        public bool IsLoadingNewLevelCheckpoint
        {
            // The && short-circuit keeps _cachedCheckpointTO from being dereferenced when no load
            // is running.
            get { return IsLoading && _cachedCheckpointTO.isNewLevelCheckpoint; }
        }

        /// <summary>
        /// Registering here makes the save game manager call OnSaveData, OnLoadData and
        /// OnClearData; Dispose undoes the registration.
        /// </summary>
        public AVCheckpointManager(SavegameManager<AVSaveGameTO> saveGameManager, GameBehaviour gameBehaviour, GameInfo gameInfo)
        {
            _gameBehaviour = gameBehaviour;
            _gameInfo = gameInfo;
            this.saveGameManager = saveGameManager;
            saveGameManager.AddSavable(this);
        }

        public void Dispose()
        {
            saveGameManager.RemoveSavable(this);

            // A copy is iterated because RemoveCheckpoint removes from _checkpoints, and changing
            // a List during foreach throws InvalidOperationException.
            List<ICheckpoint<AVSavedCheckpointTO>> _checkpointsCopy = new List<ICheckpoint<AVSavedCheckpointTO>>(_checkpoints);
            foreach(ICheckpoint<AVSavedCheckpointTO> c in _checkpointsCopy)
            {
                RemoveCheckpoint(c);
            }
        }


        /// <summary>
        /// Each call adds its own subscription and list entry, so adding one checkpoint twice makes
        /// each reach handled twice; one RemoveCheckpoint undoes only one of each.
        /// </summary>
        public void AddCheckpoint(ICheckpoint<AVSavedCheckpointTO> checkpoint)
        {
            checkpoint.OnCheckpointReached += HandleCheckpointReached;
            _checkpoints.Add(checkpoint);
        }

        public void RemoveCheckpoint(ICheckpoint<AVSavedCheckpointTO> checkpoint)
        {
            checkpoint.OnCheckpointReached -= HandleCheckpointReached;
            _checkpoints.Remove(checkpoint);
        }

        public bool HasCheckpoint(ICheckpoint<AVSavedCheckpointTO> checkpoint)
        {
            return _checkpoints.Contains(checkpoint);
        }

        public void OnSaveData(AVSaveGameTO data)
        {
            // Also runs when no checkpoint was reached yet; then there is no checkpoint to save.
            data.LastCheckpoint = lastCheckpointTO == null ? null : ConvertToSerializable(lastCheckpointTO);
        }

        /// <summary>
        /// Null data or a save without a checkpoint leaves lastCheckpointTO as it was instead of
        /// clearing it.
        /// </summary>
        public void OnLoadData(AVSaveGameTO data)
        {
            Debug.Log("[AVCheckpointManager.OnLoadData] Loading Checkpoint Data");
            if (data == null)
            {
                Debug.LogError("[AVCheckpointManager.OnLoadData] data loaded is null");
                return;
            }
            if (data.LastCheckpoint == null)
            {
                Debug.Log("[AVCheckpointManager.OnLoadData] No checkpoint data found"); /* returns when no checkpoints were saved */
                return;
            }

            // checkpoint data
            AVSavedCheckpointTO lastCheckpointTO = ConvertFromSerializable(data.LastCheckpoint);
            // The local variable shadows the field, so the assignment needs "this.".
            this.lastCheckpointTO = lastCheckpointTO;
        }

        public void OnClearData()
        {
            lastCheckpointTO = null;
        }

        /// <summary>
        /// Throws when no checkpoint record exists, so callers check HasLastCheckpoint first.
        /// </summary>
        public void LoadCheckpoint()
        {
            if (!HasLastCheckpoint)
            {
                throw new ArgumentException("Cannot call LoadCheckpoint when !HasLastCheckpoint");
            }

            EventHelper.RaiseEvent(this, OnCheckpointStartLoading);

            // Caching before the events below makes IsLoading true for their handlers.
            _cachedCheckpointTO = lastCheckpointTO;
            if (_gameInfo != null)
            {
                _gameInfo.SetActiveLevel(_cachedCheckpointTO.levelID);
            }

            // Passes the same object just cached, so changes made by these listeners are seen
            // again in HandleGameLevelDoneLoading.
            EventHelper.RaiseEvent(this, OnLoadCheckpointData, new SaveDataEventArgs<AVSavedCheckpointTO>(lastCheckpointTO));
            EventHelper.RaiseEvent(this, OnCheckpointLoaded);

            if (_gameBehaviour != null)
            {
                // These subscriptions last for a single load; whichever handler fires first
                // removes both. They follow OnCheckpointLoaded, whose level restart from inside
                // the game unloads the game state at once and is not an exit.
                _gameBehaviour.GameState.doneLoadingEvent += HandleGameLevelDoneLoading;
                _gameBehaviour.GameState.unloadedEvent += HandleGameStateUnloaded;
            }
        }

        /// <summary>
        /// Handles the game state unloading before it finished loading: drops both one-shot
        /// subscriptions and reports the exit.
        /// </summary>
        private void HandleGameStateUnloaded(object sender, EventArgs e)
        {
            Unsubscribe();
            EventHelper.RaiseEvent(this, OnCheckpointLoadingGameExited, EventArgs.Empty);
        }

        /// <summary>
        /// Runs only when LoadCheckpoint subscribed it, which requires _gameBehaviour to be
        /// non-null. Order: listeners first, then player placement, then the checkpoint's own Load,
        /// then the loading state ends.
        /// </summary>
        private void HandleGameLevelDoneLoading(object sender)
        {
            Unsubscribe();

            EventHelper.RaiseEvent(this, OnLoadCheckpointDataPostLevelLoad, new SaveDataEventArgs<AVSavedCheckpointTO>(_cachedCheckpointTO));

            // Position the character back to where they were when the checkpoint was reached, and reset third person camera
            if (_gameBehaviour.GameState != null && _cachedCheckpointTO.restorePlayerPositions)
            {
                ICharacterMotionSystem cms = _gameBehaviour.GameState.MainCharacterMotionSystem.CharacterMotionSystem;
                Transform t = cms.CharacterController.transform;
                // Position and rotation come from the saved floats; for example, stored values 12,
                // 0.5 and -3 place the character at (12, 0.5, -3).
                t.position = new Vector3(_cachedCheckpointTO.playerSpawnPos_x, _cachedCheckpointTO.playerSpawnPos_y, _cachedCheckpointTO.playerSpawnPos_z);
                t.eulerAngles = new Vector3(_cachedCheckpointTO.playerSpawnRot_x, _cachedCheckpointTO.playerSpawnRot_y, _cachedCheckpointTO.playerSpawnRot_z);
                _gameBehaviour.GameState.ThirdPersonCamera.ThirdPersonCamera.Reset(0);
            }

            // Load the checkpoint data
            for (int i = 0; i < _checkpoints.Count; i++)
            {
                if (_checkpoints[i].UniqueCheckpointName == _cachedCheckpointTO.uniqueCheckpointName)
                {
                    _checkpoints[i].Load(_cachedCheckpointTO);
                    break;
                }
            }

            _cachedCheckpointTO = null;
        }

        /// <summary>
        /// Senders that are not checkpoints only log a warning, and nothing is stored or saved.
        /// Order for a checkpoint: base record, checkpoint Save, listeners, store, save request.
        /// </summary>
        private void HandleCheckpointReached(object sender, CheckpointEventArgs e)
        {
            if (sender is ICheckpoint<AVSavedCheckpointTO>)
            {
                ICheckpoint<AVSavedCheckpointTO> checkpoint = (ICheckpoint<AVSavedCheckpointTO>)sender;
                AVSavedCheckpointTO checkpointToSave = GatherCheckpointData(checkpoint); /* get basic data, such as levelID */
                checkpoint.Save(checkpointToSave); /* allows the checkpoint to perform its own saving logic */
                EventHelper.RaiseEvent(this, OnSaveGatherData, new SaveDataEventArgs<AVSavedCheckpointTO>(checkpointToSave)); /* this event sends the AVSavedCheckpointTO, which contains general basic information like levelID */
                lastCheckpointTO = checkpointToSave;

                EventHelper.RaiseEvent(this, RequestSaving);
            }
            else
            {
                Debug.LogWarning("[AVCheckpointManager] HandleCheckpointReached checkpoint is null");
            }
        }

        /// <summary>
        /// Only levelID is filled; every other field keeps its default. A null ActiveLevelID
        /// becomes an empty string, and without game info levelID stays null.
        /// </summary>
        private AVSavedCheckpointTO GatherCheckpointData(ICheckpoint<AVSavedCheckpointTO> checkpoint)
        {
            AVSavedCheckpointTO saveData = new AVSavedCheckpointTO();
            if (_gameInfo != null)
            {
                saveData.levelID = _gameInfo.ActiveLevelID == null ? string.Empty : _gameInfo.ActiveLevelID;
            }

            return saveData;
        }

        private AVSavedCheckpointSerializableTO ConvertToSerializable(AVSavedCheckpointTO saveData)
        {
            return AVSavedCheckpointSerializableTO.Create(saveData);
        }

        private AVSavedCheckpointTO ConvertFromSerializable(AVSavedCheckpointSerializableTO serializableSaveData)
        {
            return serializableSaveData.Convert();
        }

        /// <summary>
        /// Both handlers are removed whichever one fired. Removing a handler that is not subscribed
        /// does nothing on a C# event, so calling this twice is harmless.
        /// </summary>
        private void Unsubscribe()
        {
            if (_gameBehaviour != null)
            {
                _gameBehaviour.GameState.doneLoadingEvent -= HandleGameLevelDoneLoading;
                _gameBehaviour.GameState.unloadedEvent -= HandleGameStateUnloaded;
            }
        }
    }
}
