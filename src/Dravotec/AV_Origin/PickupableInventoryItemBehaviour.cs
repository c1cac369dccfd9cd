/*
 * A pickup that hands out a new InventoryItem with the configured name. Once picked up, it hides
 * either an assigned object or its own game object. Its picked-up flag is saved into the
 * checkpoint data under _uniqueIdentifier and restored through SetPickedUp after the level loads.
 */
using UnityEngine;
using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Allows for custom inventory item pickups to be spawned.
    /// Useful for wide-group level objects. Examples would be batteryholder 1/2/3, mail 1-10.
    /// </summary>
    public class PickupableInventoryItemBehaviour : AVSerializableBehaviour, IPickupableInventoryItem
    {
        /// <summary>
        /// Key in the checkpoint's picked-up dictionary. Pickups sharing a key share one saved
        /// entry, and only the first one saved is written.
        /// </summary>
        [SerializeField]
        private string _uniqueIdentifier;

        [SerializeField]
        private string _inventoryItemName;

        [SerializeField]
        private GameObject _disableObject;

        bool _isPickedUp = false;
        public bool CanPickup { get { return !_isPickedUp; }}
        /// <summary>
        /// A new item object is created on each access.
        /// </summary>
        public IInventoryItem InventoryItem { get { return new InventoryItem(_inventoryItemName); }}

        void Awake()
        {
            // With nothing assigned, picking up hides this game object itself.
            if(_disableObject == null) {
                _disableObject = gameObject;
            }
        }

        public void Pickup()
        {
            // Picking up twice throws InvalidOperationException, so callers check CanPickup first.
            if(!CanPickup) {
                throw new InvalidOperationException("Cannot pickup item when CanPickup is false.");
            }

            SetPickedUp(true);
        }

        public void SetPickedUp(bool pickedup)
        {
            // Load also uses this, so passing false shows the object again.
            _isPickedUp = pickedup;
            _disableObject.SetActive(!pickedup);
        }

        protected override void OnSave(AVSavedCheckpointTO saveData)
        {
            // If the key is already present, the existing entry is kept and this pickup's state is
            // not written.
            if(saveData.inventoryItemsPickedUpStates.ContainsKey(_uniqueIdentifier))
            {
                return;
            }
            saveData.inventoryItemsPickedUpStates.Add(_uniqueIdentifier, _isPickedUp);
        }

        /// <summary>
        /// Nothing is restored at this stage; the state is applied in OnLoadPostLevelLoad.
        /// </summary>
        protected override void OnLoad(AVSavedCheckpointTO saveData)
        {
        }

        protected override void OnLoadPostLevelLoad(AVSavedCheckpointTO saveData)
        {
            // Without a saved entry, the current picked-up state and visibility are left as they
            // are.
            if(!saveData.inventoryItemsPickedUpStates.ContainsKey(_uniqueIdentifier))
            {
                return;
            }

            SetPickedUp(saveData.inventoryItemsPickedUpStates[_uniqueIdentifier]);
        }
    }
}
