/*
 * Base class for scene components that keep their own state in checkpoint records. Once gameplay
 * has started, it subscribes to three checkpoint-manager events and passes each record to the
 * abstract OnSave, OnLoad and OnLoadPostLevelLoad. OnDestroy removes those subscriptions.
 * Subclasses that override Start or OnDestroy must call the base versions, or the subscriptions
 * are never made or never removed.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public abstract class AVSerializableBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Stays null until the gameplay-started callback runs; a component destroyed before then
        /// skips unsubscribing.
        /// </summary>
        private AVCheckpointManager _checkpointManager;

        protected AVSerializableBehaviour()
        {

        }

        protected virtual void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent(delegate (GameState gameState)
            {
                _checkpointManager = gameState.GameBehaviour.CheckpointManager;
                _checkpointManager.OnSaveGatherData += HandleSaveGatherDataEvent;
                _checkpointManager.OnLoadCheckpointData += HandleLoadCheckpointEvent;
                _checkpointManager.OnLoadCheckpointDataPostLevelLoad += HandleLoadCheckpointPostLevelLoadEvent;
            });
        }

        protected virtual void OnDestroy()
        {
            if (_checkpointManager != null)
            {
                _checkpointManager.OnSaveGatherData -= HandleSaveGatherDataEvent;
                _checkpointManager.OnLoadCheckpointData -= HandleLoadCheckpointEvent;
                _checkpointManager.OnLoadCheckpointDataPostLevelLoad -= HandleLoadCheckpointPostLevelLoadEvent;
            }
        }

        /// <summary>
        /// Receives the record being built when a checkpoint is reached, after the checkpoint's own
        /// Save.
        /// </summary>
        protected abstract void OnSave(AVSavedCheckpointTO saveData);

        protected abstract void OnLoad(AVSavedCheckpointTO saveData);

        /// <summary>
        /// Called after the level has finished loading, before the player is moved and before the
        /// matching checkpoint's Load.
        /// </summary>
        protected abstract void OnLoadPostLevelLoad(AVSavedCheckpointTO saveData);

        private void HandleSaveGatherDataEvent(object sender, SaveDataEventArgs<AVSavedCheckpointTO> e)
        {
            OnSave(e.SaveData);
        }

        private void HandleLoadCheckpointEvent(object sender, SaveDataEventArgs<AVSavedCheckpointTO> e)
        {
            OnLoad(e.SaveData);
        }

        private void HandleLoadCheckpointPostLevelLoadEvent(object sender, SaveDataEventArgs<AVSavedCheckpointTO> e)
        {
            OnLoadPostLevelLoad(e.SaveData);
        }
    }
}
