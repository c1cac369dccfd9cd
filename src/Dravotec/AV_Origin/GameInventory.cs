/*
 * Keeps the grouped inventory in step with checkpoints. On save it writes one name per held unit
 * into the checkpoint data. After the level loads, it clears the inventory and re-adds an item for
 * each stored name. The checkpoint manager handlers are attached in the constructor and are
 * detached only by Dispose.
 */
using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Complete game inventory that gets saved and loaded.
    /// </summary>
    public class GameInventory : GroupedInventory, IDisposable
    {
        AVCheckpointManager _checkpointManager;

        public GameInventory(AVCheckpointManager checkpointManager) : base()
        {
            _checkpointManager = checkpointManager;
            _checkpointManager.OnSaveGatherData += HandleSaveGatherDataEvent;
            _checkpointManager.OnLoadCheckpointDataPostLevelLoad += HandleLoadSaveDataEvent;
        }

        public void Dispose()
        {
            _checkpointManager.OnSaveGatherData -= HandleSaveGatherDataEvent;
            _checkpointManager.OnLoadCheckpointDataPostLevelLoad -= HandleLoadSaveDataEvent;
        }

        private void Save(AVSavedCheckpointTO saveGameData)
        {
            // For each item index, the name is written once per ItemCount of that name, so an item
            // held three times gives three list entries.
            for(int i = 0; i < this.TotalItemCount; i++) {
                for(int q = 0; q < ItemCount(GetItem(i).ItemName); q++) {
                    saveGameData.inventoryItemNames.Add(GetItem(i).ItemName);
                }
            }
        }

        private void Load(AVSavedCheckpointTO saveGameData)
        {
            // Clearing first makes the loaded list replace what was held, instead of adding to it.
            this.ClearItems();
            for(int i = 0; i < saveGameData.inventoryItemNames.Count; i++) {
                AddItem(new InventoryItem(saveGameData.inventoryItemNames[i]));
            }
        }

        private void HandleSaveGatherDataEvent(object sender, SaveDataEventArgs<AVSavedCheckpointTO> e)
        {
            Save(e.SaveData);
        }

        private void HandleLoadSaveDataEvent(object sender, SaveDataEventArgs<AVSavedCheckpointTO> e)
        {
            Load(e.SaveData);
        }
    }
}
