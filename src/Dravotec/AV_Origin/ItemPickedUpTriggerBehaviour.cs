/*
 * Raises a one-shot trigger, enter then exit, whenever the inventory gains an item whose name
 * equals the configured ID; it hooks the inventory late in gameplay start and can ignore items
 * added while a checkpoint is loading.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class ItemPickedUpTriggerBehaviour : MonoBehaviour, ITrigger
    {
        [SerializeField]
        private string _itemID;

        [SerializeField]
        private bool _callWhenLoadingCheckpoint = false;

        private IInventory _inventory;
        private GameState _gameState;

        public event EventHandler<EventArgs> OnTriggerEnterEvent;
        public event EventHandler<EventArgs> OnTriggerExitEvent;

        private void Awake()
        {
        }

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
                _inventory = gameState.Inventory;
                _gameState = gameState;
                _inventory.OnItemAddedEvent += this.HandleInventoryItemAddedEvent;
            }, GameStartPriorities.lateInteractablesPriority);
        }

        private void OnDestroy()
        {
            if (_inventory != null)
            {
                _inventory.OnItemAddedEvent -= this.HandleInventoryItemAddedEvent;
            }          
        }

        private void HandleInventoryItemAddedEvent(IInventoryItem item)
        {
            // Exact, case-sensitive string comparison; every matching add fires again, so picking
            // up the item twice gives two pulses.
            if (item.ItemName == _itemID)
            {
                // Unless allowed, items restored by a checkpoint load do not fire, so the trigger
                // reacts only to pickups during play.
                if (_callWhenLoadingCheckpoint || !_gameState.GameBehaviour.CheckpointManager.IsLoading)
                {
                    EventHelper.RaiseEvent(this, OnTriggerEnterEvent, EventArgs.Empty);
                    EventHelper.RaiseEvent(this, OnTriggerExitEvent, EventArgs.Empty);
                }
            }
        }
    }
}
