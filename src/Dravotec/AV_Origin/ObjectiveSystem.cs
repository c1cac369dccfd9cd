/*
 * Keeps the current objectives keyed by string and tells listeners when one is added or removed.
 * At construction it hooks into the checkpoint manager. Saves then write every objective's key and
 * completed flag, and loads after a level load recreate objectives that are not already present.
 * Titles are built as localized strings from the key in the objectives table. Dispose unhooks
 * those handlers and removes each objective, raising the remove event for it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ObjectiveSystem : IDisposable
    {
        public event ContextEventHandler<ObjectiveModel> OnObjectiveAddedEvent;
        public event ContextEventHandler<ObjectiveModel> OnObjectiveRemoveEvent;

        private readonly Dictionary<string, ObjectiveModel> _objectives;
        private readonly AVCheckpointManager _checkpointManager;

        public ObjectiveSystem(AVCheckpointManager checkpointManager)
        {
            if (checkpointManager == null) { throw new ArgumentNullException("checkpointManager");}

            _objectives = new Dictionary<string, ObjectiveModel>();
            _checkpointManager = checkpointManager;

            _checkpointManager.OnSaveGatherData += HandleCheckpointSaveDataEvent;
            _checkpointManager.OnLoadCheckpointDataPostLevelLoad += HandleCheckpointLoadDataEvent;
        }

        public void Dispose()
        {
            _checkpointManager.OnSaveGatherData -= HandleCheckpointSaveDataEvent;
            _checkpointManager.OnLoadCheckpointDataPostLevelLoad -= HandleCheckpointLoadDataEvent;

            //Remove all objectives
            Dictionary<string, ObjectiveModel>  copy = new Dictionary<string, ObjectiveModel>(_objectives);
            // Iterates a copy because entries are removed inside the loop, which would break
            // enumeration of the dictionary itself.
            foreach (var item in copy)
            {
                EventHelper.RaiseEvent(item.Value, OnObjectiveRemoveEvent);
                _objectives.Remove(item.Key);
            }
        }

        /// <summary>
        /// An existing key reuses the stored model but still raises the added event, so listeners
        /// can receive the same objective more than once.
        /// </summary>
        public void AddObjective(string objectiveKey)
        {
            ObjectiveModel objective;
            if (!_objectives.TryGetValue(objectiveKey, out objective))
            {
                objective = new ObjectiveModel(objectiveKey, new LocalizedString(objectiveKey,"objectives"));
                _objectives.Add(objectiveKey, objective);
            }

            EventHelper.RaiseEvent(objective, OnObjectiveAddedEvent);
        }

        public void RemoveObjective(string objectiveKey)
        {
            if (_objectives.ContainsKey(objectiveKey))
            {
                // The remove event fires before the entry leaves the dictionary, so listeners can
                // still look it up.
                EventHelper.RaiseEvent(_objectives[objectiveKey], OnObjectiveRemoveEvent);
                _objectives.Remove(objectiveKey);
            }
        }

        /// <summary>
        /// Keys that were never added are ignored without error.
        /// </summary>
        public void SetObjectiveCompleted(string objectiveKey, bool completed)
        {
            ObjectiveModel objective = null;
            if (_objectives.TryGetValue(objectiveKey, out objective))
            {
                objective.SetCompleted(completed);
            }
        }

        public void Save(AVSavedCheckpointTO saveData)
        {
            foreach (KeyValuePair<string,ObjectiveModel> item in _objectives)
            {
                // Appends to saveData.objectives without clearing it, so that list must already
                // exist.
                saveData.objectives.Add(new ObjectiveTO
                {
                    objectiveKey = item.Key,
                    completed = item.Value.Completed
                });
            }
        }

        public void Load(AVSavedCheckpointTO saveData)
        {
            foreach (ObjectiveTO item in saveData.objectives)
            {
                // Objectives already present keep their current completed state; saved entries for
                // them are skipped and raise no event.
                if (_objectives.ContainsKey(item.objectiveKey))
                {
                    continue;
                }

                ObjectiveModel objective = new ObjectiveModel(item.objectiveKey, new LocalizedString(item.objectiveKey,"objectives"), item.completed);
                _objectives.Add(item.objectiveKey, objective);

                // Raised with the loaded completed flag set, so listeners can tell objectives that
                // are already done.
                EventHelper.RaiseEvent(objective, OnObjectiveAddedEvent);
            }
        }

        private void HandleCheckpointSaveDataEvent(object sender, SaveDataEventArgs<AVSavedCheckpointTO> e)
        {
            Save(e.SaveData);
        }

        private void HandleCheckpointLoadDataEvent(object sender, SaveDataEventArgs<AVSavedCheckpointTO> e)
        {
            Load(e.SaveData);
        }
    }
}
