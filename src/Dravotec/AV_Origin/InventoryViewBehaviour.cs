/*
 * Shows the player's inventory as a row of pooled item views that is rebuilt whenever an item is
 * added or removed. Awake indexes the inspector item configs by name. The inventory itself is only
 * known once the gameplay-started callback from Start delivers the game state. On each change,
 * RefreshInventory grows the pool to the inventory's total count and fades out surplus views. It
 * then gives each slot its config and the count held of that item name. The shown code reuses
 * views and does not destroy them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class InventoryViewBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Inspector data per item name. A default-constructed instance has a null name and sprite
        /// and a RequiredCount of 1, and it serves for names with no config.
        /// </summary>
        [Serializable]
        public class InventoryItemConfig
        {
            [SerializeField]
            private string _itemName;

            public string ItemName
            {
                get
                {
                    return _itemName;
                }
            }

            [SerializeField]
            private Sprite _itemImage;

            public Sprite ItemImage
            {
                get
                {
                    return _itemImage;
                }
            }

            /// <summary>
            /// A value above 1 makes the item view show its batch counter with the held and
            /// required counts.
            /// </summary>
            [SerializeField]
            private int _requiredCount = 1;

            public int RequiredCount
            {
                get
                {
                    return _requiredCount;
                }
            }
        }

        [Header("Components")]
        [SerializeField]
        private InventoryViewItemBehaviour _inventoryItemPrefab;

        [SerializeField]
        private Transform _inventoryItemsRoot;

        [SerializeField]
        [Header("Settings")]
        private List<InventoryItemConfig> _inventoryItemConfigs;

        private IInventory _inventory;
        private Dictionary<string, InventoryItemConfig> _inventoryItemConfigsByName;
        /// <summary>
        /// The pool of views; its length only grows.
        /// </summary>
        private List<InventoryViewItemBehaviour> _instantiatedInventoryItemViews = new List<InventoryViewItemBehaviour>();

        private void Awake()
        {
            _inventoryItemConfigsByName = new Dictionary<string, InventoryItemConfig>();
            for (int i = 0; i < _inventoryItemConfigs.Count; i++)
            {
                // Dictionary.Add throws on a repeated key, so each configured item name must be
                // unique.
                _inventoryItemConfigsByName.Add(_inventoryItemConfigs[i].ItemName, _inventoryItemConfigs[i]);
            }
        }

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
                _inventory = gameState.Inventory;
                // Subscribed here because the inventory only exists once gameplay starts.
                // OnDestroy checks for null in case that never happened.
                _inventory.OnItemAddedEvent += HandleInventoryItemAddedEvent;
                _inventory.OnItemRemovedEvent += HandleInventoryItemRemovedEvent;
            });
        }

        private void OnDestroy()
        {
            if (_inventory != null)
            {
                _inventory.OnItemAddedEvent -= HandleInventoryItemAddedEvent;
                _inventory.OnItemRemovedEvent -= HandleInventoryItemRemovedEvent;
            }
        }

        private void RefreshInventory()
        {
            // Makes sure at least TotalItemCount views exist and fades out the rest before the
            // slots are filled.
            CreateInventoryItemViews(_inventory.TotalItemCount);

            for (int i = 0; i < _inventory.TotalItemCount; i++)
            {
                string uniqueName = _inventory.GetItem(i).ItemName;
                // A name with no config falls back to an empty config, so the slot gets no sprite
                // instead of a lookup failure.
                InventoryItemConfig itemConfig = _inventoryItemConfigsByName.ContainsKey(uniqueName) ? _inventoryItemConfigsByName[uniqueName] : new InventoryItemConfig();

                // The count comes from ItemCount by name, so the slot shows how many of that name
                // are held.
                _instantiatedInventoryItemViews[i].SetItem(itemConfig, _inventory.ItemCount(uniqueName));
            }
        }

        private void CreateInventoryItemViews(int itemCount)
        {
            // Starts at the current pool size, so only missing views are created. Example: with 2
            // views and 4 items, views 2 and 3 are created.
            for (int i = _instantiatedInventoryItemViews.Count; i < itemCount; i++)
            {
                InventoryViewItemBehaviour inventoryItemBehaviour = Instantiate(_inventoryItemPrefab);
                // SetParent keeps the world transform by default. Resetting the local position,
                // rotation and scale places the view cleanly under the root.
                inventoryItemBehaviour.transform.SetParent(_inventoryItemsRoot);
                inventoryItemBehaviour.transform.localPosition = Vector3.zero;
                inventoryItemBehaviour.transform.localRotation = Quaternion.identity;
                inventoryItemBehaviour.transform.localScale = Vector3.one;
                _instantiatedInventoryItemViews.Add(inventoryItemBehaviour);
            }

            // Views past the current count fade out and then deactivate themselves, and SetItem
            // brings them back if the count grows. Example: with 4 views and 3 items, view 3
            // fades.
            for (int i = itemCount; i < _instantiatedInventoryItemViews.Count; i++)
            {
                _instantiatedInventoryItemViews[i].FadeOut();
            }
        }

        private void HandleInventoryItemAddedEvent(IInventoryItem item)
        {
            RefreshInventory();
        }

        private void HandleInventoryItemRemovedEvent(IInventoryItem item)
        {
            RefreshInventory();
        }
    }
}
